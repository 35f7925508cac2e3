/*
 * Builds the ChatExit.do request for one thread. Create stores thread_id through the private
 * constructor, which also wires both factory delegates to this class's methods. RequestFactory
 * passes NetworkContext.chatURL to RequestFactory_Common, which puts thread_id into the form and
 * returns a request marked SERVER_TYPE.CHAT, with sessionExist true and isHttpMethodPOST false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatExitRequest : ServerWebRequestFunctions
{
	public long thread_id;

	private ChatExitRequest(long thread_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.thread_id = thread_id;
	}

	public static ChatExitRequest Create(long thread_id)
	{
		return new ChatExitRequest(thread_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatExit.do";
		WWWForm form = new WWWForm();
		// The long is sent as its decimal text, so thread 42 becomes the field thread_id=42.
		form.AddField("thread_id", thread_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatExit", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.CHAT;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// Because the base URL is a parameter of RequestFactory_Common, a caller can build the
		// same endpoint on another base string.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatExitResponse();
	}
}
