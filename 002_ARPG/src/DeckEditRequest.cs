/*
 * Describes the "DeckEdit" call, which sends sid, actor_score and a list of long ids: Create
 * stores them, the constructor wires the factory delegates, and RequestFactory encodes the list as
 * repeated form fields.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeckEditRequest : ServerWebRequestFunctions
{
	public int sid;

	public int actor_score;

	/// <summary>
	/// Arrays are references, so the caller's own array is kept; edits to it before the request is
	/// built change what is sent.
	/// </summary>
	public long[] ids;

	private DeckEditRequest(int sid, int actor_score, long[] ids)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.sid = sid;
		this.actor_score = actor_score;
		this.ids = ids;
	}

	public static DeckEditRequest Create(int sid, int actor_score, long[] ids)
	{
		return new DeckEditRequest(sid, actor_score, ids);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		string uri = stBaseURL + "DeckEdit.do";
		WWWForm form = new WWWForm();
		form.AddField("sid", sid.ToString());
		form.AddField("actor_score", actor_score.ToString());
		// Each element becomes a separate "ids" field: {5, 9} adds ids="5" and ids="9", while a
		// null or empty array adds no ids field at all.
		if (ids != null && ids.Length > 0) { foreach (long v in ids) { form.AddField("ids", v.ToString()); } }
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "DeckEdit", funcs);
		serverWebRequest.sessionExist = true;
		serverWebRequest.ServerType = SERVER_TYPE.SIM;
		serverWebRequest.isHttpMethodPOST = false;
		return serverWebRequest;
	}

	/// <summary>
	/// Passes NetworkContext.baseURL as read when this runs.
	/// </summary>
	public ServerWebRequest RequestFactory(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs)
	{
		return RequestFactory_Common(rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, funcs, NetworkContext.baseURL);
	}

	/// <summary>
	/// Static to match RespFactoryDelegate; each call builds a fresh reply.
	/// </summary>
	public static ServerWebResponse ResponseFactory()
	{
		return new DeckEditResponse();
	}
}
