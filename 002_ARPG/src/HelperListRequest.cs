/*
 * Builds a HelperList request from world, area and id and pairs it with HelperListResponse. Create
 * stores the three ints. RequestFactory writes them as form fields in that order and targets the
 * HelperList endpoint under the base URL from NetworkContext.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class HelperListRequest :ServerWebRequestFunctions
{
    public int world;// Arguments
    public int area;// Arguments
    public int id;// Arguments

    private HelperListRequest(int world, int area, int id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.world = world;
        this.area = area;
        this.id = id;
    }

    public static HelperListRequest Create(int world, int area, int id) {
        return new HelperListRequest(world, area, id);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "HelperList.do";
        WWWForm form = new WWWForm();
        // Each value is sent as decimal text, so world 1, area 3 and id 20 give the fields "1",
        // "3" and "20".
        form.AddField("world", this.world.ToString());
        form.AddField("area", this.area.ToString());
        form.AddField("id", this.id.ToString());
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "HelperList", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // NetworkContext.baseURL is read again on each call, so a changed base URL applies to
        // requests built later.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new HelperListResponse();
    }
}
