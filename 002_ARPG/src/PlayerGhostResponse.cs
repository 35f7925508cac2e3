/*
 * Holds the PlayerGhost reply in one SSvPlayerGhost, created empty in the constructor so a reader
 * gets an object even before parsing.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class PlayerGhostResponse : ServerWebResponse {
    public SSvPlayerGhost player_ghost;//ユーザーデータ

    /// <summary>
    /// Constructor.
    /// </summary>
    public PlayerGhostResponse()
    {
        player_ghost = new SSvPlayerGhost();
        __type = "PlayerGhost";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_PlayerGhostResponse(dictionary,this);
        // A throw from the helper is recorded with SetException and stops parsing.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
