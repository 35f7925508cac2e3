/*
 * Sends a LINE invite from one user id to another through "line/LineInvite.do" and parses four
 * integer result fields. Create stores both ids. The constructor registers RequestFactory and
 * ResponseFactory as the base class's delegates. RequestFactory takes NetworkContext.baseURL but
 * rewrites it to https before RequestFactory_Common builds the two-field form and the
 * ServerWebRequest. The response starts with every field at 0 and is filled by a
 * ServerResponseParseHelper enumerator with exceptions caught.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineLineInviteRequest : ServerWebRequestFunctions
{
    public string inviter_user_id;
    public string target_user_id;

    /// <summary>
    /// Private, so Create is the only way in; both delegates are assigned before the ids are
    /// stored.
    /// </summary>
    LineLineInviteRequest(string inviter_user_id, string target_user_id)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.inviter_user_id = inviter_user_id;
        this.target_user_id = target_user_id;
    }
    public static LineLineInviteRequest Create(string inviter_user_id, string target_user_id)
    {
        return new LineLineInviteRequest ( inviter_user_id, target_user_id );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "line/LineInvite.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // Both ids are strings and are added as given, with no null or empty check.
        parameter.AddField("inviter_user_id" , inviter_user_id );
        parameter.AddField("target_user_id" , target_user_id );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "LineLineInvite",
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
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL.Replace("http:","https:"));
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new LineLineInviteResponse ();
    }
}

public class LineLineInviteResponse : ServerWebResponse
{
    /// <summary>
    /// All four ints start at 0 in the constructor, so a field the parse does not set reads as 0.
    /// </summary>
    public int is_success;
    public int invitation_number;
    public int is_reward;
    public int is_already;

    public LineLineInviteResponse()
    {
        is_success = 0;
        invitation_number = 0;
        is_reward = 0;
        is_already = 0;
        __type = "LineLineInvite";
    }

    /// <summary>
    /// Only MoveNext is inside the try because C# forbids yield return in a try that has a catch
    /// clause. A thrown exception is recorded with SetException and the parse ends.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_LineLineInviteResponse ( dictionary, this );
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
