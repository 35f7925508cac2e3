/*
 * Builds the AutowordsEdit request from four parallel arrays of ids, titles, messages and states
 * and pairs it with AutowordsEditResponse. Create is the only public way in; RequestFactory
 * supplies NetworkContext.baseURL, and RequestFactory_Common writes the arrays into the form.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AutowordsEditRequest : ServerWebRequestFunctions
{
	public int[] ids;

	public string[] titles;

	public string[] messages;

	public int[] states;

	/// <summary>
	/// The arrays are stored by reference, not copied, so changing them before the request is built
	/// changes what is sent.
	/// </summary>
	private AutowordsEditRequest(int[] ids, string[] titles, string[] messages, int[] states)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.ids = ids;
		this.titles = titles;
		this.messages = messages;
		this.states = states;
	}

	public static AutowordsEditRequest Create(int[] ids, string[] titles, string[] messages, int[] states)
	{
		return new AutowordsEditRequest(ids, titles, messages, states);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "AutowordsEdit.do";
		WWWForm form = new WWWForm();
		// Each element becomes its own field under the same key, so ids {3, 7} add "ids"=3 and
		// then "ids"=7; a null or empty array adds no field at all.
		if (ids != null && ids.Length > 0) { foreach (int v in ids) { form.AddField("ids", v.ToString()); } }
		// Each array is written on its own, so nothing here ties its length to the lengths of the
		// others.
		if (titles != null && titles.Length > 0) { foreach (string v in titles) { form.AddField("titles", v); } }
		if (messages != null && messages.Length > 0) { foreach (string v in messages) { form.AddField("messages", v); } }
		if (states != null && states.Length > 0) { foreach (int v in states) { form.AddField("states", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "AutowordsEdit", funcs);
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
		return new AutowordsEditResponse();
	}
}
