/*
 * Receives the list of friends to use as helpers as an array of friend data, which stays null
 * until the shared parse helper sets it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class HelperBuddiesListResponse : ServerWebResponse {
    public SSvFriendData[] friend_list;//ヘルパーフレンド一覧

    /// <summary>
    /// Constructor.
    /// </summary>
    public HelperBuddiesListResponse()
    {
        friend_list = null;
        __type = "HelperBuddiesList";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_HelperBuddiesListResponse(dictionary,this);
        // The enumerator is stepped by hand so that an exception can be caught and recorded with
        // SetException instead of escaping.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
