/*
 * Builds the "FriendOfferRemove.do" call for one id. Create passes the int to the private
 * constructor, which also binds RequestFactory and ResponseFactory to the base class delegates.
 * RequestFactory_Common sends that id as a single form field, and FriendOfferRemoveResponse reads
 * the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FriendOfferRemoveRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// A single int, unlike the long arrays of the offer, accept and deny requests.
	/// </summary>
	public int id;

	private FriendOfferRemoveRequest(int id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.id = id;
	}

	public static FriendOfferRemoveRequest Create(int id)
	{
		return new FriendOfferRemoveRequest(id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "FriendOfferRemove.do";
		WWWForm form = new WWWForm();
		// Always sent as a decimal string, e.g. 12 becomes "12"; zero is sent too.
		form.AddField("id", id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "FriendOfferRemove", funcs);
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
		return new FriendOfferRemoveResponse();
	}
}
