/*
 * Builds a GachaLineUp request for one gacha id and pairs it with GachaLineUpResponse. The id
 * given to Create is sent as a single "gacha_id" form field. The target is the GachaLineUp
 * endpoint under the base URL current when RequestFactory runs.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class GachaLineUpRequest :ServerWebRequestFunctions
{
    public int gacha_id;// Arguments

    private GachaLineUpRequest(int gacha_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.gacha_id = gacha_id;
    }

    public static GachaLineUpRequest Create(int gacha_id) {
        return new GachaLineUpRequest(gacha_id);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "GachaLineUp.do";
        WWWForm form = new WWWForm();
        // gacha_id is written as its decimal text, so 0 is sent as "0" rather than left out.
        form.AddField("gacha_id", this.gacha_id.ToString());
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GachaLineUp", funcs);
        // sessionExist, the SIM server type and isHttpMethodPOST set to false match the settings
        // in GachaBannerRequest and GachaExecRequest.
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
        return new GachaLineUpResponse();
    }
}
