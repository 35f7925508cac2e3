/*
 * Asks "LineInvitationRewardList.do" on the base server for invitation progress, with no
 * parameters. The reply is parsed into a count, a reward array and a list of invited ids. The
 * constructor registers RequestFactory and ResponseFactory with the base class. RequestFactory
 * supplies NetworkContext.baseURL to RequestFactory_Common, which builds the ServerWebRequest with
 * an empty form. The response fields start at 0 or null and are filled by a
 * ServerResponseParseHelper enumerator wrapped in exception handling.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineInvitationRewardListRequest : ServerWebRequestFunctions
{

    /// <summary>
    /// The constructor has nothing to store, so it only registers both factory methods as the base
    /// class's delegates.
    /// </summary>
    LineInvitationRewardListRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

    }
    public static LineInvitationRewardListRequest Create()
    {
        return new LineInvitationRewardListRequest ( );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "LineInvitationRewardList.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();

        // The request name "LineInvitationRewardList" matches the __type the response sets.
        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "LineInvitationRewardList",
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
        // The base server URL is passed unchanged.
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new LineInvitationRewardListResponse ();
    }
}

public class LineInvitationRewardListResponse : ServerWebResponse
{
    /// <summary>
    /// current_invitation_num starts at 0, and both arrays start as null until parsing assigns
    /// them; callers need null checks on reward_list and invited_list.
    /// </summary>
    public int current_invitation_num;
    public SSvLineReward[] reward_list;
    public string[] invited_list;

    public LineInvitationRewardListResponse()
    {
        current_invitation_num = 0;
        reward_list = null;
        invited_list = null;
        __type = "LineInvitationRewardList";
    }

    /// <summary>
    /// Because C# forbids yield return inside a try with a catch, only MoveNext is guarded.
    /// SetException records a failure and the parse stops there.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_LineInvitationRewardListResponse ( dictionary, this );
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
