/*
 * Builds a GachaBanner request that takes no arguments and pairs it with GachaBannerResponse. The
 * constructor registers both factories with the base class. Because that constructor is private,
 * instances come only from Create.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class GachaBannerRequest :ServerWebRequestFunctions
{
    /// <summary>
    /// Constructor.(Private)
    /// </summary>
    private GachaBannerRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static GachaBannerRequest Create() {
        return new GachaBannerRequest();
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "GachaBanner.do";
        WWWForm form = new WWWForm();
        // "GachaBanner" here matches the __type in GachaBannerResponse, which ties this request to
        // the reply object that ResponseFactory makes.
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GachaBanner", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // The URL is stBaseURL plus "GachaBanner.do" with no separator added, so the base URL must
        // already end where the endpoint name begins.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new GachaBannerResponse();
    }
}
