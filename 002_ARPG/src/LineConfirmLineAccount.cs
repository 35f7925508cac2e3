/*
 * Checks a LINE account against a game account through "line/ConfirmLineAccount.do" on the common
 * server, and reads back two ids and a state. Create captures five values. The constructor
 * registers RequestFactory and ResponseFactory as the base class's delegates. RequestFactory
 * upgrades NetworkContext.commonURL to https, and RequestFactory_Common writes all five values
 * into the form. Unlike most requests here, the ServerWebRequest is built with sessionExist set to
 * false. The reply is parsed by a ServerResponseParseHelper enumerator with exceptions caught.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineConfirmLineAccountRequest : ServerWebRequestFunctions
{
    public string account_id;
    public string line_account_id;
    public string line_user_name;
    public string uuid;
    public int platform;

    /// <summary>
    /// Private; Create forwards its five arguments in the same order, and the delegates are wired
    /// before the fields are stored.
    /// </summary>
    LineConfirmLineAccountRequest(string account_id, string line_account_id, string line_user_name, string uuid, int platform)
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

        this.account_id = account_id;
        this.line_account_id = line_account_id;
        this.line_user_name = line_user_name;
        this.uuid = uuid;
        this.platform = platform;
    }
    public static LineConfirmLineAccountRequest Create(string account_id, string line_account_id, string line_user_name, string uuid, int platform)
    {
        return new LineConfirmLineAccountRequest ( account_id, line_account_id, line_user_name, uuid, platform );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "line/ConfirmLineAccount.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();
        // The four strings are added raw with no null check, and platform is sent as decimal text,
        // so 1 becomes "1".
        parameter.AddField("account_id" , account_id );
        parameter.AddField("line_account_id" , line_account_id );
        parameter.AddField("line_user_name" , line_user_name );
        parameter.AddField("uuid" , uuid );
        parameter.AddField("platform" , platform.ToString () );

        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "LineConfirmLineAccount",
                funcs );
        // This request and the account transfer call are the two in this program built with
        // sessionExist false; the others set it true.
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
		return new LineConfirmLineAccountResponse ();
    }
}

public class LineConfirmLineAccountResponse : ServerWebResponse
{
    /// <summary>
    /// The two ids start as string.Empty and res_state starts at 0, so none of them is null before
    /// parsing.
    /// </summary>
    public string account_id;
    public string line_account_id;
    public int res_state;

    public LineConfirmLineAccountResponse()
    {
        account_id = string.Empty;
        line_account_id = string.Empty;
        res_state = 0;
        __type = "LineConfirmLineAccount";
    }

    /// <summary>
    /// Only MoveNext is inside the try because C# does not allow yield return in a try with a
    /// catch. An exception from the helper goes to SetException and stops the parse.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_LineConfirmLineAccountResponse ( dictionary, this );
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
