/*
 * Receives gacha banner entries as an array that starts null; the shared parse helper fills it
 * while ParseResponse drives the helper one step per yield.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using ExitGames.Client.Photon;

public class GachaBannerResponse : ServerWebResponse {
    public SSvGachaBanner[] gacha_list;//ガチャバナー情報

    /// <summary>
    /// Constructor.
    /// </summary>
    public GachaBannerResponse()
    {
        gacha_list = null;
        __type = "GachaBanner";
    }

    public override IEnumerator ParseResponse(Dictionary<string, System.Object> dictionary)
    {        
        IEnumerator ie=ServerResponseParseHelper.ParseClass_GachaBannerResponse(dictionary,this);
        // An exception ends parsing after SetException, and nothing more is yielded.
        while(true){try{if(!ie.MoveNext()){break;}}catch(Exception e){SetException(e);break;}yield return ie;}        
        yield break;
    }
}
