/*
 * Builds a HelperBuddiesList request that takes no arguments and pairs it with
 * HelperBuddiesListResponse. The constructor registers RequestFactory and ResponseFactory with the
 * base class. RequestFactory passes NetworkContext.baseURL into RequestFactory_Common, which adds
 * the endpoint name and the request settings.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class HelperBuddiesListRequest :ServerWebRequestFunctions
{
    /// <summary>
    /// Constructor.(Private)
    /// </summary>
    private HelperBuddiesListRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static HelperBuddiesListRequest Create() {
        return new HelperBuddiesListRequest();
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "HelperBuddiesList.do";
        // The form has no fields but is still required by the ServerWebRequest constructor.
        WWWForm form = new WWWForm();
        // "HelperBuddiesList" matches the __type in HelperBuddiesListResponse.
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "HelperBuddiesList", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // A caller that needs a different base URL can call RequestFactory_Common directly.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new HelperBuddiesListResponse();
    }
}
