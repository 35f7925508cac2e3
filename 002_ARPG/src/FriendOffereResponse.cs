/*
 * Holds the FriendOffere reply as a single int that starts at 0, so it reads 0 until the parse
 * helper writes it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class FriendOffereResponse : ServerWebResponse {
    public int results;//Response

    /// <summary>
    /// Constructor.
    /// </summary>
    public FriendOffereResponse()
    {
        results = 0;
        __type = "FriendOffere";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_FriendOffereResponse(dictionary,this);
        // Each step yields the helper's enumerator object itself; an exception from MoveNext is
        // stored with SetException and stops the loop.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
