/*
 * Builds the "FriendDeny.do" call. The private constructor binds the factory delegates, and Create
 * is the only way to make one. RequestFactory builds the form from ids against
 * NetworkContext.baseURL, and FriendDenyResponse reads the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendDenyRequest : ServerWebRequestFunctions
{
	public long[] ids;

	private FriendDenyRequest(long[] ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ids = ids;
	}

	public static FriendDenyRequest Create(long[] ids)
	{
		return new FriendDenyRequest(ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "FriendDeny.do";
		WWWForm form = new WWWForm();
		// Repeats the field name once per id, in array order; null and empty arrays both leave the
		// form without ids.
		if (ids != null && ids.Length > 0) { foreach (long v in ids) { form.AddField("ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendDeny", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Joins NetworkContext.baseURL and "FriendDeny.do" without adding a separator.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new FriendDenyResponse();
	}
}
