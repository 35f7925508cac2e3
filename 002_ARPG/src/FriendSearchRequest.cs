/*
 * Builds a FriendSearch request from a search type and a word and pairs it with
 * FriendSearchResponse. Create stores both values. RequestFactory later puts them in the form and
 * appends the endpoint name to the base URL from NetworkContext.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class FriendSearchRequest :ServerWebRequestFunctions
{
    public int type;// Arguments
    public string word;// Arguments

    private FriendSearchRequest(int type, string word)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;
        this.type = type;
        this.word = word;
    }

    public static FriendSearchRequest Create(int type, string word) {
        return new FriendSearchRequest(type, word);
    }

    // Request
    public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL) {
        string url = stBaseURL + "FriendSearch.do";
        WWWForm form = new WWWForm();
        // type is sent as its decimal text, so 2 goes as "2"; word is passed on as it is.
        form.AddField("type", this.type.ToString());
        form.AddField("word", this.word);
        ServerWebRequest request = new ServerWebRequest(url, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendSearch", funcs);
        request.sessionExist = true;
        request.ServerType=SERVER_TYPE.SIM;
        request.isHttpMethodPOST=false;
        return request;
    }

    public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs){
        // RequestFactory_Common takes the base URL as a parameter, so a caller can target another
        // base; RequestFactory only supplies NetworkContext.baseURL.
        return RequestFactory_Common(rspDelegate,rspErrDelegate,errmsgHandler,errmsgHandlerFatal,funcs,NetworkContext.baseURL);
    }
    // Response
    public static ServerWebResponse ResponseFactory() {
        return new FriendSearchResponse();
    }
}
