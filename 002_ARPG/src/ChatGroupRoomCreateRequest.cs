/*
 * Builds the ChatGroupRoomCreate.do request from a title, an owner id and the member ids. Create
 * passes them to the private constructor, which keeps the array reference as given and wires both
 * factory delegates. RequestFactory_Common later turns the fields into form entries, so changes
 * made to the array before the request is built are the ones sent. The request uses
 * NetworkContext.chatURL and SERVER_TYPE.CHAT.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChatGroupRoomCreateRequest : ServerWebRequestFunctions
{
	public string title;

	public int owner_id;

	public int[] member_ids;

	private ChatGroupRoomCreateRequest(string title, int owner_id, int[] member_ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.title = title;
		this.owner_id = owner_id;
		this.member_ids = member_ids;
	}

	public static ChatGroupRoomCreateRequest Create(string title, int owner_id, int[] member_ids)
	{
		return new ChatGroupRoomCreateRequest(title, owner_id, member_ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "ChatGroupRoomCreate.do";
		WWWForm form = new WWWForm();
		form.AddField("title", title);
		// owner_id is an int converted to decimal text, while title is added as given.
		form.AddField("owner_id", owner_id.ToString());
		// Each member id becomes its own member_ids field, so {3, 7} sends member_ids=3 and
		// member_ids=7. A null or empty array sends no member_ids field at all.
		if (member_ids != null && member_ids.Length > 0) { foreach (int v in member_ids) { form.AddField("member_ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "ChatGroupRoomCreate", funcs);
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
		return new ChatGroupRoomCreateResponse();
	}
}
