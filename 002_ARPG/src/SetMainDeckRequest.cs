/*
 * Builds the server call that sets the main deck from one int, sid. Create stores sid, and the
 * constructor registers RequestFactory and ResponseFactory as the base class's delegates.
 * RequestFactory passes NetworkContext.baseURL to RequestFactory_Common, which puts sid in the
 * form and returns a ServerWebRequest for SetMainDeck.do, named SetMainDeck, aimed at the SIM
 * server, marked as needing a session and not as POST. ResponseFactory supplies the
 * SetMainDeckResponse the reply is read into.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SetMainDeckRequest : ServerWebRequestFunctions
{
	public int sid;

	private SetMainDeckRequest(int sid)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.sid = sid;
	}

	public static SetMainDeckRequest Create(int sid)
	{
		return new SetMainDeckRequest(sid);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "SetMainDeck.do";
		WWWForm form = new WWWForm();
		form.AddField("sid", sid.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "SetMainDeck", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new SetMainDeckResponse();
	}
}
