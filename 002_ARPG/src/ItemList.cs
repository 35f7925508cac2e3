/*
 * Requests the item list from "ItemList.do" on the base server with no parameters, and parses the
 * reply into an SSvItemData array. The constructor only registers RequestFactory and
 * ResponseFactory as the base class's delegates. Create just calls it. RequestFactory supplies
 * NetworkContext.baseURL to RequestFactory_Common, which builds the ServerWebRequest around an
 * empty form. Parsing is driven step by step by a ServerResponseParseHelper enumerator.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemListRequest : ServerWebRequestFunctions
{

    /// <summary>
    /// The request carries no fields, so the constructor's only job is to hand both factory methods
    /// to the base class.
    /// </summary>
    ItemListRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

    }
    public static ItemListRequest Create()
    {
        return new ItemListRequest ( );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "ItemList.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();

        // An empty WWWForm is still passed to ServerWebRequest, since this call sends no
        // arguments.
        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "ItemList",
                funcs );
        servWebReq.sessionExist = true;
        servWebReq.ServerType = ServerWebRequest.SERVER_TYPE.SIM;
        servWebReq.isHttpMethodPOST = false;

        return servWebReq;
    }
    public ServerWebRequest RequestFactory(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs)
    {
        // The base server URL is used unchanged here.
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new ItemListResponse ();
    }
}

public class ItemListResponse : ServerWebResponse
{
    /// <summary>
    /// Null until parsing sets it; callers must test for null before iterating.
    /// </summary>
    public SSvItemData[] list;

    public ItemListResponse()
    {
        list = null;
        __type = "ItemList";
    }

    /// <summary>
    /// Only MoveNext is inside the try because C# does not allow yield return inside a try with a
    /// catch clause. A thrown exception is recorded by SetException and the parse stops.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_ItemListResponse ( dictionary, this );
        while(true) {
            try {
                if ( enm.MoveNext() == false ) {
                    break;
                }
            } catch ( System.Exception se ) {
                SetException ( se );
                yield break;
            }
            yield return enm;
        }
    }
}
