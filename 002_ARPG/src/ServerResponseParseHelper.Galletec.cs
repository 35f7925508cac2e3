/*
 * Fills response objects that already exist from a decoded key/value dictionary, with one iterator
 * method per response type. Each method passes the target's fields by ref to shared Parse helpers
 * together with one StringBuilder, and if the builder ends up non-empty it logs the whole content
 * as a single warning prefixed with the response name. Methods that read a struct or an array
 * yield null right after that read, so a caller stepping the iterator gets one pause there, while
 * response types with nothing to read end on the first MoveNext. The ParseResponse overrides of
 * the response classes step iterators like these inside try/catch and pass a thrown exception to
 * SetException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

// ParseClass_* for the response classes declared in GalletecManager.cs.
public partial class ServerResponseParseHelper
{
	public static IEnumerator ParseClass_GalletecRegistGalletecAccountResponse(Dictionary<string, object> dictionary, GalletecRegistGalletecAccountResponse target)
	{
		// No field is read, so the builder stays empty, the warning branch never runs and the
		// iterator ends on its first MoveNext without yielding.
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GalletecRegistGalletecAccountResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_OpenLockedTresureBoxResponse(Dictionary<string, object> dictionary, OpenLockedTresureBoxResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		// The reward struct is read before the pause and both cost ints only after the caller
		// resumes, so a caller that stops stepping at the pause leaves cost_item_id and cost_value
		// as they were.
		ParseStruct_SSvRewardData(dictionary, "value", ref target.value, ref stringBuilder);
		yield return null;
		ParseInt(dictionary, "cost_item_id", ref target.cost_item_id, ref stringBuilder);
		ParseInt(dictionary, "cost_value", ref target.cost_value, ref stringBuilder);
		// A single warning holds whatever all three Parse calls wrote, shown under this one type
		// name.
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("OpenLockedTresureBoxResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_OptionGetResponse(Dictionary<string, object> dictionary, OptionGetResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvOption(dictionary, "list", ref target.list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("OptionGetResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_OptionSetResponse(Dictionary<string, object> dictionary, OptionSetResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("OptionSetResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PresentListResponse(Dictionary<string, object> dictionary, PresentListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvPresentData(dictionary, "present_list", ref target.present_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PresentListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PresentRecvResponse(Dictionary<string, object> dictionary, PresentRecvResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRewardData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PresentRecvResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PresetEditResponse(Dictionary<string, object> dictionary, PresetEditResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PresetEditResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_PresetListResponse(Dictionary<string, object> dictionary, PresetListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStringArray(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("PresetListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	public static IEnumerator ParseClass_QuestAreaResponse(Dictionary<string, object> dictionary, QuestAreaResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvQuestArea(dictionary, "area_data_list", ref target.area_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("QuestAreaResponse: " + stringBuilder.ToString());
		}
		yield break;
	}
}
