/*
 * Builds a FriendRemove request that carries a list of ids and pairs it with FriendRemoveResponse.
 * The array passed to Create is kept by reference in a public field. It is read only when
 * RequestFactory runs, so changes to the array before then reach the form.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class FriendRemoveRequest :ServerWebRequestFunctions
{
    public long[] ids;// Arguments

    private FriendRemoveRequest(long[] ids)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.ids = ids;
    }

    public static FriendRemoveRequest Create(long[] ids) {
        return new FriendRemoveRequest(ids);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "FriendRemove.do";
        WWWForm form = new WWWForm();
        // Both checks guard the loop: null or zero-length ids add no field, while ids {5, 9} add
        // two separate "ids" fields.
        if (this.ids != null && this.ids.Length > 0) {
            foreach (long item in this.ids) {
                form.AddField("ids", item.ToString());
            }
        }
        // The name "FriendRemove" passed here matches the __type set in FriendRemoveResponse.
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendRemove", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new FriendRemoveResponse();
    }
}
