/*
 * Starts a purchase through "galletec/GalletecPurchaseStart.do" on the common server and parses
 * the reply into a uniq_id. Create captures platform, store and product_id. The constructor
 * registers the two factory methods as the base class's delegates. RequestFactory upgrades
 * NetworkContext.commonURL to https before RequestFactory_Common builds the form and the
 * ServerWebRequest. ParseResponse steps a ServerResponseParseHelper enumerator and turns any
 * thrown exception into SetException, ending the parse.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalletecPurchaseStartRequest : ServerWebRequestFunctions
{
    public int platform;
    public int store;
    public string product_id;

    /// <summary>
    /// Private, so callers go through Create. The delegates are assigned first so the object is
    /// usable by the request layer as soon as it exists.
    /// </summary>
    GalletecPurchaseStartRequest(int platform, int store, string product_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.platform = platform;
        this.store = store;
        this.product_id = product_id;
    }
    public static GalletecPurchaseStartRequest Create(int platform, int store, string product_id)
    {
        return new GalletecPurchaseStartRequest ( platform, store, product_id );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "galletec/GalletecPurchaseStart.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // platform is sent as decimal text, so 2 becomes "2". product_id goes in as the raw string
        // with no null check.
        parameter.AddField("platform" , platform.ToString () );
        parameter.AddField("product_id" , product_id );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "GalletecPurchaseStart",
                funcs );
        servWebReq.sessionExist = true;
        servWebReq.ServerType = ServerWebRequest.SERVER_TYPE.SIM;
        servWebReq.isHttpMethodPOST = false;

        return servWebReq;
    }
    public ServerWebRequest RequestFactory(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs)
    {
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:","https:"));
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new GalletecPurchaseStartResponse ();
    }
}

public class GalletecPurchaseStartResponse : ServerWebResponse
{
    /// <summary>
    /// Starts as string.Empty rather than null, so it is non-null even if parsing never assigns it.
    /// </summary>
    public string uniq_id;

    public GalletecPurchaseStartResponse()
    {
        uniq_id = string.Empty;
        __type = "GalletecPurchaseStart";
    }

    /// <summary>
    /// MoveNext is tried separately from the yield because C# bans yield return inside a try that
    /// has a catch. On an exception the parse stops after SetException records it.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_GalletecPurchaseStartResponse ( dictionary, this );
        while(true) {
            try {
                if ( enm.MoveNext() == false ) {
                    break;
                }
            } catch ( System.Exception se ) {
                SetException ( se );
                yield break;
            }
            yield return enm;
        }
    }
}
