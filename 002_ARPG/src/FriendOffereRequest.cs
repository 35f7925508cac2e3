/*
 * Builds the web request for the FriendOffere endpoint from a list of ids and pairs it with a
 * FriendOffereResponse. Create stores the ids, and the constructor registers both factory methods
 * with the base class. RequestFactory later turns the stored ids into form fields on a URL made
 * from NetworkContext.baseURL.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class FriendOffereRequest :ServerWebRequestFunctions
{
    public long[] ids;// Arguments

    private FriendOffereRequest(long[] ids)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.ids = ids;
    }

    public static FriendOffereRequest Create(long[] ids) {
        return new FriendOffereRequest(ids);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "FriendOffere.do";
        WWWForm form = new WWWForm();
        // Each id becomes its own "ids" field, so ids {3, 7} adds two fields valued "3" and "7"; a
        // null or empty array adds none and the form goes out with no ids.
        if (this.ids != null && this.ids.Length > 0) {
            foreach (long item in this.ids) {
                form.AddField("ids", item.ToString());
            }
        }
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendOffere", funcs);
        // isHttpMethodPOST is not assigned here, so this request keeps whatever value
        // ServerWebRequest gives it.
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new FriendOffereResponse();
    }
}
