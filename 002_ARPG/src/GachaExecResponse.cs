/*
 * Holds the GachaExec reply in one SSvGachaResult, created empty in the constructor so
 * gacha_result is set before parsing starts.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class GachaExecResponse : ServerWebResponse {
    public SSvGachaResult gacha_result;//ガチャ結果Id

    /// <summary>
    /// Constructor.
    /// </summary>
    public GachaExecResponse()
    {
        gacha_result = new SSvGachaResult();
        __type = "GachaExec";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_GachaExecResponse(dictionary,this);
        // An exception from the helper is handed to SetException and stops the loop.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }

}
