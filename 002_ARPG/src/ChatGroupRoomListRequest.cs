/*
 * Builds the ChatGroupRoomList.do request, which takes no parameters; the form is created empty
 * and no fields are added. Create calls the private constructor, which wires ReqFactoryDelegate
 * and RespFactoryDelegate. RequestFactory feeds NetworkContext.chatURL into RequestFactory_Common.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomListRequest : ServerWebRequestFunctions
{
	private ChatGroupRoomListRequest()
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
	}

	public static ChatGroupRoomListRequest Create()
	{
		return new ChatGroupRoomListRequest();
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatGroupRoomList.do";
		// The empty form is still handed to ServerWebRequest, which matches the constructor call
		// that every request here uses.
		WWWForm form = new WWWForm();
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomList", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.CHAT;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// chatURL is read each time a request is built, so a change to NetworkContext.chatURL
		// affects the next request.
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatGroupRoomListResponse();
	}
}
