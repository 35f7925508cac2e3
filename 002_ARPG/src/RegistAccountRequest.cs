/*
 * Builds the RegistAccount call from a uuid, platform, mid and invite_code. Like Login, and unlike
 * the other requests here, RequestFactory uses NetworkContext.commonURL, and RequestFactory_Common
 * marks the request sessionExist false. Create stores the four values and wires the factory
 * delegates. The form is built from the fields when the factory runs, and ResponseFactory returns
 * a RegistAccountResponse, which receives an account_id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RegistAccountRequest : ServerWebRequestFunctions
{
	public string uuid;

	public int platform;

	public string mid;

	public string invite_code;

	private RegistAccountRequest(string uuid, int platform, string mid, string invite_code)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.uuid = uuid;
		this.platform = platform;
		this.mid = mid;
		this.invite_code = invite_code;
	}

	public static RegistAccountRequest Create(string uuid, int platform, string mid, string invite_code)
	{
		return new RegistAccountRequest(uuid, platform, mid, invite_code);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "RegistAccount.do";
		WWWForm form = new WWWForm();
		form.AddField("uuid", uuid);
		// platform is the only int and is sent as decimal text, while the three strings go in as
		// given.
		form.AddField("platform", platform.ToString());
		form.AddField("mid", mid);
		form.AddField("invite_code", invite_code);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "RegistAccount", funcs);
		serverWebRequest.sessionExist = false;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// commonURL is the root here, so this endpoint resolves against a different base than the
		// session calls.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.commonURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new RegistAccountResponse();
	}
}
