/*
 * Builds the CardAddon request, which sends a target card, a material card, a stone count and two
 * slot indices for the SIM server type, and pairs it with CardAddonResponse. Create forwards all
 * five values to the private constructor, which also binds the factory delegates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CardAddonRequest : ServerWebRequestFunctions
{
	public long card_id;

	public long mat_card_id;

	public int vib_stone_num;

	public int slot_idx;

	public int mat_slot_idx;

	/// <summary>
	/// The two long ids and three ints are stored as given, and none is range-checked here, so
	/// out-of-range slot indices are sent unchanged.
	/// </summary>
	private CardAddonRequest(long card_id, long mat_card_id, int vib_stone_num, int slot_idx, int mat_slot_idx)
	{
		ReqFactoryDelegate = RequestFactory;
		RespFactoryDelegate = ResponseFactory;
		this.card_id = card_id;
		this.mat_card_id = mat_card_id;
		this.vib_stone_num = vib_stone_num;
		this.slot_idx = slot_idx;
		this.mat_slot_idx = mat_slot_idx;
	}

	public static CardAddonRequest Create(long card_id, long mat_card_id, int vib_stone_num, int slot_idx, int mat_slot_idx)
	{
		return new CardAddonRequest(card_id, mat_card_id, vib_stone_num, slot_idx, mat_slot_idx);
	}

	public ServerWebRequest RequestFactory_Common(ServerResponseDelegate rspDelegate, ServerResponseDelegate rspErrDelegate, ServerWebAccessManager.ErrorMessageHandler errmsgHandler, ServerWebAccessManager.ErrorMessageHandler errmsgHandlerFatal, ServerWebRequestFunctions funcs, string stBaseURL)
	{
		// This is plain concatenation: a base of "api/" gives "api/CardAddon.do".
		string uri = stBaseURL + "CardAddon.do";
		WWWForm form = new WWWForm();
		// Every field is always sent, even when zero, so a vib_stone_num of 0 still adds
		// vib_stone_num=0.
		form.AddField("card_id", card_id.ToString());
		form.AddField("mat_card_id", mat_card_id.ToString());
		form.AddField("vib_stone_num", vib_stone_num.ToString());
		form.AddField("slot_idx", slot_idx.ToString());
		form.AddField("mat_slot_idx", mat_slot_idx.ToString());
		// The name "CardAddon" matches the __type that CardAddonResponse sets.
		ServerWebRequest serverWebRequest = new ServerWebRequest(uri, form, rspDelegate, rspErrDelegate, errmsgHandler, errmsgHandlerFatal, "CardAddon", funcs);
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
		return new CardAddonResponse();
	}
}
