/*
 * Builds a PlayerGhost request from world, area and id and pairs it with PlayerGhostResponse.
 * Create stores the three values. RequestFactory puts them into the form and targets the
 * PlayerGhost endpoint under the base URL from NetworkContext.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class PlayerGhostRequest :ServerWebRequestFunctions
{
    public int world;// Arguments
    public int area;// Arguments
    public int id;// Arguments

    private PlayerGhostRequest(int world, int area, int id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.world = world;
        this.area = area;
        this.id = id;
    }

    public static PlayerGhostRequest Create(int world, int area, int id) {
        return new PlayerGhostRequest(world, area, id);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "PlayerGhost.do";
        WWWForm form = new WWWForm();
        // Values go as decimal text in the order world, area, id, so world 2, area 1 and id 5 give
        // "2", "1" and "5".
        form.AddField("world", this.world.ToString());
        form.AddField("area", this.area.ToString());
        form.AddField("id", this.id.ToString());
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "PlayerGhost", funcs);
        request.sessionExist = true;
        // isHttpMethodPOST is not assigned here, so the request keeps whatever value
        // ServerWebRequest gives it.
        request.ServerType=SERVER_TYPE.SIM;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // RequestFactory_Common takes the base URL as a parameter, which lets a caller supply one
        // other than NetworkContext.baseURL.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new PlayerGhostResponse();
    }
}
