/*
 * Copies the values of a string-keyed response dictionary into the fields of typed response
 * objects, with one static iterator per response class. Each iterator passes every key name, the
 * matching target field and a shared StringBuilder by ref to the scalar, array or ParseStruct_*
 * helpers of this partial class. The helpers can assign the field and write text into the builder.
 * After every array or struct helper the iterator yields null, so a caller stepping it, for
 * example as a Unity coroutine, regains control between the heavier steps; scalar keys are read
 * without a pause. When all keys are done, any text in the builder is logged as a single warning
 * prefixed with the response class name, so the target is only complete once the iterator has run
 * to its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// ParseClass_* for the response classes of the first commit (outside GalletecManager.cs).
public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Fills target.actor_list from the "actor_list" key through the SSvActorDetail array helper.
	/// Stepping it, the first MoveNext parses and returns true at the yield. The second MoveNext
	/// logs any collected text and returns false.
	/// </summary>
	public static IEnumerator ParseClass_ActorListResponse(Dictionary<string, object> dictionary, ActorListResponse target)
	{
		// A fresh builder per call; as an iterator local it survives the yield, so text written
		// before the pause is still there for the check afterwards.
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvActorDetail(dictionary, "actor_list", ref target.actor_list, ref stringBuilder);
		// The pause comes before the log check, so when run as a Unity coroutine any warning
		// appears one frame after the parse.
		yield return null;
		// A non-empty builder means at least one helper wrote into it; in the normal case it stays
		// empty and nothing is logged.
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ActorListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Nine scalar keys, all read with ParseInt in one run with no yield, so the first MoveNext
	/// parses, logs and returns false. The strings are exact key names, and a key that differs from
	/// the dictionary's will not be found.
	/// </summary>
	public static IEnumerator ParseClass_ActorModelResponse(Dictionary<string, object> dictionary, ActorModelResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// Every call shares one builder, so problems with several keys end up in one warning line
		// rather than one per key.
		ParseInt(dictionary, "gender", ref target.gender, ref stringBuilder);
		ParseInt(dictionary, "skin", ref target.skin, ref stringBuilder);
		ParseInt(dictionary, "face", ref target.face, ref stringBuilder);
		ParseInt(dictionary, "eye", ref target.eye, ref stringBuilder);
		ParseInt(dictionary, "hair", ref target.hair, ref stringBuilder);
		ParseInt(dictionary, "hair_color", ref target.hair_color, ref stringBuilder);
		ParseInt(dictionary, "armor", ref target.armor, ref stringBuilder);
		ParseInt(dictionary, "weapon", ref target.weapon, ref stringBuilder);
		ParseInt(dictionary, "helm", ref target.helm, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ActorModelResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Same one-pause shape as the actor list, using the SSvAdvData array helper on
	/// "adv_data_list".
	/// </summary>
	public static IEnumerator ParseClass_AdvDataResponse(Dictionary<string, object> dictionary, AdvDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvAdvData(dictionary, "adv_data_list", ref target.adv_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AdvDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads "node_list" with the SSvStoryTopNode array helper; the story view method further down
	/// uses the single-struct form of the same type under "data".
	/// </summary>
	public static IEnumerator ParseClass_AdvHomeViewEventResponse(Dictionary<string, object> dictionary, AdvHomeViewEventResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvStoryTopNode(dictionary, "node_list", ref target.node_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AdvHomeViewEventResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Uses the SSvBaseInfo array helper on "info_list"; the gacha line-up method reuses the same
	/// helper for "line_up", so changing that helper changes both.
	/// </summary>
	public static IEnumerator ParseClass_BaseInfoResponse(Dictionary<string, object> dictionary, BaseInfoResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvBaseInfo(dictionary, "info_list", ref target.info_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("BaseInfoResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// A single nested struct under "current_actor"; the pause follows a struct helper just as it
	/// follows an array helper.
	/// </summary>
	public static IEnumerator ParseClass_CurrentActorResponse(Dictionary<string, object> dictionary, CurrentActorResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The field goes in by ref, so the helper is able to assign a new value to
		// target.current_actor, not only change the object already there.
		ParseStruct_SSvActor(dictionary, "current_actor", ref target.current_actor, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CurrentActorResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// One SSvEditActor struct from "edit_actor", followed by one pause.
	/// </summary>
	public static IEnumerator ParseClass_EditActorResponse(Dictionary<string, object> dictionary, EditActorResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvEditActor(dictionary, "edit_actor", ref target.edit_actor, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EditActorResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// This method and the event reward method both read "reward_data_list" through the
	/// SSvRewardData array helper; they differ only in target type and log prefix.
	/// </summary>
	public static IEnumerator ParseClass_EventChangeShopBuyResponse(Dictionary<string, object> dictionary, EventChangeShopBuyResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRewardData(dictionary, "reward_data_list", ref target.reward_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventChangeShopBuyResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// A single SSvShopData struct from "shop_data".
	/// </summary>
	public static IEnumerator ParseClass_EventChangeShopListResponse(Dictionary<string, object> dictionary, EventChangeShopListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvShopData(dictionary, "shop_data", ref target.shop_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventChangeShopListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_EventRewardGetResponse(Dictionary<string, object> dictionary, EventRewardGetResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRewardData(dictionary, "reward_data_list", ref target.reward_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRewardGetResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// "datas" is a plain int array, yet the method still pauses after it: in this file every array
	/// helper is followed by a yield, whatever its element type.
	/// </summary>
	public static IEnumerator ParseClass_FriendOfferRemoveResponse(Dictionary<string, object> dictionary, FriendOfferRemoveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendOfferRemoveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Only the "results" int and no yield, so one MoveNext does the whole parse. The name differs
	/// from FriendOfferedResponse below by one letter, and each overload takes its own target type.
	/// </summary>
	public static IEnumerator ParseClass_FriendOffereResponse(Dictionary<string, object> dictionary, FriendOffereResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "results", ref target.results, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendOffereResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// This method, the friend search method and the helper buddies method share the SSvFriendData
	/// array helper; the first two read "datas", the last reads "friend_list".
	/// </summary>
	public static IEnumerator ParseClass_FriendOfferedResponse(Dictionary<string, object> dictionary, FriendOfferedResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvFriendData(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendOfferedResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Same body as the offer-remove method: an int array under "datas" and one pause.
	/// </summary>
	public static IEnumerator ParseClass_FriendRemoveResponse(Dictionary<string, object> dictionary, FriendRemoveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendRemoveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_FriendSearchResponse(Dictionary<string, object> dictionary, FriendSearchResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvFriendData(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendSearchResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Fills "gacha_list" through the SSvGachaBanner array helper.
	/// </summary>
	public static IEnumerator ParseClass_GachaBannerResponse(Dictionary<string, object> dictionary, GachaBannerResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvGachaBanner(dictionary, "gacha_list", ref target.gacha_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GachaBannerResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// One SSvGachaResult struct from "gacha_result".
	/// </summary>
	public static IEnumerator ParseClass_GachaExecResponse(Dictionary<string, object> dictionary, GachaExecResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvGachaResult(dictionary, "gacha_result", ref target.gacha_result, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GachaExecResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_GachaLineUpResponse(Dictionary<string, object> dictionary, GachaLineUpResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvBaseInfo(dictionary, "line_up", ref target.line_up, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GachaLineUpResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads just "account_id" as a string; there is no struct or array, so there is no pause.
	/// </summary>
	public static IEnumerator ParseClass_GalletecAccountTransferResponse(Dictionary<string, object> dictionary, GalletecAccountTransferResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GalletecAccountTransferResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Three scalar keys in order with no pause; res_state is read as an int and both ids as
	/// strings.
	/// </summary>
	public static IEnumerator ParseClass_GalletecConfirmGalletecAccountResponse(Dictionary<string, object> dictionary, GalletecConfirmGalletecAccountResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		ParseString(dictionary, "galletec_id", ref target.galletec_id, ref stringBuilder);
		ParseInt(dictionary, "res_state", ref target.res_state, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GalletecConfirmGalletecAccountResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads "uniq_id" as a string. A second method with this same name at the end of the file
	/// takes a different target type, and the compiler chooses between them by the static type of
	/// the second argument.
	/// </summary>
	public static IEnumerator ParseClass_GalletecPurchaseStartResponse(Dictionary<string, object> dictionary, GalletecPurchaseStartResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GalletecPurchaseStartResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_HelperBuddiesListResponse(Dictionary<string, object> dictionary, HelperBuddiesListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvFriendData(dictionary, "friend_list", ref target.friend_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("HelperBuddiesListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// This method and the player ghost method both fill one SSvPlayerGhost from "player_ghost";
	/// only the target type and log prefix differ.
	/// </summary>
	public static IEnumerator ParseClass_HelperListResponse(Dictionary<string, object> dictionary, HelperListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerGhost(dictionary, "player_ghost", ref target.player_ghost, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("HelperListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// An int "num" and then a string "name", both read in one step with no pause.
	/// </summary>
	public static IEnumerator ParseClass_IineResponse(Dictionary<string, object> dictionary, IineResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IineResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads an SSvItemData array under the key "list". The mission list method also reads "list"
	/// with a different element helper, so the element type comes from the method and not from the
	/// key.
	/// </summary>
	public static IEnumerator ParseClass_ItemListResponse(Dictionary<string, object> dictionary, ItemListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvItemData(dictionary, "list", ref target.list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ItemListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// A single "money" int; one MoveNext finishes it.
	/// </summary>
	public static IEnumerator ParseClass_ItemSellResponse(Dictionary<string, object> dictionary, ItemSellResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ItemSellResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Same three-key shape as the confirm method above, with line_account_id in place of
	/// galletec_id.
	/// </summary>
	public static IEnumerator ParseClass_LineConfirmLineAccountResponse(Dictionary<string, object> dictionary, LineConfirmLineAccountResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		ParseString(dictionary, "line_account_id", ref target.line_account_id, ref stringBuilder);
		ParseInt(dictionary, "res_state", ref target.res_state, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineConfirmLineAccountResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Uses SSvLineFriendData, not SSvFriendData, even though the key "friend_list" matches the
	/// helper buddies method.
	/// </summary>
	public static IEnumerator ParseClass_LineFriendSearchResponse(Dictionary<string, object> dictionary, LineFriendSearchResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvLineFriendData(dictionary, "friend_list", ref target.friend_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineFriendSearchResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// The int is read first, then two arrays, each followed by a pause. The first MoveNext parses
	/// current_invitation_num and reward_list and returns true. The second parses invited_list and
	/// returns true. The third logs and returns false.
	/// </summary>
	public static IEnumerator ParseClass_LineInvitationRewardListResponse(Dictionary<string, object> dictionary, LineInvitationRewardListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "current_invitation_num", ref target.current_invitation_num, ref stringBuilder);
		ParseStructArray_SSvLineReward(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		yield return null;
		// Parsed only after the first pause, so between steps target already holds reward_list
		// while invited_list has not been read yet.
		ParseStringArray(dictionary, "invited_list", ref target.invited_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineInvitationRewardListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads only "account_id"; same body as the earlier transfer method apart from target type and
	/// prefix.
	/// </summary>
	public static IEnumerator ParseClass_LineLineAccountTransferResponse(Dictionary<string, object> dictionary, LineLineAccountTransferResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineLineAccountTransferResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Four int keys; is_success, is_reward and is_already are stored in int fields, and this
	/// method does no conversion of its own.
	/// </summary>
	public static IEnumerator ParseClass_LineLineInviteResponse(Dictionary<string, object> dictionary, LineLineInviteResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		ParseInt(dictionary, "invitation_number", ref target.invitation_number, ref stringBuilder);
		ParseInt(dictionary, "is_reward", ref target.is_reward, ref stringBuilder);
		ParseInt(dictionary, "is_already", ref target.is_already, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineLineInviteResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// The three Matching methods have the same body apart from target type and prefix: each reads
	/// one "interval" int with no pause.
	/// </summary>
	public static IEnumerator ParseClass_MatchingKeepAliveResponse(Dictionary<string, object> dictionary, MatchingKeepAliveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "interval", ref target.interval, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingKeepAliveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_MatchingUpdateCurrentStatusResponse(Dictionary<string, object> dictionary, MatchingUpdateCurrentStatusResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "interval", ref target.interval, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingUpdateCurrentStatusResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_MatchingUpdateRoomResponse(Dictionary<string, object> dictionary, MatchingUpdateRoomResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "interval", ref target.interval, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingUpdateRoomResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No keys are read, so the builder stays empty, nothing is logged, and the first MoveNext
	/// returns false with target untouched. The two other empty-bodied methods below behave the
	/// same way.
	/// </summary>
	public static IEnumerator ParseClass_MeetingFreeChatResponse(Dictionary<string, object> dictionary, MeetingFreeChatResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MeetingFreeChatResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_MissionClientStatusWriteResponse(Dictionary<string, object> dictionary, MissionClientStatusWriteResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MissionClientStatusWriteResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Fills the one field "dat" through the SSvPlayerDataAcceptMissionResponse struct helper.
	/// </summary>
	public static IEnumerator ParseClass_MissionCompleteResponse(Dictionary<string, object> dictionary, MissionCompleteResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataAcceptMissionResponse(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MissionCompleteResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// An SSvPlayerDataMission array under "list".
	/// </summary>
	public static IEnumerator ParseClass_MissionListResponse(Dictionary<string, object> dictionary, MissionListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvPlayerDataMission(dictionary, "list", ref target.list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MissionListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// One SSvPlayerClearMission struct from "clear_mission".
	/// </summary>
	public static IEnumerator ParseClass_MissionStateResponse(Dictionary<string, object> dictionary, MissionStateResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerClearMission(dictionary, "clear_mission", ref target.clear_mission, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MissionStateResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PhotonErrorLogResponse(Dictionary<string, object> dictionary, PhotonErrorLogResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PhotonErrorLogResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PlayerGhostResponse(Dictionary<string, object> dictionary, PlayerGhostResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerGhost(dictionary, "player_ghost", ref target.player_ghost, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PlayerGhostResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads "dungeon_join_data_list" with the SSvQuestDungeonJoin array helper.
	/// </summary>
	public static IEnumerator ParseClass_QuestDungeonJoinResponse(Dictionary<string, object> dictionary, QuestDungeonJoinResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvQuestDungeonJoin(dictionary, "dungeon_join_data_list", ref target.dungeon_join_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestDungeonJoinResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// This method and the next share the SSvQuestDungeon element type: here the array
	/// "dungeon_data_list", there a single struct under "dungeon_data".
	/// </summary>
	public static IEnumerator ParseClass_QuestDungeonResponse(Dictionary<string, object> dictionary, QuestDungeonResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvQuestDungeon(dictionary, "dungeon_data_list", ref target.dungeon_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestDungeonResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_QuestDungeonStdIdResponse(Dictionary<string, object> dictionary, QuestDungeonStdIdResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvQuestDungeon(dictionary, "dungeon_data", ref target.dungeon_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestDungeonStdIdResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// One SSvQuestEnd struct from "end_data".
	/// </summary>
	public static IEnumerator ParseClass_QuestEndResponse(Dictionary<string, object> dictionary, QuestEndResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvQuestEnd(dictionary, "end_data", ref target.end_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestEndResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Only the int "is_success"; there is no pause, so it completes on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_QuestStartResponse(Dictionary<string, object> dictionary, QuestStartResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestStartResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// An SSvQuestWorld array under "world_data_list".
	/// </summary>
	public static IEnumerator ParseClass_QuestWorldResponse(Dictionary<string, object> dictionary, QuestWorldResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvQuestWorld(dictionary, "world_data_list", ref target.world_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestWorldResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// One SSvNewActor struct from "new_actor".
	/// </summary>
	public static IEnumerator ParseClass_RegistActorResponse(Dictionary<string, object> dictionary, RegistActorResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvNewActor(dictionary, "new_actor", ref target.new_actor, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("RegistActorResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// A single SSvStoryTopNode under "data".
	/// </summary>
	public static IEnumerator ParseClass_StoryViewResponse(Dictionary<string, object> dictionary, StoryViewResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvStoryTopNode(dictionary, "data", ref target.data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("StoryViewResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// The largest parser, with camelCase scalar keys and five SSvCardData structs, each followed
	/// by a pause. MoveNext calls one to five each stop after a card (weapon, armor_body,
	/// armor_head, necklace, ring) and return true. The sixth reads the pickup_* keys, logs, and
	/// returns false.
	/// </summary>
	public static IEnumerator ParseClass_UserDetailResponse(Dictionary<string, object> dictionary, UserDetailResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "actorId", ref target.actorId, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "actorScore", ref target.actorScore, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseInt(dictionary, "searchId", ref target.searchId, ref stringBuilder);
		// The only key in this file read through ParseLong; the ref argument compiles only if
		// target.lastLoginTime is exactly a long.
		ParseLong(dictionary, "lastLoginTime", ref target.lastLoginTime, ref stringBuilder);
		ParseString(dictionary, "actorName", ref target.actorName, ref stringBuilder);
		// The scalars after weapon are read only on the second step, so between steps target holds
		// a mix of parsed and unparsed fields, and a consumer must wait for the iterator to
		// finish.
		ParseStruct_SSvCardData(dictionary, "weapon", ref target.weapon, ref stringBuilder);
		yield return null;
		ParseInt(dictionary, "baseHp", ref target.baseHp, ref stringBuilder);
		ParseInt(dictionary, "actorCost", ref target.actorCost, ref stringBuilder);
		ParseInt(dictionary, "costMax", ref target.costMax, ref stringBuilder);
		ParseInt(dictionary, "actorPhysicAtk", ref target.actorPhysicAtk, ref stringBuilder);
		ParseInt(dictionary, "actorMagicAtk", ref target.actorMagicAtk, ref stringBuilder);
		ParseInt(dictionary, "actorPhysicDef", ref target.actorPhysicDef, ref stringBuilder);
		ParseInt(dictionary, "actorMagicDef", ref target.actorMagicDef, ref stringBuilder);
		ParseInt(dictionary, "actorStat", ref target.actorStat, ref stringBuilder);
		// armor_body through ring each get their own pause, so the card parses are spread over
		// separate steps instead of running back to back.
		ParseStruct_SSvCardData(dictionary, "armor_body", ref target.armor_body, ref stringBuilder);
		yield return null;
		ParseStruct_SSvCardData(dictionary, "armor_head", ref target.armor_head, ref stringBuilder);
		yield return null;
		ParseStruct_SSvCardData(dictionary, "necklace", ref target.necklace, ref stringBuilder);
		yield return null;
		ParseStruct_SSvCardData(dictionary, "ring", ref target.ring, ref stringBuilder);
		yield return null;
		// The four pickup_* keys come after the last pause and are parsed in the same step as the
		// final warning check.
		ParseInt(dictionary, "pickup_category", ref target.pickup_category, ref stringBuilder);
		ParseInt(dictionary, "pickup_id", ref target.pickup_id, ref stringBuilder);
		ParseString(dictionary, "pickup_data", ref target.pickup_data, ref stringBuilder);
		ParseString(dictionary, "pickup_mes", ref target.pickup_mes, ref stringBuilder);
		// One warning covers the whole response; text written during the first step and the last
		// step is joined in the same builder.
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("UserDetailResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Overload with the purchase-start name that takes the CP refresh response and reads the ints
	/// "cp" and "res_code" with no pause. Its log prefix names the CP refresh class, so warnings
	/// still show which response type was being parsed.
	/// </summary>
	public static IEnumerator ParseClass_GalletecPurchaseStartResponse(Dictionary<string, object> dictionary, GalletecPurchaseCPRefreshResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseInt(dictionary, "res_code", ref target.res_code, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GalletecPurchaseCPRefreshResponse: " + stringBuilder.ToString());
		}
		yield break;
	}
}
