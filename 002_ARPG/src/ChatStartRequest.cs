/*
 * Builds the ChatStart.do request, whose one form field is a string key. Create goes through the
 * private constructor, which stores the key and wires ReqFactoryDelegate and RespFactoryDelegate.
 * RequestFactory uses NetworkContext.chatURL, and the request is marked SERVER_TYPE.CHAT with
 * sessionExist true and isHttpMethodPOST false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatStartRequest : ServerWebRequestFunctions
{
	public string key;

	private ChatStartRequest(string key)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.key = key;
	}

	public static ChatStartRequest Create(string key)
	{
		return new ChatStartRequest(key);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatStart.do";
		WWWForm form = new WWWForm();
		// The key is added as given, with no conversion. ChatEntryResponse also exposes a string
		// field named key.
		form.AddField("key", key);
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatStart", funcs);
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
		// Returns a ChatStartResponse whose black_list is still null.
		return new ChatStartResponse();
	}
}
