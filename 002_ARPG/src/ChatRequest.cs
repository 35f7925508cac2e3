/*
 * Builds the Chat.do request, which sends a message to a thread together with a time value. The
 * private constructor, reached through Create, stores thread_id, message and time and wires both
 * factory delegates. RequestFactory_Common adds the three values as form fields in that order on
 * top of NetworkContext.chatURL, and marks the request SERVER_TYPE.CHAT with sessionExist true and
 * isHttpMethodPOST false. The reply is a ChatResponse holding a record list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatRequest : ServerWebRequestFunctions
{
	public long thread_id;

	public string message;

	public long time;

	private ChatRequest(long thread_id, string message, long time)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.thread_id = thread_id;
		this.message = message;
		this.time = time;
	}

	public static ChatRequest Create(long thread_id, string message, long time)
	{
		return new ChatRequest(thread_id, message, time);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "Chat.do";
		WWWForm form = new WWWForm();
		form.AddField("thread_id", thread_id.ToString());
		// message is the only field added as given. thread_id and time are longs converted to
		// decimal text, so thread 9 and time 100 are sent as 9 and 100.
		form.AddField("message", message);
		form.AddField("time", time.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "Chat", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.CHAT;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatResponse();
	}
}
