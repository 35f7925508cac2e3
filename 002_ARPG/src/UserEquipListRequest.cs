/*
 * Builds the UserEquipList call from three int arrays, user_ids, is_npc and is_ghost, which Create
 * stores as given. RequestFactory_Common writes every element into the form and returns a
 * ServerWebRequest for UserEquipList.do on the SIM server that needs a session and is not marked
 * POST. RequestFactory supplies NetworkContext.baseURL, and ResponseFactory supplies a
 * UserEquipListResponse with equip_param null.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UserEquipListRequest : ServerWebRequestFunctions
{
	public int[] user_ids;

	public int[] is_npc;

	public int[] is_ghost;

	private UserEquipListRequest(int[] user_ids, int[] is_npc, int[] is_ghost)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.user_ids = user_ids;
		this.is_npc = is_npc;
		this.is_ghost = is_ghost;
	}

	public static UserEquipListRequest Create(int[] user_ids, int[] is_npc, int[] is_ghost)
	{
		return new UserEquipListRequest(user_ids, is_npc, is_ghost);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "UserEquipList.do";
		WWWForm form = new WWWForm();
		// Each array becomes repeated fields of one name, in element order, and a null or empty
		// array adds none. The lengths are not compared, so user_ids {5, 9} with is_npc {0} and a
		// null is_ghost sends user_ids=5, user_ids=9, is_npc=0 and no is_ghost field at all.
		if (user_ids != null && user_ids.Length > 0) { foreach (int v in user_ids) { form.AddField("user_ids", v.ToString()); } }
		if (is_npc != null && is_npc.Length > 0) { foreach (int v in is_npc) { form.AddField("is_npc", v.ToString()); } }
		if (is_ghost != null && is_ghost.Length > 0) { foreach (int v in is_ghost) { form.AddField("is_ghost", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "UserEquipList", funcs);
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
		return new UserEquipListResponse();
	}
}
