/*
 * Builds the ChatNewMessage.do request, which carries one long time value. Create stores it
 * through the private constructor, which also points the two factory delegates at this class.
 * RequestFactory builds on NetworkContext.chatURL, and RequestFactory_Common adds time to the form
 * and marks the request SERVER_TYPE.CHAT, with sessionExist true and isHttpMethodPOST false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatNewMessageRequest : ServerWebRequestFunctions
{
	public long time;

	private ChatNewMessageRequest(long time)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.time = time;
	}

	public static ChatNewMessageRequest Create(long time)
	{
		return new ChatNewMessageRequest(time);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatNewMessage.do";
		WWWForm form = new WWWForm();
		// The value is sent as long.ToString() text with no unit conversion, so whatever scale the
		// caller uses reaches the server unchanged.
		form.AddField("time", time.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatNewMessage", funcs);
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
		return new ChatNewMessageResponse();
	}
}
