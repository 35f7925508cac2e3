/*
 * Describes the "DeckEquiped" call, which sends three integers, user_id, is_npc and is_ghost:
 * Create stores them, the constructor wires both factory delegates, and the factories build the
 * ServerWebRequest and a DeckEquipedResponse.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckEquipedRequest : ServerWebRequestFunctions
{
	public int user_id;

	/// <summary>
	/// This and is_ghost are ints, not bools, so any value is sent as its decimal text; 1 becomes
	/// "1".
	/// </summary>
	public int is_npc;

	public int is_ghost;

	private DeckEquipedRequest(int user_id, int is_npc, int is_ghost)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_id = user_id;
		this.is_npc = is_npc;
		this.is_ghost = is_ghost;
	}

	public static DeckEquipedRequest Create(int user_id, int is_npc, int is_ghost)
	{
		return new DeckEquipedRequest(user_id, is_npc, is_ghost);
	}

	/// <summary>
	/// Fields go in user_id, is_npc, is_ghost order; for (100, 0, 1) the form reads user_id="100",
	/// is_npc="0", is_ghost="1", and the URI is stBaseURL + "DeckEquiped.do" with no "/" added.
	/// </summary>
	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "DeckEquiped.do";
		WWWForm form = new WWWForm();
		form.AddField("user_id", user_id.ToString());
		form.AddField("is_npc", is_npc.ToString());
		form.AddField("is_ghost", is_ghost.ToString());
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DeckEquiped", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Uses NetworkContext.baseURL as of the call.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static, matching RespFactoryDelegate; a new reply per call.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DeckEquipedResponse();
	}
}
