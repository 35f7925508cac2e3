/*
 * Holds the HelperList reply in one SSvPlayerGhost, created in the constructor so player_ghost is
 * set before parsing starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class HelperListResponse : ServerWebResponse {
    public SSvPlayerGhost player_ghost;//ユーザーデータ

    /// <summary>
    /// Constructor.
    /// </summary>
    public HelperListResponse()
    {
        player_ghost = new SSvPlayerGhost();
        __type = "HelperList";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_HelperListResponse(dictionary,this);
        // An error in the helper goes to SetException and ends the loop.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
