/*
 * Sells an item through "ItemSell.do" on the base server and reads back a money value. Create
 * captures item_id and sell_count. The constructor registers the request and response factories as
 * the base class's delegates. RequestFactory gives NetworkContext.baseURL to
 * RequestFactory_Common, which writes both numbers into the form and builds the ServerWebRequest.
 * The reply is parsed into ItemSellResponse by a ServerResponseParseHelper enumerator, with
 * exceptions caught and stored.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ItemSellRequest : ServerWebRequestFunctions
{
    public int item_id;
    public int sell_count;

    /// <summary>
    /// Private, so Create is the only way in; both delegates are assigned before the fields.
    /// </summary>
    ItemSellRequest(int item_id, int sell_count)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.item_id = item_id;
        this.sell_count = sell_count;
    }
    public static ItemSellRequest Create(int item_id, int sell_count)
    {
        return new ItemSellRequest ( item_id, sell_count );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "ItemSell.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // Both ints are sent as decimal text with no range check here. An item_id of 10 with a
        // sell_count of 3 sends "10" and "3", and a zero or negative count goes out as "0" or
        // "-1".
        parameter.AddField("item_id" , item_id.ToString () );
        parameter.AddField("sell_count" , sell_count.ToString () );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "ItemSell",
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
        // baseURL is passed unchanged; there is no https rewrite for this call.
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new ItemSellResponse ();
    }
}

public class ItemSellResponse : ServerWebResponse
{
    /// <summary>
    /// Starts at 0 and holds that value until parsing writes it.
    /// </summary>
    public int money;

    public ItemSellResponse()
    {
        money = 0;
        __type = "ItemSell";
    }

    /// <summary>
    /// C# forbids yield return inside a try that has a catch, so the loop guards MoveNext alone. On
    /// an exception, SetException records it and iteration ends.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_ItemSellResponse ( dictionary, this );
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
