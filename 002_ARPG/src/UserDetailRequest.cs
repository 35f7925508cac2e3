/*
 * Builds a UserDetail request for one user and pairs it with UserDetailResponse. Create stores
 * user_id and is_npc. RequestFactory sends both as form fields to the UserDetail endpoint under
 * the current NetworkContext base URL.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class UserDetailRequest :ServerWebRequestFunctions
{
    public int user_id;// Arguments
    public int is_npc;// Arguments

    private UserDetailRequest(int user_id, int is_npc)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.user_id = user_id;
        this.is_npc = is_npc;
    }

    public static UserDetailRequest Create(int user_id, int is_npc) {
        return new UserDetailRequest(user_id, is_npc);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "UserDetail.do";
        WWWForm form = new WWWForm();
        // Both ints are sent as decimal text, so user_id 42 with is_npc 0 becomes "42" and "0";
        // is_npc is an int, not a bool, so any value passes through unchanged.
        form.AddField("user_id", this.user_id.ToString());
        form.AddField("is_npc", this.is_npc.ToString());
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "UserDetail", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // The base URL is read on each call rather than captured when Create runs.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new UserDetailResponse();
    }
}
