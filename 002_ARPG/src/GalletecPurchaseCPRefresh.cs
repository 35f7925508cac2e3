/*
 * Sends a uuid to "galletec/GalletecPurchaseRefreshCP.do" on the common server and wraps the parse
 * of the reply. The constructor registers RequestFactory and ResponseFactory as the base class's
 * delegates. RequestFactory rewrites NetworkContext.commonURL to https and hands it to
 * RequestFactory_Common, which builds a one-field form and the ServerWebRequest. The response
 * object is then filled by a ServerResponseParseHelper enumerator, and any exception it throws is
 * caught and stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GalletecPurchaseCPRefreshRequest : ServerWebRequestFunctions
{
    public string uuid;

    /// <summary>
    /// Private constructor; Create is the public entry point, and the delegate wiring here must
    /// happen before the base class can ask for a request or response.
    /// </summary>
    GalletecPurchaseCPRefreshRequest(string uuid)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.uuid = uuid;
    }
    public static GalletecPurchaseCPRefreshRequest Create(string uuid)
    {
        return new GalletecPurchaseCPRefreshRequest ( uuid );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "galletec/GalletecPurchaseRefreshCP.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // uuid is added exactly as given; this method does no null or empty check on it.
        parameter.AddField("uuid" , uuid );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "GalletecPurchaseCPRefresh",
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
		return new GalletecPurchaseCPRefreshResponse ();
    }
}

public class GalletecPurchaseCPRefreshResponse : ServerWebResponse
{
	/// <summary>
	/// cp and res_code have no initialiser in the constructor, so they hold 0 until parsing writes
	/// them.
	/// </summary>
	public int cp;
	public int res_code;

    public GalletecPurchaseCPRefreshResponse()
    {
        __type = "GalletecPurchaseStart";
    }

    /// <summary>
    /// The try wraps only MoveNext because C# forbids yield return inside a try with a catch. A
    /// thrown exception goes to SetException and stops the loop.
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
