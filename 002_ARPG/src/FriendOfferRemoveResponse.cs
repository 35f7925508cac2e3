/*
 * Carries the FriendOfferRemove result as an int array that starts null until a shared parse
 * helper, driven step by step, fills it.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class FriendOfferRemoveResponse : ServerWebResponse {
    public int[] datas;//response

    /// <summary>
    /// Constructor.
    /// </summary>
    public FriendOfferRemoveResponse()
    {
        datas = null;
        __type = "FriendOfferRemove";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {
        IEnumerator ie=ServerResponseParseHelper.ParseClass_FriendOfferRemoveResponse(dictionary,this);
        // MoveNext sits alone in the try because C# forbids a yield inside a try that has a catch;
        // a throw goes to SetException and ends parsing.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}
        yield break;
    }

}
