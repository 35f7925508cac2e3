/*
 * Builds the ChatAddMember request, which sends a thread id and member ids, and pairs it with
 * ChatAddMemberResponse. Unlike the other requests here, it targets SERVER_TYPE.CHAT and
 * NetworkContext.chatURL rather than SIM and baseURL.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatAddMemberRequest : ServerWebRequestFunctions
{
	public long thread_id;

	public int[] member_ids;

	private ChatAddMemberRequest(long thread_id, int[] member_ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.thread_id = thread_id;
		this.member_ids = member_ids;
	}

	public static ChatAddMemberRequest Create(long thread_id, int[] member_ids)
	{
		return new ChatAddMemberRequest(thread_id, member_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatAddMember.do";
		WWWForm form = new WWWForm();
		form.AddField("thread_id", thread_id.ToString());
		// Each member id becomes its own member_ids field, so {4, 8} sends two; a null or empty
		// array sends none, while thread_id is always sent.
		if (member_ids != null && member_ids.Length > 0) { foreach (int v in member_ids) { form.AddField("member_ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatAddMember", funcs);
		serverWebRequest.sessionExist = true;
		// The server type is set to CHAT here to match the chatURL base that RequestFactory passes
		// in, so both must change together to retarget the request.
		serverWebRequest.ServerType = SERVER_TYPE.CHAT;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		// This passes chatURL, not baseURL, so the request goes to the chat base followed by
		// "ChatAddMember.do".
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.chatURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new ChatAddMemberResponse();
	}
}
