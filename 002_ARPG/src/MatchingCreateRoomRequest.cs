/*
 * Builds the MatchingCreateRoom call from a dungeon_id and an is_open flag, both held as ints.
 * Create stores the two values and wires the factory delegates. RequestFactory passes
 * NetworkContext.baseURL to RequestFactory_Common, which writes both values as form fields on a
 * session request. ResponseFactory yields a MatchingCreateRoomResponse for the reply.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingCreateRoomRequest : ServerWebRequestFunctions
{
	public int dungeon_id;

	/// <summary>
	/// is_open is an int rather than a bool, so it travels as the text of whatever number is given
	/// (for example 1 becomes "1"), and no range is enforced here.
	/// </summary>
	public int is_open;

	private MatchingCreateRoomRequest(int dungeon_id, int is_open)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.dungeon_id = dungeon_id;
		this.is_open = is_open;
	}

	public static MatchingCreateRoomRequest Create(int dungeon_id, int is_open)
	{
		return new MatchingCreateRoomRequest(dungeon_id, is_open);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "MatchingCreateRoom.do";
		WWWForm form = new WWWForm();
		// Both fields are read when the factory runs, not when Create is called.
		form.AddField("dungeon_id", dungeon_id.ToString());
		form.AddField("is_open", is_open.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "MatchingCreateRoom", funcs);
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
		return new MatchingCreateRoomResponse();
	}
}
