/*
 * Fetches the LINE friend list from "LineFriendSearch.do" on the base server with no parameters,
 * and parses it into an SSvLineFriendData array. The constructor registers the request and
 * response factories as the base class's delegates; Create only calls it. RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common, which builds the ServerWebRequest around an
 * empty form. ParseResponse advances a ServerResponseParseHelper enumerator and stores any
 * exception it throws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineFriendSearchRequest : ServerWebRequestFunctions
{

    /// <summary>
    /// With no fields to set, the constructor only hands RequestFactory and ResponseFactory to the
    /// base class.
    /// </summary>
    LineFriendSearchRequest()
    {
        ReqFactoryDelegate = RequestFactory;
        RespFactoryDelegate = ResponseFactory;

    }
    public static LineFriendSearchRequest Create()
    {
        return new LineFriendSearchRequest ( );
    }
    public ServerWebRequest RequestFactory_Common(
                ServerResponseDelegate rspDelegate,
                ServerResponseDelegate rspErrDelegate,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandler,
                ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal,
                ServerWebRequestFunctions funcs,
                string stBaseURL)
    {
		string url = stBaseURL + "LineFriendSearch.do";

        // Parameterの作成.
		WWWForm parameter = new WWWForm();

        // The empty form is still required, because ServerWebRequest takes a WWWForm argument even
        // when nothing is sent.
        ServerWebRequest servWebReq =
            new ServerWebRequest (
                url,
                parameter,
                rspDelegate,
                rspErrDelegate,
                errmsgHandler,
                errmsgHandlerFatal,
                "LineFriendSearch",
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
        // baseURL is used without the https rewrite that the common-server calls apply.
        return RequestFactory_Common (rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
    }

    public static ServerWebResponse ResponseFactory()
    {
		return new LineFriendSearchResponse ();
    }
}

public class LineFriendSearchResponse : ServerWebResponse
{
    /// <summary>
    /// Stays null until parsing fills it, so it must be null-checked before use.
    /// </summary>
    public SSvLineFriendData[] friend_list;

    public LineFriendSearchResponse()
    {
        friend_list = null;
        __type = "LineFriendSearch";
    }

    /// <summary>
    /// yield return cannot appear in a try that has a catch, so MoveNext is guarded on its own. An
    /// exception goes to SetException and iteration ends.
    /// </summary>
    public override System.Collections.IEnumerator ParseResponse(Dictionary<string, object> dictionary)
    {
    	var enm = ServerResponseParseHelper.ParseClass_LineFriendSearchResponse ( dictionary, this );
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
