/*
 * Builds a GachaExec request that carries a gacha id and the value c, and pairs it with
 * GachaExecResponse. Create stores both ints. RequestFactory writes them as decimal text into the
 * form and targets the GachaExec endpoint under NetworkContext.baseURL.
 */
using UnityEngine;

public class GachaExecRequest : ServerWebRequestFunctions
{
    public int gacha_id;// Arguments
    public int c;// Arguments

    private GachaExecRequest(int gacha_id, int c)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.gacha_id = gacha_id;
        this.c = c;
    }

    public static GachaExecRequest Create(int gacha_id, int c) {
        return new GachaExecRequest(gacha_id, c);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "GachaExec.do";
        WWWForm form = new WWWForm();
        // Both ints are sent as text even when zero or negative; gacha_id 12 with c 1 yields the
        // fields "12" and "1".
        form.AddField("gacha_id", this.gacha_id.ToString());
        form.AddField("c", this.c.ToString());
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "GachaExec", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // The base URL is read when the request is built, not when Create runs.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new GachaExecResponse();
    }
}
