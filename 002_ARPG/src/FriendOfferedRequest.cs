/*
 * Builds a request for the FriendOffered endpoint that takes no arguments and pairs it with
 * FriendOfferedResponse. Create makes the instance, and its constructor registers both factories
 * with the base class. RequestFactory resolves the URL from the base URL in NetworkContext at call
 * time.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class FriendOfferedRequest :ServerWebRequestFunctions
{
    /// <summary>
    /// Constructor.(Private)
    /// </summary>
    private FriendOfferedRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
    }

    public static FriendOfferedRequest Create() {
        return new FriendOfferedRequest();
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "FriendOffered.do";
        // An empty form is still built because the ServerWebRequest constructor takes one; this
        // call sends no arguments.
        WWWForm form = new WWWForm();
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendOffered", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // NetworkContext.baseURL is read here rather than in Create, so a base URL changed after
        // Create is still used.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new FriendOfferedResponse();
    }
}
