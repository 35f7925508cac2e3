/*
 * Holds the lineup for a gacha as an array of base info entries, null at construction and filled
 * by the shared parse helper.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class GachaLineUpResponse : ServerWebResponse {
    public SSvBaseInfo[] line_up;//排出ラインナップ

    /// <summary>
    /// Constructor.
    /// </summary>
    public GachaLineUpResponse()
    {
        line_up = null;
        __type = "GachaLineUp";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_GachaLineUpResponse(dictionary,this);
        // Yields once per helper step; a throw is kept by SetException and ends parsing.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }
}
