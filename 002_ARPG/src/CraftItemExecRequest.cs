/*
 * Describes the "CraftItemExec" call, which sends three integers: type, item_std_id and item_num.
 * Create captures them, the constructor wires both factory delegates, and RequestFactory later
 * builds the ServerWebRequest while ResponseFactory supplies the reply object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CraftItemExecRequest : ServerWebRequestFunctions
{
	public int type;

	public int item_std_id;

	/// <summary>
	/// Sent as is; no range check runs here, so zero or negative values reach the form unchanged.
	/// </summary>
	public int item_num;

	private CraftItemExecRequest(int type, int item_std_id, int item_num)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.type = type;
		this.item_std_id = item_std_id;
		this.item_num = item_num;
	}

	public static CraftItemExecRequest Create(int type, int item_std_id, int item_num)
	{
		return new CraftItemExecRequest(type, item_std_id, item_num);
	}

	/// <summary>
	/// Fields are added in type, item_std_id, item_num order; for (2, 1001, 5) the form holds
	/// type="2", item_std_id="1001", item_num="5" under stBaseURL + "CraftItemExec.do", with no "/"
	/// inserted.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "CraftItemExec.do";
		WWWForm form = new WWWForm();
		form.AddField("type", type.ToString());
		form.AddField("item_std_id", item_std_id.ToString());
		form.AddField("item_num", item_num.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CraftItemExec", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Passes NetworkContext.baseURL as read at call time.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static, so it fits RespFactoryDelegate with no instance; each call makes a new reply.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new CraftItemExecResponse();
	}
}
