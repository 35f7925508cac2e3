/*
 * Describes the "CraftShopUpgradeExec" call, which sends one integer, type: Create stores it, and
 * the constructor points the factory delegates at RequestFactory and ResponseFactory, which build
 * the ServerWebRequest and a CraftShopUpgradeExecResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftShopUpgradeExecRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Public, so it can be changed after Create; the value read when the request is built is the
	/// one sent.
	/// </summary>
	public int type;

	private CraftShopUpgradeExecRequest(int type)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.type = type;
	}

	public static CraftShopUpgradeExecRequest Create(int type)
	{
		return new CraftShopUpgradeExecRequest(type);
	}

	/// <summary>
	/// Appends "CraftShopUpgradeExec.do" with no separator, so stBaseURL needs a trailing "/"; type
	/// 1 becomes the form field type="1".
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CraftShopUpgradeExec.do";
		WWWForm form = new WWWForm();
		form.AddField("type", type.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CraftShopUpgradeExec", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Uses the NetworkContext.baseURL current at call time.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new CraftShopUpgradeExecResponse();
	}
}
