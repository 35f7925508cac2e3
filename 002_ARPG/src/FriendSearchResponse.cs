/*
 * Holds friend search hits as an array of friend data that stays null until the shared parse
 * helper fills it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class FriendSearchResponse : ServerWebResponse {
    public SSvFriendData[] datas;//response

    /// <summary>
    /// Constructor.
    /// </summary>
    public FriendSearchResponse()
    {
        datas = null;
        __type = "FriendSearch";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator ie=ServerResponseParseHelper.ParseClass_FriendSearchResponse(dictionary,this);
        // The try wraps only MoveNext because a yield may not sit in a try that has a catch;
        // errors go to SetException.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}
        yield break;
    }

}
