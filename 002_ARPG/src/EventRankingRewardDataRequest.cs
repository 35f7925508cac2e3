/*
 * Describes the "EventRankingRewardData" call, which sends one integer, event_id: Create stores
 * it, the constructor wires both factory delegates, and the factories build the ServerWebRequest
 * and an EventRankingRewardDataResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingRewardDataRequest : ServerWebRequestFunctions
{
	/// <summary>
	/// Public, so it can change after Create; RequestFactory_Common reads it when the form is
	/// built.
	/// </summary>
	public int event_id;

	private EventRankingRewardDataRequest(int event_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.event_id = event_id;
	}

	public static EventRankingRewardDataRequest Create(int event_id)
	{
		return new EventRankingRewardDataRequest(event_id);
	}

	/// <summary>
	/// With event_id 7 the form holds event_id="7"; the URI is stBaseURL +
	/// "EventRankingRewardData.do", which needs a trailing "/" on the base.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "EventRankingRewardData.do";
		WWWForm form = new WWWForm();
		form.AddField("event_id", event_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "EventRankingRewardData", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Supplies the NetworkContext.baseURL current at call time.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static, fitting RespFactoryDelegate; each call gives a new reply.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new EventRankingRewardDataResponse();
	}
}
