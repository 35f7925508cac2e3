/*
 * Builds the client request for the "BaseInfo.do" server call and parses its reply. Create stores
 * the ids. The constructor then registers RequestFactory and ResponseFactory with the base class
 * as delegates, so the network layer can later build the outgoing ServerWebRequest and a blank
 * BaseInfoResponse without knowing this type. RequestFactory picks NetworkContext.baseURL and
 * passes it to RequestFactory_Common, which packs the ids into a form. The response fills itself
 * step by step through ServerResponseParseHelper.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class BaseInfoRequest : ServerWebRequestFunctions
{
    public int[] std_ids;

    /// <summary>
    /// Private, so Create is the only way to get an instance, and both delegates are always wired
    /// before any request can be built.
    /// </summary>
    BaseInfoRequest(int[] std_ids)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.std_ids = std_ids;
    }
    public static BaseInfoRequest Create(int[] std_ids)
    {
        return new BaseInfoRequest ( std_ids );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "BaseInfo.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // A null or empty array sends no std_ids field at all. For {3, 7} the loop adds two
        // fields, both named std_ids, with the values "3" and "7" in array order.
        if ( std_ids != null && std_ids.Length > 0 ) {
            foreach ( int value in std_ids ) {
        		parameter.AddField("std_ids" , value.ToString () );
            }
        }

        // The name argument "BaseInfo" matches the __type tag that BaseInfoResponse sets.
        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "BaseInfo",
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
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new BaseInfoResponse ();
    }
}

public class BaseInfoResponse : ServerWebResponse
{
    /// <summary>
    /// Stays null until parsing assigns it, so callers must check for null before reading it.
    /// </summary>
    public SSvBaseInfo[] info_list;

    public BaseInfoResponse()
    {
        info_list = null;
        __type = "BaseInfo";
    }

    /// <summary>
    /// MoveNext sits inside the try and yield return sits outside it, because C# does not allow
    /// yield return in a try block that has a catch clause. An exception from the helper is stored
    /// through SetException and ends the iteration. Normal exhaustion just breaks. After each
    /// successful step, the helper's enumerator object itself is yielded.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_BaseInfoResponse ( dictionary, this );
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
