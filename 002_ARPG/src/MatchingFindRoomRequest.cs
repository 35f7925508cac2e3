/*
 * Builds the MatchingFindRoom call for one dungeon_id. Create stores the id and wires the factory
 * delegates. RequestFactory supplies NetworkContext.baseURL to RequestFactory_Common, which sends
 * the id as a form field on a session request. ResponseFactory returns a MatchingFindRoomResponse,
 * whose room_ids array carries the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MatchingFindRoomRequest : ServerWebRequestFunctions
{
	public int dungeon_id;

	private MatchingFindRoomRequest(int dungeon_id)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.dungeon_id = dungeon_id;
	}

	public static MatchingFindRoomRequest Create(int dungeon_id)
	{
		return new MatchingFindRoomRequest(dungeon_id);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "MatchingFindRoom.do";
		WWWForm form = new WWWForm();
		// The id is written as its decimal text, so a dungeon_id of 1203 is sent as "1203", and it
		// is read from the field when the factory runs.
		form.AddField("dungeon_id", dungeon_id.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "MatchingFindRoom", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		// This request is not POST, like every request here.
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	public static ServerWebResponse ResponseFactory()
	{
		return new MatchingFindRoomResponse();
	}
}
