/*
 * Holds the FriendRemove reply as an int array that is null at construction and set by the shared
 * parse helper, driven one step per yield.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class FriendRemoveResponse : ServerWebResponse {
    public int[] datas;//response

    /// <summary>
    /// Constructor.
    /// </summary>
    public FriendRemoveResponse()
    {
        datas = null;
        __type = "FriendRemove";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator ie=ServerResponseParseHelper.ParseClass_FriendRemoveResponse(dictionary,this);
        // A parse error ends the loop after SetException, leaving datas as the helper last left
        // it.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}
        yield break;
    }

}
