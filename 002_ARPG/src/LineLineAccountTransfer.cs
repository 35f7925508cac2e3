/*
 * Moves a game account onto a LINE account through "line/LineAccountTransfer.do" on the common
 * server, and reads back an account id. Create captures the two ids, the uuid, an agreement flag
 * and the platform. The constructor registers RequestFactory and ResponseFactory as the base
 * class's delegates. RequestFactory upgrades NetworkContext.commonURL to https, and
 * RequestFactory_Common writes all five values into the form. The request is built with
 * sessionExist false. The reply is parsed by a ServerResponseParseHelper enumerator with
 * exceptions caught.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineLineAccountTransferRequest : ServerWebRequestFunctions
{
    public string account_id;
    public string line_account_id;
    public string uuid;
    public int is_agree;
    public int platform;

    /// <summary>
    /// Private; Create passes its arguments straight through in the same order, and the delegates
    /// are wired before any field is set.
    /// </summary>
    LineLineAccountTransferRequest(string account_id, string line_account_id, string uuid, int is_agree, int platform)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.account_id = account_id;
        this.line_account_id = line_account_id;
        this.uuid = uuid;
        this.is_agree = is_agree;
        this.platform = platform;
    }
    public static LineLineAccountTransferRequest Create(string account_id, string line_account_id, string uuid, int is_agree, int platform)
    {
        return new LineLineAccountTransferRequest ( account_id, line_account_id, uuid, is_agree, platform );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "line/LineAccountTransfer.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // The three strings are added raw without null checks.
        parameter.AddField("account_id" , account_id );
        parameter.AddField("line_account_id" , line_account_id );
        parameter.AddField("uuid" , uuid );
        // is_agree and platform are ints sent as decimal text, so an is_agree of 1 becomes "1".
        parameter.AddField("is_agree" , is_agree.ToString () );
        parameter.AddField("platform" , platform.ToString () );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "LineLineAccountTransfer",
                funcs );
        // Built with sessionExist false, like the LINE account confirmation call and unlike the
        // other requests in this program.
        servWebReq.sessionExist = false;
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
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL.Replace("http:","https:"));
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new LineLineAccountTransferResponse ();
    }
}

public class LineLineAccountTransferResponse : ServerWebResponse
{
    /// <summary>
    /// Starts as string.Empty, so it is non-null before parsing.
    /// </summary>
    public string account_id;

    public LineLineAccountTransferResponse()
    {
        account_id = string.Empty;
        __type = "LineLineAccountTransfer";
    }

    /// <summary>
    /// MoveNext is guarded alone because C# does not allow yield return inside a try that has a
    /// catch. An exception is handed to SetException and ends iteration.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_LineLineAccountTransferResponse ( dictionary, this );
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
