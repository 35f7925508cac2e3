/*
 * Builds the "FriendAccept.do" call for a list of ids. Create keeps the array, and the constructor
 * hooks RequestFactory and ResponseFactory into the base class delegates. RequestFactory_Common
 * writes the ids into a form and wraps it in a ServerWebRequest whose reply becomes a
 * FriendAcceptResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendAcceptRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// The caller's array is stored, not copied, so changes made to it before the request is built
	/// are what gets sent.
	/// </summary>
	public long[] ids;

	private FriendAcceptRequest(long[] ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ids = ids;
	}

	public static FriendAcceptRequest Create(long[] ids)
	{
		return new FriendAcceptRequest(ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "FriendAccept.do";
		WWWForm form = new WWWForm();
		// Each id is added as its own "ids" field, e.g. {5, 7} gives two fields, "5" and "7"; a
		// null or empty array sends no ids field at all.
		if (ids != null && ids.Length > 0) { foreach (long v in ids) { form.AddField("ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendAccept", funcs);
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
		return new FriendAcceptResponse();
	}
}
