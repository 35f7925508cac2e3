/*
 * Describes the "EventRankingList" call, which sends event_id with an offset and a count: Create
 * stores all three, the constructor wires the factory delegates, and the factories build the
 * ServerWebRequest and an EventRankingListResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventRankingListRequest : ServerWebRequestFunctions
{
	public int event_id;

	public int offset;

	/// <summary>
	/// Sent unchecked along with offset; no bound or sign test runs here, so offset 20 and count 10
	/// go out as "20" and "10".
	/// </summary>
	public int count;

	private EventRankingListRequest(int event_id, int offset, int count)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.event_id = event_id;
		this.offset = offset;
		this.count = count;
	}

	public static EventRankingListRequest Create(int event_id, int offset, int count)
	{
		return new EventRankingListRequest(event_id, offset, count);
	}

	/// <summary>
	/// Fields go in event_id, offset, count order, under stBaseURL + "EventRankingList.do" with no
	/// "/" inserted.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "EventRankingList.do";
		WWWForm form = new WWWForm();
		form.AddField("event_id", event_id.ToString());
		form.AddField("offset", offset.ToString());
		form.AddField("count", count.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "EventRankingList", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Uses NetworkContext.baseURL as read on this call.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static to match RespFactoryDelegate; returns a new reply each time.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new EventRankingListResponse();
	}
}
