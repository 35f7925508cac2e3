/*
 * Receives a list of friend data for FriendOffered; the array stays null until the shared parse
 * helper fills it, so readers should allow for null.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class FriendOfferedResponse : ServerWebResponse {
    public SSvFriendData[] datas;//Response

    /// <summary>
    /// Constructor.
    /// </summary>
    public FriendOfferedResponse()
    {
        datas = null;
        __type = "FriendOffered";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_FriendOfferedResponse(dictionary,this);
        // A throw inside the helper is recorded by SetException rather than escaping this
        // coroutine.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
