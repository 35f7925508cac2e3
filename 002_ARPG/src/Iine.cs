/*
 * Sends a user id to "Iine.do" on the base server and reads back a count and a name. Create stores
 * good_user_id. The constructor registers RequestFactory and ResponseFactory as the base class's
 * delegates. RequestFactory passes NetworkContext.baseURL unchanged to RequestFactory_Common,
 * which builds the form and the ServerWebRequest. IineResponse starts with 0 and an empty name,
 * then is filled by ServerResponseParseHelper in an exception-catching loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IineRequest : ServerWebRequestFunctions
{
    public int good_user_id;

    /// <summary>
    /// Private constructor reachable only through Create; it wires both factory delegates before
    /// storing the id.
    /// </summary>
    IineRequest(int good_user_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.good_user_id = good_user_id;
    }
    public static IineRequest Create(int good_user_id)
    {
        return new IineRequest ( good_user_id );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "Iine.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // The id is sent as decimal text, so 42 becomes "42".
        parameter.AddField("good_user_id" , good_user_id.ToString () );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "Iine",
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
        // Uses baseURL as is, with no https rewrite, unlike the calls in this program that go to
        // commonURL.
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new IineResponse ();
    }
}

public class IineResponse : ServerWebResponse
{
    /// <summary>
    /// num starts at 0 and name at string.Empty, so neither is null before parsing.
    /// </summary>
    public int num;
    public string name;

    public IineResponse()
    {
        num = 0;
        name = string.Empty;
        __type = "Iine";
    }

    /// <summary>
    /// yield return cannot share a try block that has a catch in C#, so only MoveNext is guarded.
    /// An exception is passed to SetException and iteration ends.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_IineResponse ( dictionary, this );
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
