/*
 * Converts decoded server replies, given as nested Dictionary<string, object> and List<object>
 * values, into the client's typed response objects. Each ParseClass_* method is an enumerator
 * driven by the response's ParseResponse: it reads the top-level keys, yields after every record
 * or list, and logs all collected warnings at the end. A ParseStruct_* wrapper finds a sub-object
 * by key, assigns a fresh value and lets the private *_Core reader fill each field by name,
 * recursing into nested records; ParseStructArray_* does this for every list entry. One
 * StringBuilder, passed by ref through all levels, gathers a line per missing key, while malformed
 * values throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Primitive readers used by every ParseStruct_*_Core and ParseClass_* method. The decoder may
	/// hand numbers over as long, double/float or as their text, so each value goes through
	/// Convert with the invariant culture. A missing key leaves target as it was and adds one
	/// "convert error" line, like the struct parsers.
	/// </summary>
	public static void ParseInt(Dictionary<string, object> dictionary, string stName, ref int target, ref StringBuilder stringBuilder)
	{
		// A key that is present with a null value gives 0 and no warning, so afterwards a null and
		// an explicit 0 look the same. Doubles round to the nearest whole number with ties to
		// even: 2.5 becomes 2 and 3.5 becomes 4. Values outside the int range throw
		// OverflowException and non-numeric text throws FormatException; either one escapes the
		// whole ParseClass_* step.
		if (dictionary.ContainsKey(stName)) {
			target = Convert.ToInt32(dictionary[stName], CultureInfo.InvariantCulture);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Same rules as ParseInt with a 64-bit range, so ids and times above 2147483647 are kept. A
	/// value such as 1e20 still throws OverflowException, and a null still reads as 0 without a
	/// warning.
	/// </summary>
	public static void ParseLong(Dictionary<string, object> dictionary, string stName, ref long target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = Convert.ToInt64(dictionary[stName], CultureInfo.InvariantCulture);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Narrowest of the readers: only -128 to 127 fit, so a value of 200 throws OverflowException
	/// rather than being clipped, and 1.5 rounds to 2.
	/// </summary>
	public static void ParseSByte(Dictionary<string, object> dictionary, string stName, ref sbyte target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = Convert.ToSByte(dictionary[stName], CultureInfo.InvariantCulture);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Narrowing to single precision can change numbers: a long 16777217 becomes 16777216, and a
	/// double 0.1 is stored as the nearest float. Text such as "1.5" is read with a dot as the
	/// decimal separator whatever the device locale. A null becomes 0 with no warning.
	/// </summary>
	public static void ParseFloat(Dictionary<string, object> dictionary, string stName, ref float target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = Convert.ToSingle(dictionary[stName], CultureInfo.InvariantCulture);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	public static void ParseString(Dictionary<string, object> dictionary, string stName, ref string target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			object o = dictionary[stName];
			// The explicit null test keeps a JSON null as null, where Convert.ToString would
			// return an empty string. Other values become invariant text: 1.5 becomes "1.5", true
			// becomes "True", and a nested object or list becomes its type name rather than
			// failing.
			target = (o == null) ? null : Convert.ToString(o, CultureInfo.InvariantCulture);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The value must be a List&lt;object&gt;. A null value passes the cast and then fails at Count
	/// with NullReferenceException, and a lone number or object fails the cast with
	/// InvalidCastException. An empty list gives a zero-length array, not null, so callers can tell
	/// a key that was sent empty from one that was missing.
	/// </summary>
	public static void ParseIntArray(Dictionary<string, object> dictionary, string stName, ref int[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new int[olist.Count];
			for (int i = 0; i < olist.Count; i++) {
				// Each element goes through ParseInt's conversion, so [1, 2.5, "3", null] becomes
				// {1, 2, 3, 0}. The first bad element throws and leaves target already pointing at
				// the new, partly filled array.
				target[i] = Convert.ToInt32(olist[i], CultureInfo.InvariantCulture);
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Allocates a new long array on every call, so an earlier array is replaced and never merged.
	/// The list rules and the per-element conversion match ParseIntArray, with the 64-bit range.
	/// </summary>
	public static void ParseLongArray(Dictionary<string, object> dictionary, string stName, ref long[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new long[olist.Count];
			for (int i = 0; i < olist.Count; i++) {
				target[i] = Convert.ToInt64(olist[i], CultureInfo.InvariantCulture);
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Same list rules as ParseIntArray, with each element narrowed to float; [0.1, 2] is stored as
	/// the nearest floats to 0.1 and 2.
	/// </summary>
	public static void ParseFloatArray(Dictionary<string, object> dictionary, string stName, ref float[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new float[olist.Count];
			for (int i = 0; i < olist.Count; i++) {
				target[i] = Convert.ToSingle(olist[i], CultureInfo.InvariantCulture);
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Same list rules as the other array readers, producing a string[] whose length equals the
	/// list's length.
	/// </summary>
	public static void ParseStringArray(Dictionary<string, object> dictionary, string stName, ref string[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new string[olist.Count];
			for (int i = 0; i < olist.Count; i++) {
				// Null entries stay null, matching ParseString, while numbers and booleans become
				// invariant text; ["a", 5, null] becomes {"a", "5", null}.
				target[i] = (olist[i] == null) ? null : Convert.ToString(olist[i], CultureInfo.InvariantCulture);
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills one SSvActTutorial from its own sub-dictionary: type as int, then title, info and
	/// image as text. Each key is checked on its own, so a missing title adds "convert error title"
	/// and the other three fields are still read. Warnings appear in this field order.
	/// </summary>
	private static void ParseStruct_SSvActTutorial_Core(Dictionary<string, object> dictionary, ref SSvActTutorial target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseString(dictionary, "image", ref target.image, ref stringBuilder);
	}

	/// <summary>
	/// Looks up stName in the parent dictionary. When it is present, target is replaced by a new
	/// SSvActTutorial and filled from the nested object. When it is absent, target keeps whatever
	/// value it had and only one warning line naming stName is added.
	/// </summary>
	public static void ParseStruct_SSvActTutorial(Dictionary<string, object> dictionary, string stName, ref SSvActTutorial target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvActTutorial();
			// The value under stName must be an object. A JSON null passes this cast as a null
			// dictionary and then fails with NullReferenceException at the Core reader's first
			// ContainsKey. A list fails the cast itself with InvalidCastException.
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvActTutorial_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds an array with one SSvActTutorial per list entry, in list order. GetBaseDataResponse
	/// reads both act_tutorial_list and tips_list through this method, so both tables share one
	/// record layout.
	/// </summary>
	public static void ParseStructArray_SSvActTutorial(Dictionary<string, object> dictionary, string stName, ref SSvActTutorial[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvActTutorial[olist.Count];
			int index = 0;
			// index runs alongside the foreach, so a three-entry list fills slots 0, 1 and 2.
			// Passing target[index] by ref lets the Core reader write straight into that slot.
			foreach (object o in olist) {
				target[index] = new SSvActTutorial();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvActTutorial_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the ten SSvActor fields: id through the 64-bit reader, name as text, and user_id,
	/// gender, weapon_stdid and the hair, face, skin and eye values as ints. An id above 2147483647
	/// fits here, whereas the same number in user_id would throw OverflowException.
	/// </summary>
	private static void ParseStruct_SSvActor_Core(Dictionary<string, object> dictionary, ref SSvActor target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "gender", ref target.gender, ref stringBuilder);
		ParseInt(dictionary, "weapon_stdid", ref target.weapon_stdid, ref stringBuilder);
		ParseInt(dictionary, "hair_style", ref target.hair_style, ref stringBuilder);
		ParseInt(dictionary, "hair_color", ref target.hair_color, ref stringBuilder);
		ParseInt(dictionary, "face_style", ref target.face_style, ref stringBuilder);
		ParseInt(dictionary, "skin_color", ref target.skin_color, ref stringBuilder);
		ParseInt(dictionary, "eye_color", ref target.eye_color, ref stringBuilder);
	}

	/// <summary>
	/// Called with the key "actor" from both the SSvEditActor and the SSvNewActor readers. The new
	/// SSvActor replaces the old one only when that key exists; otherwise the parent keeps what its
	/// own constructor gave it.
	/// </summary>
	public static void ParseStruct_SSvActor(Dictionary<string, object> dictionary, string stName, ref SSvActor target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvActor();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvActor_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Every list entry must itself be an object. A null entry casts to a null dictionary, and the
	/// Core reader then throws on its first lookup; slots after it keep the array's default element
	/// value.
	/// </summary>
	public static void ParseStructArray_SSvActor(Dictionary<string, object> dictionary, string stName, ref SSvActor[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvActor[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvActor();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvActor_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id as a long, weapon_stdid, atk, def, matk and mdef as ints, and name as text. Because
	/// every key is independent, a reply that sends only id and name produces five warning lines,
	/// one for each missing stat or weapon key.
	/// </summary>
	private static void ParseStruct_SSvActorDetail_Core(Dictionary<string, object> dictionary, ref SSvActorDetail target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "weapon_stdid", ref target.weapon_stdid, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "atk", ref target.atk, ref stringBuilder);
		ParseInt(dictionary, "def", ref target.def, ref stringBuilder);
		ParseInt(dictionary, "matk", ref target.matk, ref stringBuilder);
		ParseInt(dictionary, "mdef", ref target.mdef, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvActorDetail before filling it, so a field missing from the sub-object
	/// ends up with whatever new SSvActorDetail() gives it, not the value the target held before
	/// the call.
	/// </summary>
	public static void ParseStruct_SSvActorDetail(Dictionary<string, object> dictionary, string stName, ref SSvActorDetail target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvActorDetail();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvActorDetail_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// An empty list gives a zero-length array; a list of n objects gives n entries. Each entry
	/// warns about its own missing keys, and the warning text carries no index, so the failing
	/// entry cannot be told from the log alone.
	/// </summary>
	public static void ParseStructArray_SSvActorDetail(Dictionary<string, object> dictionary, string stName, ref SSvActorDetail[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvActorDetail[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvActorDetail();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvActorDetail_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads std_id, name, type, rarity, power and the key "_switch" into the field of the same
	/// name. The leading underscore is part of the key string, so a reply must use exactly
	/// "_switch" for the field to be filled.
	/// </summary>
	private static void ParseStruct_SSvAddon_Core(Dictionary<string, object> dictionary, ref SSvAddon target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "power", ref target.power, ref stringBuilder);
		ParseInt(dictionary, "_switch", ref target._switch, ref stringBuilder);
	}

	/// <summary>
	/// Same replace-then-fill behaviour as the other struct wrappers, for one SSvAddon found under
	/// stName; no warning is added when the key exists, even if the nested object is empty.
	/// </summary>
	public static void ParseStruct_SSvAddon(Dictionary<string, object> dictionary, string stName, ref SSvAddon target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvAddon();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvAddon_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse fills equip_addon_list through this reader. Two entries that each lack
	/// "power" add two identical "convert error power" lines, since the builder records only key
	/// names.
	/// </summary>
	public static void ParseStructArray_SSvAddon(Dictionary<string, object> dictionary, string stName, ref SSvAddon[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvAddon[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvAddon();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvAddon_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, the six numbered keys stone0 to stone5, and price, all as ints. Each stone key is
	/// looked up separately, so a reply that sends only stone0 to stone2 yields three warning lines
	/// and leaves stone3 to stone5 at their fresh values.
	/// </summary>
	private static void ParseStruct_SSvAddonSwitch_Core(Dictionary<string, object> dictionary, ref SSvAddonSwitch target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "stone0", ref target.stone0, ref stringBuilder);
		ParseInt(dictionary, "stone1", ref target.stone1, ref stringBuilder);
		ParseInt(dictionary, "stone2", ref target.stone2, ref stringBuilder);
		ParseInt(dictionary, "stone3", ref target.stone3, ref stringBuilder);
		ParseInt(dictionary, "stone4", ref target.stone4, ref stringBuilder);
		ParseInt(dictionary, "stone5", ref target.stone5, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
	}

	/// <summary>
	/// Wraps the Core reader for one SSvAddonSwitch; a missing key leaves target as it was and logs
	/// "convert error" plus the key name.
	/// </summary>
	public static void ParseStruct_SSvAddonSwitch(Dictionary<string, object> dictionary, string stName, ref SSvAddonSwitch target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvAddonSwitch();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvAddonSwitch_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Source of equip_addon_switch_type_list in GetBaseDataResponse. The array length always
	/// equals the list length, whatever the individual entries contain or lack.
	/// </summary>
	public static void ParseStructArray_SSvAddonSwitch(Dictionary<string, object> dictionary, string stName, ref SSvAddonSwitch[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvAddonSwitch[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvAddonSwitch();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvAddonSwitch_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two fields only: id as int and detail as text. A numeric detail is stored as its invariant
	/// text, so 7 becomes "7", and a null detail stays null.
	/// </summary>
	private static void ParseStruct_SSvAddonType_Core(Dictionary<string, object> dictionary, ref SSvAddonType target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "detail", ref target.detail, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvAddonType and fills it when stName exists; otherwise target is untouched
	/// apart from the warning line.
	/// </summary>
	public static void ParseStruct_SSvAddonType(Dictionary<string, object> dictionary, string stName, ref SSvAddonType target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvAddonType();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvAddonType_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Feeds equip_addon_type_list. Entries are converted one after another, so an exception on the
	/// third entry leaves entries one and two filled and the remaining slots at their default
	/// value.
	/// </summary>
	public static void ParseStructArray_SSvAddonType(Dictionary<string, object> dictionary, string stName, ref SSvAddonType[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvAddonType[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvAddonType();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvAddonType_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the twelve SSvAdvData fields: dungeon_id, type, step, command, wait_tap, font_size,
	/// texture_reverse and effect as ints, and chara_name, message, texture and sound as text. A
	/// missing key only adds its own warning and never stops the remaining keys.
	/// </summary>
	private static void ParseStruct_SSvAdvData_Core(Dictionary<string, object> dictionary, ref SSvAdvData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "dungeon_id", ref target.dungeon_id, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "step", ref target.step, ref stringBuilder);
		ParseInt(dictionary, "command", ref target.command, ref stringBuilder);
		ParseInt(dictionary, "wait_tap", ref target.wait_tap, ref stringBuilder);
		ParseString(dictionary, "chara_name", ref target.chara_name, ref stringBuilder);
		ParseInt(dictionary, "font_size", ref target.font_size, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "texture", ref target.texture, ref stringBuilder);
		ParseInt(dictionary, "texture_reverse", ref target.texture_reverse, ref stringBuilder);
		ParseString(dictionary, "sound", ref target.sound, ref stringBuilder);
		ParseInt(dictionary, "effect", ref target.effect, ref stringBuilder);
	}

	/// <summary>
	/// Replaces target with a new SSvAdvData only when stName is present, then fills it from the
	/// nested object in the order listed in the Core reader.
	/// </summary>
	public static void ParseStruct_SSvAdvData(Dictionary<string, object> dictionary, string stName, ref SSvAdvData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvAdvData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvAdvData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Turns a list of step objects into an SSvAdvData array in exactly the order the server sent
	/// them. No sorting by step or by dungeon_id happens here.
	/// </summary>
	public static void ParseStructArray_SSvAdvData(Dictionary<string, object> dictionary, string stName, ref SSvAdvData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvAdvData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvAdvData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvAdvData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id and toggle as ints and title and msg as text. A toggle sent as a boolean converts
	/// through Convert, so true becomes 1 and false becomes 0.
	/// </summary>
	private static void ParseStruct_SSvAutoWord_Core(Dictionary<string, object> dictionary, ref SSvAutoWord target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "msg", ref target.msg, ref stringBuilder);
		ParseInt(dictionary, "toggle", ref target.toggle, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvAutoWord and fills it; when stName is missing the old target survives and
	/// one warning is added.
	/// </summary>
	public static void ParseStruct_SSvAutoWord(Dictionary<string, object> dictionary, string stName, ref SSvAutoWord target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvAutoWord();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvAutoWord_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Used for AutowordsListResponse.awords. The whole array is rebuilt from the reply each time,
	/// so entries absent from the reply disappear from the target.
	/// </summary>
	public static void ParseStructArray_SSvAutoWord(Dictionary<string, object> dictionary, string stName, ref SSvAutoWord[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvAutoWord[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvAutoWord();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvAutoWord_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads type and three nested objects, card, item and status, each through its own struct
	/// wrapper with this same builder. Warnings from inside them carry only the inner key, so
	/// "convert error price" could come from card, from card's recipe or from item.
	/// </summary>
	private static void ParseStruct_SSvBaseInfo_Core(Dictionary<string, object> dictionary, ref SSvBaseInfo target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseStruct_SSvCardData(dictionary, "card", ref target.card, ref stringBuilder);
		ParseStruct_SSvItemData(dictionary, "item", ref target.item, ref stringBuilder);
		ParseStruct_SSvStatusData(dictionary, "status", ref target.status, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvBaseInfo first, so card, item and status all start from the values the
	/// fresh record gives them, and only the ones present in the reply are replaced.
	/// </summary>
	public static void ParseStruct_SSvBaseInfo(Dictionary<string, object> dictionary, string stName, ref SSvBaseInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvBaseInfo();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvBaseInfo_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Each entry carries its own nested card, item and status objects; a list of 10 entries runs
	/// 30 nested struct lookups, all inside the caller's current step.
	/// </summary>
	public static void ParseStructArray_SSvBaseInfo(Dictionary<string, object> dictionary, string stName, ref SSvBaseInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvBaseInfo[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvBaseInfo();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvBaseInfo_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads about forty card keys in a fixed order: id as a long, the speeds, rates and powers as
	/// floats, addons and skills as int arrays, the texts as strings, and the nested recipe and
	/// next_data objects. Keys are matched exactly as written, including phisical_attack and
	/// critival_power.
	/// </summary>
	private static void ParseStruct_SSvCardData_Core(Dictionary<string, object> dictionary, ref SSvCardData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "sub_type", ref target.sub_type, ref stringBuilder);
		ParseInt(dictionary, "attr", ref target.attr, ref stringBuilder);
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "get_text", ref target.get_text, ref stringBuilder);
		ParseString(dictionary, "job", ref target.job, ref stringBuilder);
		ParseInt(dictionary, "state", ref target.state, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "cost", ref target.cost, ref stringBuilder);
		ParseInt(dictionary, "equip_limit", ref target.equip_limit, ref stringBuilder);
		ParseInt(dictionary, "train_exp", ref target.train_exp, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		ParseInt(dictionary, "rare_spirit", ref target.rare_spirit, ref stringBuilder);
		// addons is replaced by a new array sized to the reply, so three addon ids give a length-3
		// array; if the key is missing the field keeps the value the fresh SSvCardData started
		// with.
		ParseIntArray(dictionary, "addons", ref target.addons, ref stringBuilder);
		ParseInt(dictionary, "evo", ref target.evo, ref stringBuilder);
		ParseInt(dictionary, "evo_max", ref target.evo_max, ref stringBuilder);
		ParseInt(dictionary, "limitbreak", ref target.limitbreak, ref stringBuilder);
		ParseInt(dictionary, "limitbreak_max", ref target.limitbreak_max, ref stringBuilder);
		ParseIntArray(dictionary, "skills", ref target.skills, ref stringBuilder);
		ParseInt(dictionary, "tec_stdid", ref target.tec_stdid, ref stringBuilder);
		ParseInt(dictionary, "ser_stdid", ref target.ser_stdid, ref stringBuilder);
		ParseString(dictionary, "flavor_text", ref target.flavor_text, ref stringBuilder);
		ParseLong(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "level_max", ref target.level_max, ref stringBuilder);
		ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseInt(dictionary, "exp_max", ref target.exp_max, ref stringBuilder);
		ParseInt(dictionary, "grow_type", ref target.grow_type, ref stringBuilder);
		ParseInt(dictionary, "phisical_attack", ref target.phisical_attack, ref stringBuilder);
		ParseInt(dictionary, "magical_attack", ref target.magical_attack, ref stringBuilder);
		ParseInt(dictionary, "phisical_defence", ref target.phisical_defence, ref stringBuilder);
		ParseInt(dictionary, "magical_defence", ref target.magical_defence, ref stringBuilder);
		// These seven keys go through the float reader, so a value such as 1.25 is kept as a
		// fraction instead of being rounded as the int fields would be.
		ParseFloat(dictionary, "attack_speed", ref target.attack_speed, ref stringBuilder);
		ParseFloat(dictionary, "move_speed", ref target.move_speed, ref stringBuilder);
		ParseFloat(dictionary, "fall_power", ref target.fall_power, ref stringBuilder);
		ParseFloat(dictionary, "critical_rate", ref target.critical_rate, ref stringBuilder);
		ParseFloat(dictionary, "critival_power", ref target.critival_power, ref stringBuilder);
		ParseFloat(dictionary, "shield_rate", ref target.shield_rate, ref stringBuilder);
		ParseFloat(dictionary, "shield_power", ref target.shield_power, ref stringBuilder);
		ParseString(dictionary, "illustrator_name", ref target.illustrator_name, ref stringBuilder);
		ParseString(dictionary, "cv", ref target.cv, ref stringBuilder);
		// recipe must be an object when present; its own missing keys, such as matIds, land in the
		// same builder with no prefix showing they came from the recipe.
		ParseStruct_SSvCardRecipeData(dictionary, "recipe", ref target.recipe, ref stringBuilder);
		ParseInt(dictionary, "is_lock", ref target.is_lock, ref stringBuilder);
		// next_data is read last, so its warnings are the final lines contributed by this card.
		ParseStruct_SSvNextCardParam(dictionary, "next_data", ref target.next_data, ref stringBuilder);
	}

	/// <summary>
	/// Reached from SSvBaseInfo under "card" and from SSvTrainOrderData under "afterCard", as well
	/// as from top-level replies; each call assigns a brand-new SSvCardData before filling.
	/// </summary>
	public static void ParseStruct_SSvCardData(Dictionary<string, object> dictionary, string stName, ref SSvCardData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCardData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCardData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Source of CardListResponse.card. However many cards the list holds, this loop runs inside a
	/// single MoveNext, because that method only yields after the whole array is built.
	/// </summary>
	public static void ParseStructArray_SSvCardData(Dictionary<string, object> dictionary, string stName, ref SSvCardData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCardData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCardData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCardData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads price and two int arrays, matIds and matNums. The arrays are read independently and
	/// nothing here checks that their lengths match, so {1, 2} with {5} is stored as sent.
	/// </summary>
	private static void ParseStruct_SSvCardRecipeData_Core(Dictionary<string, object> dictionary, ref SSvCardRecipeData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		ParseIntArray(dictionary, "matIds", ref target.matIds, ref stringBuilder);
		ParseIntArray(dictionary, "matNums", ref target.matNums, ref stringBuilder);
	}

	/// <summary>
	/// Called for the recipe key of SSvCardData and of SSvEvoOrderData. An absent recipe leaves the
	/// field as the freshly assigned parent set it, plus one "convert error recipe" line.
	/// </summary>
	public static void ParseStruct_SSvCardRecipeData(Dictionary<string, object> dictionary, string stName, ref SSvCardRecipeData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCardRecipeData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCardRecipeData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvCardRecipeData per list entry, each with its own newly allocated material
	/// arrays.
	/// </summary>
	public static void ParseStructArray_SSvCardRecipeData(Dictionary<string, object> dictionary, string stName, ref SSvCardRecipeData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCardRecipeData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCardRecipeData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCardRecipeData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads threadId, time and reloadTime through the 64-bit reader and message as text, so
	/// numbers above 2147483647 are kept intact in all three numeric fields.
	/// </summary>
	private static void ParseStruct_SSvChatNewMessage_Core(Dictionary<string, object> dictionary, ref SSvChatNewMessage target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "threadId", ref target.threadId, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseLong(dictionary, "reloadTime", ref target.reloadTime, ref stringBuilder);
	}

	/// <summary>
	/// ChatNewMessageResponse reads its new_message object through this wrapper; a missing key
	/// leaves new_message as the response had it.
	/// </summary>
	public static void ParseStruct_SSvChatNewMessage(Dictionary<string, object> dictionary, string stName, ref SSvChatNewMessage target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvChatNewMessage();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatNewMessage_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads cardStdId, user_id and isMine as ints, playerName and comment as text, and time as a
	/// long. isMine converts like any int, so a boolean true becomes 1.
	/// </summary>
	private static void ParseStruct_SSvChatRecord_Core(Dictionary<string, object> dictionary, ref SSvChatRecord target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "cardStdId", ref target.cardStdId, ref stringBuilder);
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseString(dictionary, "playerName", ref target.playerName, ref stringBuilder);
		ParseString(dictionary, "comment", ref target.comment, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseInt(dictionary, "isMine", ref target.isMine, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvChatRecord before filling, so missing fields take the fresh record's
	/// values rather than leftovers.
	/// </summary>
	public static void ParseStruct_SSvChatRecord(Dictionary<string, object> dictionary, string stName, ref SSvChatRecord target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvChatRecord();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatRecord_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds ChatResponse.chat_record_list; the record order follows the list exactly and no
	/// sorting by time happens here.
	/// </summary>
	public static void ParseStructArray_SSvChatRecord(Dictionary<string, object> dictionary, string stName, ref SSvChatRecord[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvChatRecord[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvChatRecord();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvChatRecord_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads threadId and time as longs, title and comment as text, and refreshInterval as a float,
	/// so 2.5 stays 2.5 instead of being rounded as an int field would be.
	/// </summary>
	private static void ParseStruct_SSvChatThread_Core(Dictionary<string, object> dictionary, ref SSvChatThread target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "threadId", ref target.threadId, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "comment", ref target.comment, ref stringBuilder);
		ParseFloat(dictionary, "refreshInterval", ref target.refreshInterval, ref stringBuilder);
	}

	/// <summary>
	/// ChatGroupRoomCreateResponse reads its chat_thread object through here.
	/// </summary>
	public static void ParseStruct_SSvChatThread(Dictionary<string, object> dictionary, string stName, ref SSvChatThread target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvChatThread();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvChatThread_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form used for ChatGroupRoomListResponse.chat_thread_list; an empty list gives a
	/// zero-length array.
	/// </summary>
	public static void ParseStructArray_SSvChatThread(Dictionary<string, object> dictionary, string stName, ref SSvChatThread[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvChatThread[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvChatThread();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvChatThread_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads mode as int and seven text keys: type, head_str, body_str, btn1_str, btn2_str, url1
	/// and url2. type is text in this record, unlike most records here, where type goes through the
	/// int reader.
	/// </summary>
	private static void ParseStruct_SSvCommonWindowData_Core(Dictionary<string, object> dictionary, ref SSvCommonWindowData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "mode", ref target.mode, ref stringBuilder);
		ParseString(dictionary, "type", ref target.type, ref stringBuilder);
		ParseString(dictionary, "head_str", ref target.head_str, ref stringBuilder);
		ParseString(dictionary, "body_str", ref target.body_str, ref stringBuilder);
		ParseString(dictionary, "btn1_str", ref target.btn1_str, ref stringBuilder);
		ParseString(dictionary, "btn2_str", ref target.btn2_str, ref stringBuilder);
		ParseString(dictionary, "url1", ref target.url1, ref stringBuilder);
		ParseString(dictionary, "url2", ref target.url2, ref stringBuilder);
	}

	/// <summary>
	/// Replaces target with a new SSvCommonWindowData when stName exists and fills all eight fields
	/// from the nested object.
	/// </summary>
	public static void ParseStruct_SSvCommonWindowData(Dictionary<string, object> dictionary, string stName, ref SSvCommonWindowData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCommonWindowData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCommonWindowData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads common_window_list through this; each window record is independent
	/// of the others.
	/// </summary>
	public static void ParseStructArray_SSvCommonWindowData(Dictionary<string, object> dictionary, string stName, ref SSvCommonWindowData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCommonWindowData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCommonWindowData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCommonWindowData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, type and value; a value sent as 3.7 is rounded to 4 by the int conversion, and a
	/// null becomes 0 without a warning.
	/// </summary>
	private static void ParseStruct_SSvCpImmediate_Core(Dictionary<string, object> dictionary, ref SSvCpImmediate target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
	}

	/// <summary>
	/// Same replace-then-fill behaviour for a single SSvCpImmediate.
	/// </summary>
	public static void ParseStruct_SSvCpImmediate(Dictionary<string, object> dictionary, string stName, ref SSvCpImmediate target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCpImmediate();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCpImmediate_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Feeds cp_immediate_list in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvCpImmediate(Dictionary<string, object> dictionary, string stName, ref SSvCpImmediate[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCpImmediate[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCpImmediate();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCpImmediate_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads event_type as int, message as text and end as a long, so an end value above 2147483647
	/// is accepted.
	/// </summary>
	private static void ParseStruct_SSvCpPrizepackPresent_Core(Dictionary<string, object> dictionary, ref SSvCpPrizepackPresent target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "event_type", ref target.event_type, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvCpPrizepackPresent and fills its three fields from the nested object.
	/// </summary>
	public static void ParseStruct_SSvCpPrizepackPresent(Dictionary<string, object> dictionary, string stName, ref SSvCpPrizepackPresent target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCpPrizepackPresent();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCpPrizepackPresent_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Called from the SSvCpProduct reader for prizepack_present_list, so these entries sit two
	/// levels below IapCpProductListResponse.product_list.
	/// </summary>
	public static void ParseStructArray_SSvCpPrizepackPresent(Dictionary<string, object> dictionary, string stName, ref SSvCpPrizepackPresent[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCpPrizepackPresent[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCpPrizepackPresent();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCpPrizepackPresent_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads product_id and item_name as text, price, add_cp_buy, add_cp_free and group_id as ints,
	/// then the nested prizepack_present_list array. A product_id sent as a number still lands as
	/// its text, e.g. 100 becomes "100".
	/// </summary>
	private static void ParseStruct_SSvCpProduct_Core(Dictionary<string, object> dictionary, ref SSvCpProduct target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "product_id", ref target.product_id, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		ParseInt(dictionary, "add_cp_buy", ref target.add_cp_buy, ref stringBuilder);
		ParseInt(dictionary, "add_cp_free", ref target.add_cp_free, ref stringBuilder);
		ParseInt(dictionary, "group_id", ref target.group_id, ref stringBuilder);
		ParseStructArray_SSvCpPrizepackPresent(dictionary, "prizepack_present_list", ref target.prizepack_present_list, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvCpProduct and fills it, including its own present array, when stName
	/// exists.
	/// </summary>
	public static void ParseStruct_SSvCpProduct(Dictionary<string, object> dictionary, string stName, ref SSvCpProduct target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvCpProduct();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvCpProduct_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Source of IapCpProductListResponse.product_list. Each product's present array is parsed
	/// completely before the next product starts.
	/// </summary>
	public static void ParseStructArray_SSvCpProduct(Dictionary<string, object> dictionary, string stName, ref SSvCpProduct[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvCpProduct[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvCpProduct();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvCpProduct_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the nested actor and equip objects, the reward array and money. Compared with
	/// SSvNewActor, the only extra field is money, read last.
	/// </summary>
	private static void ParseStruct_SSvEditActor_Core(Dictionary<string, object> dictionary, ref SSvEditActor target, ref StringBuilder stringBuilder)
	{
		ParseStruct_SSvActor(dictionary, "actor", ref target.actor, ref stringBuilder);
		ParseStruct_SSvEquipData(dictionary, "equip", ref target.equip, ref stringBuilder);
		ParseStructArray_SSvRewardData(dictionary, "reward", ref target.reward, ref stringBuilder);
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvEditActor, so actor, equip and reward start from the new record's values
	/// before the reply's keys are applied.
	/// </summary>
	public static void ParseStruct_SSvEditActor(Dictionary<string, object> dictionary, string stName, ref SSvEditActor target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEditActor();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEditActor_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvEditActor per entry, each with its own nested actor, equip and reward data.
	/// </summary>
	public static void ParseStructArray_SSvEditActor(Dictionary<string, object> dictionary, string stName, ref SSvEditActor[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEditActor[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEditActor();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEditActor_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, se_id and type as ints, name, file and script as text, and time and se_delay as
	/// floats, so fractional values such as 0.25 are kept.
	/// </summary>
	private static void ParseStruct_SSvEffectParam_Core(Dictionary<string, object> dictionary, ref SSvEffectParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "file", ref target.file, ref stringBuilder);
		ParseFloat(dictionary, "time", ref target.time, ref stringBuilder);
		ParseInt(dictionary, "se_id", ref target.se_id, ref stringBuilder);
		ParseFloat(dictionary, "se_delay", ref target.se_delay, ref stringBuilder);
		ParseString(dictionary, "script", ref target.script, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvEffectParam.
	/// </summary>
	public static void ParseStruct_SSvEffectParam(Dictionary<string, object> dictionary, string stName, ref SSvEffectParam target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEffectParam();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEffectParam_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads effect_list through this array reader.
	/// </summary>
	public static void ParseStructArray_SSvEffectParam(Dictionary<string, object> dictionary, string stName, ref SSvEffectParam[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEffectParam[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEffectParam();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEffectParam_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id as int, name and data as text, and scale as a float; a scale of 1.5 stays 1.5.
	/// </summary>
	private static void ParseStruct_SSvEnemyModel_Core(Dictionary<string, object> dictionary, ref SSvEnemyModel target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "data", ref target.data, ref stringBuilder);
		ParseFloat(dictionary, "scale", ref target.scale, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvEnemyModel and fills it when the key is present.
	/// </summary>
	public static void ParseStruct_SSvEnemyModel(Dictionary<string, object> dictionary, string stName, ref SSvEnemyModel target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEnemyModel();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEnemyModel_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills enemy_model in GetBaseDataResponse; the value under that key must be a list even
	/// though the key name is singular.
	/// </summary>
	public static void ParseStructArray_SSvEnemyModel(Dictionary<string, object> dictionary, string stName, ref SSvEnemyModel[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEnemyModel[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEnemyModel();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEnemyModel_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, gender, cloth_bone and flag as ints and name, model_m, model_w, texture_m,
	/// texture_w and anime as text. The _m and _w variants are separate keys, each warned about on
	/// its own when missing.
	/// </summary>
	private static void ParseStruct_SSvEquipModel_Core(Dictionary<string, object> dictionary, ref SSvEquipModel target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "model_m", ref target.model_m, ref stringBuilder);
		ParseString(dictionary, "model_w", ref target.model_w, ref stringBuilder);
		ParseString(dictionary, "texture_m", ref target.texture_m, ref stringBuilder);
		ParseString(dictionary, "texture_w", ref target.texture_w, ref stringBuilder);
		ParseInt(dictionary, "gender", ref target.gender, ref stringBuilder);
		ParseInt(dictionary, "cloth_bone", ref target.cloth_bone, ref stringBuilder);
		ParseInt(dictionary, "flag", ref target.flag, ref stringBuilder);
		ParseString(dictionary, "anime", ref target.anime, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvEquipModel.
	/// </summary>
	public static void ParseStruct_SSvEquipModel(Dictionary<string, object> dictionary, string stName, ref SSvEquipModel target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEquipModel();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEquipModel_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse stores this array in card_model_list, so equip model records arrive
	/// under that key.
	/// </summary>
	public static void ParseStructArray_SSvEquipModel(Dictionary<string, object> dictionary, string stName, ref SSvEquipModel[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEquipModel[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEquipModel();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEquipModel_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads std_id and name, then four arrays under lv2, lv3, lv4 and lv5, each through the
	/// SSvEquipSeriesParam array reader. A series that omits lv5 gets one warning and keeps lv5 as
	/// the fresh record set it.
	/// </summary>
	private static void ParseStruct_SSvEquipSeries_Core(Dictionary<string, object> dictionary, ref SSvEquipSeries target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseStructArray_SSvEquipSeriesParam(dictionary, "lv2", ref target.lv2, ref stringBuilder);
		ParseStructArray_SSvEquipSeriesParam(dictionary, "lv3", ref target.lv3, ref stringBuilder);
		ParseStructArray_SSvEquipSeriesParam(dictionary, "lv4", ref target.lv4, ref stringBuilder);
		ParseStructArray_SSvEquipSeriesParam(dictionary, "lv5", ref target.lv5, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvEquipSeries and fills its four level arrays when stName exists.
	/// </summary>
	public static void ParseStruct_SSvEquipSeries(Dictionary<string, object> dictionary, string stName, ref SSvEquipSeries target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEquipSeries();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEquipSeries_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills equip_series_list. Each entry runs four nested array parses, so a list of 20 series
	/// converts up to 80 parameter lists within one step.
	/// </summary>
	public static void ParseStructArray_SSvEquipSeries(Dictionary<string, object> dictionary, string stName, ref SSvEquipSeries[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEquipSeries[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEquipSeries();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEquipSeries_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, id and power. Fractions are rounded, not truncated, so 1.5 becomes 2.
	/// </summary>
	private static void ParseStruct_SSvEquipSeriesParam_Core(Dictionary<string, object> dictionary, ref SSvEquipSeriesParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "power", ref target.power, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvEquipSeriesParam.
	/// </summary>
	public static void ParseStruct_SSvEquipSeriesParam(Dictionary<string, object> dictionary, string stName, ref SSvEquipSeriesParam target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEquipSeriesParam();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEquipSeriesParam_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Called for each of the lv2 to lv5 keys of SSvEquipSeries; each call allocates its own array.
	/// </summary>
	public static void ParseStructArray_SSvEquipSeriesParam(Dictionary<string, object> dictionary, string stName, ref SSvEquipSeriesParam[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEquipSeriesParam[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEquipSeriesParam();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEquipSeriesParam_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads sid as int, eq as an array of longs, and it and unset as int arrays. eq and it are
	/// filled from their own lists, with no check that they have the same length.
	/// </summary>
	private static void ParseStruct_SSvEquipSetSheet_Core(Dictionary<string, object> dictionary, ref SSvEquipSetSheet target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "sid", ref target.sid, ref stringBuilder);
		ParseLongArray(dictionary, "eq", ref target.eq, ref stringBuilder);
		ParseIntArray(dictionary, "it", ref target.it, ref stringBuilder);
		ParseIntArray(dictionary, "unset", ref target.unset, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvEquipSetSheet, so all three arrays start from the new record's values
	/// before the reply's lists replace them.
	/// </summary>
	public static void ParseStruct_SSvEquipSetSheet(Dictionary<string, object> dictionary, string stName, ref SSvEquipSetSheet target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEquipSetSheet();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEquipSetSheet_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form; each sheet gets newly allocated arrays, so no two entries share an array.
	/// </summary>
	public static void ParseStructArray_SSvEquipSetSheet(Dictionary<string, object> dictionary, string stName, ref SSvEquipSetSheet[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEquipSetSheet[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEquipSetSheet();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEquipSetSheet_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads event_id and event_std_id as ints and open_date, close_date, start_time, end_time,
	/// dist_time and event_icon as text. The date and time keys stay text; no date parsing happens
	/// here.
	/// </summary>
	private static void ParseStruct_SSvEventData_Core(Dictionary<string, object> dictionary, ref SSvEventData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseInt(dictionary, "event_std_id", ref target.event_std_id, ref stringBuilder);
		ParseString(dictionary, "open_date", ref target.open_date, ref stringBuilder);
		ParseString(dictionary, "close_date", ref target.close_date, ref stringBuilder);
		ParseString(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		ParseString(dictionary, "end_time", ref target.end_time, ref stringBuilder);
		ParseString(dictionary, "dist_time", ref target.dist_time, ref stringBuilder);
		ParseString(dictionary, "event_icon", ref target.event_icon, ref stringBuilder);
	}

	/// <summary>
	/// EventRankingDataResponse reads its event_data object through here.
	/// </summary>
	public static void ParseStruct_SSvEventData(Dictionary<string, object> dictionary, string stName, ref SSvEventData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEventData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEventData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvEventData per list entry, keeping the server's order.
	/// </summary>
	public static void ParseStructArray_SSvEventData(Dictionary<string, object> dictionary, string stName, ref SSvEventData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEventData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEventData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEventData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads physicAtk, magicAtk, physicDef, magicDef, addonSlot and money as ints, plus two nested
	/// objects: recipe through the SSvCardRecipeData reader and nextData through the
	/// SSvNextCardParam reader. The key is nextData here but next_data in SSvCardData, though both
	/// fill the same record type.
	/// </summary>
	private static void ParseStruct_SSvEvoOrderData_Core(Dictionary<string, object> dictionary, ref SSvEvoOrderData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "physicAtk", ref target.physicAtk, ref stringBuilder);
		ParseInt(dictionary, "magicAtk", ref target.magicAtk, ref stringBuilder);
		ParseInt(dictionary, "physicDef", ref target.physicDef, ref stringBuilder);
		ParseInt(dictionary, "magicDef", ref target.magicDef, ref stringBuilder);
		ParseInt(dictionary, "addonSlot", ref target.addonSlot, ref stringBuilder);
		ParseStruct_SSvCardRecipeData(dictionary, "recipe", ref target.recipe, ref stringBuilder);
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
		ParseStruct_SSvNextCardParam(dictionary, "nextData", ref target.nextData, ref stringBuilder);
	}

	/// <summary>
	/// CardEvolveResponse reads evo_data through this wrapper.
	/// </summary>
	public static void ParseStruct_SSvEvoOrderData(Dictionary<string, object> dictionary, string stName, ref SSvEvoOrderData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEvoOrderData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEvoOrderData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Array form, one SSvEvoOrderData per entry with its own nested recipe and nextData.
	/// </summary>
	public static void ParseStructArray_SSvEvoOrderData(Dictionary<string, object> dictionary, string stName, ref SSvEvoOrderData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvEvoOrderData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEvoOrderData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvEvoOrderData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Three ints: value, cost_std_id and cost_value. A null in any of them becomes 0 without a
	/// warning.
	/// </summary>
	private static void ParseStruct_SSvExtendLimit_Core(Dictionary<string, object> dictionary, ref SSvExtendLimit target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
		ParseInt(dictionary, "cost_std_id", ref target.cost_std_id, ref stringBuilder);
		ParseInt(dictionary, "cost_value", ref target.cost_value, ref stringBuilder);
	}

	/// <summary>
	/// ExtendLimitResponse reads its dat object through this.
	/// </summary>
	public static void ParseStruct_SSvExtendLimit(Dictionary<string, object> dictionary, string stName, ref SSvExtendLimit target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvExtendLimit();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvExtendLimit_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvExtendLimit per list entry.
	/// </summary>
	public static void ParseStructArray_SSvExtendLimit(Dictionary<string, object> dictionary, string stName, ref SSvExtendLimit[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvExtendLimit[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvExtendLimit();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvExtendLimit_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id and gender as ints and name and model as text.
	/// </summary>
	private static void ParseStruct_SSvFaceModel_Core(Dictionary<string, object> dictionary, ref SSvFaceModel target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "model", ref target.model, ref stringBuilder);
		ParseInt(dictionary, "gender", ref target.gender, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvFaceModel.
	/// </summary>
	public static void ParseStruct_SSvFaceModel(Dictionary<string, object> dictionary, string stName, ref SSvFaceModel target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvFaceModel();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvFaceModel_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills face_model_list in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvFaceModel(Dictionary<string, object> dictionary, string stName, ref SSvFaceModel[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvFaceModel[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvFaceModel();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvFaceModel_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, actor_score, level, stat and icon_stdid as ints, name and message as text, and
	/// time as a long. id goes through the int reader here while SSvActor.id uses the long reader,
	/// so an id above 2147483647 throws here.
	/// </summary>
	private static void ParseStruct_SSvFriendData_Core(Dictionary<string, object> dictionary, ref SSvFriendData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "actor_score", ref target.actor_score, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseInt(dictionary, "stat", ref target.stat, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseInt(dictionary, "icon_stdid", ref target.icon_stdid, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvFriendData and fills it from the nested object.
	/// </summary>
	public static void ParseStruct_SSvFriendData(Dictionary<string, object> dictionary, string stName, ref SSvFriendData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvFriendData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvFriendData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Shared by FriendListResponse.datas, ChatGetMemberListResponse.member_list and the players
	/// key of SSvPlayerGhost, so all three lists have the same entry layout.
	/// </summary>
	public static void ParseStructArray_SSvFriendData(Dictionary<string, object> dictionary, string stName, ref SSvFriendData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvFriendData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvFriendData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvFriendData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads gacha_id, priority, cost_stdid, cost_value, num, is_noah and display_lineup as ints,
	/// the disp_cost_stdid and disp_cost_value int arrays, the banner images, title, cost_name and
	/// info as text, and the nested promotes array. The two display arrays are built independently,
	/// so differing lengths are not detected.
	/// </summary>
	private static void ParseStruct_SSvGachaBanner_Core(Dictionary<string, object> dictionary, ref SSvGachaBanner target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "gacha_id", ref target.gacha_id, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "cost_stdid", ref target.cost_stdid, ref stringBuilder);
		ParseInt(dictionary, "cost_value", ref target.cost_value, ref stringBuilder);
		ParseIntArray(dictionary, "disp_cost_stdid", ref target.disp_cost_stdid, ref stringBuilder);
		ParseIntArray(dictionary, "disp_cost_value", ref target.disp_cost_value, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		ParseInt(dictionary, "is_noah", ref target.is_noah, ref stringBuilder);
		ParseString(dictionary, "banner_image1", ref target.banner_image1, ref stringBuilder);
		ParseString(dictionary, "banner_image2", ref target.banner_image2, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "cost_name", ref target.cost_name, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseStructArray_SSvGachaPromote(dictionary, "promotes", ref target.promotes, ref stringBuilder);
		ParseInt(dictionary, "display_lineup", ref target.display_lineup, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvGachaBanner and fills it, including its promotes array, when stName
	/// exists.
	/// </summary>
	public static void ParseStruct_SSvGachaBanner(Dictionary<string, object> dictionary, string stName, ref SSvGachaBanner target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGachaBanner();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGachaBanner_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Each banner's promotes array is parsed in full before the next banner starts, all within the
	/// caller's current step.
	/// </summary>
	public static void ParseStructArray_SSvGachaBanner(Dictionary<string, object> dictionary, string stName, ref SSvGachaBanner[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGachaBanner[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGachaBanner();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGachaBanner_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, weapon_sid, helmet_sid, armor_sid and view_time as ints and bundle_name as text.
	/// </summary>
	private static void ParseStruct_SSvGachaPromote_Core(Dictionary<string, object> dictionary, ref SSvGachaPromote target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "bundle_name", ref target.bundle_name, ref stringBuilder);
		ParseInt(dictionary, "weapon_sid", ref target.weapon_sid, ref stringBuilder);
		ParseInt(dictionary, "helmet_sid", ref target.helmet_sid, ref stringBuilder);
		ParseInt(dictionary, "armor_sid", ref target.armor_sid, ref stringBuilder);
		ParseInt(dictionary, "view_time", ref target.view_time, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvGachaPromote.
	/// </summary>
	public static void ParseStruct_SSvGachaPromote(Dictionary<string, object> dictionary, string stName, ref SSvGachaPromote target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGachaPromote();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGachaPromote_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the promotes key of SSvGachaBanner.
	/// </summary>
	public static void ParseStructArray_SSvGachaPromote(Dictionary<string, object> dictionary, string stName, ref SSvGachaPromote[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGachaPromote[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGachaPromote();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGachaPromote_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads effect as int, message as text and the reward_list array through the SSvRewardData
	/// array reader; the array is read last, so its warnings follow those for effect and message.
	/// </summary>
	private static void ParseStruct_SSvGachaResult_Core(Dictionary<string, object> dictionary, ref SSvGachaResult target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "effect", ref target.effect, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseStructArray_SSvRewardData(dictionary, "reward_list", ref target.reward_list, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvGachaResult and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvGachaResult(Dictionary<string, object> dictionary, string stName, ref SSvGachaResult target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGachaResult();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGachaResult_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvGachaResult per entry, each with its own reward array.
	/// </summary>
	public static void ParseStructArray_SSvGachaResult(Dictionary<string, object> dictionary, string stName, ref SSvGachaResult[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGachaResult[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGachaResult();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGachaResult_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads std_id, num, type, unlock_lv, build_lv, close_lv and priority as ints, name and info
	/// as text, and a nested recipe object through the SSvGameDataRecipeData reader. The three
	/// level values are stored as sent, with no ordering check between them.
	/// </summary>
	private static void ParseStruct_SSvGameDataFactoryItem_Core(Dictionary<string, object> dictionary, ref SSvGameDataFactoryItem target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseInt(dictionary, "unlock_lv", ref target.unlock_lv, ref stringBuilder);
		ParseInt(dictionary, "build_lv", ref target.build_lv, ref stringBuilder);
		ParseInt(dictionary, "close_lv", ref target.close_lv, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseStruct_SSvGameDataRecipeData(dictionary, "recipe", ref target.recipe, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvGameDataFactoryItem.
	/// </summary>
	public static void ParseStruct_SSvGameDataFactoryItem(Dictionary<string, object> dictionary, string stName, ref SSvGameDataFactoryItem target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGameDataFactoryItem();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGameDataFactoryItem_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// CraftItemListResponse reads itemdat through this array reader.
	/// </summary>
	public static void ParseStructArray_SSvGameDataFactoryItem(Dictionary<string, object> dictionary, string stName, ref SSvGameDataFactoryItem[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGameDataFactoryItem[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGameDataFactoryItem();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGameDataFactoryItem_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads file and action_value as text, action as int, and time, from and to as longs.
	/// action_value stays text even when numeric, so 42 arrives as "42".
	/// </summary>
	private static void ParseStruct_SSvGameDataHomeBanner_Core(Dictionary<string, object> dictionary, ref SSvGameDataHomeBanner target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "file", ref target.file, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseLong(dictionary, "from", ref target.from, ref stringBuilder);
		ParseLong(dictionary, "to", ref target.to, ref stringBuilder);
		ParseInt(dictionary, "action", ref target.action, ref stringBuilder);
		ParseString(dictionary, "action_value", ref target.action_value, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvGameDataHomeBanner and fills it from the nested object.
	/// </summary>
	public static void ParseStruct_SSvGameDataHomeBanner(Dictionary<string, object> dictionary, string stName, ref SSvGameDataHomeBanner target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGameDataHomeBanner();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGameDataHomeBanner_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Filled for the banner key of SSvPlayerState.
	/// </summary>
	public static void ParseStructArray_SSvGameDataHomeBanner(Dictionary<string, object> dictionary, string stName, ref SSvGameDataHomeBanner[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGameDataHomeBanner[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGameDataHomeBanner();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGameDataHomeBanner_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// A key and value pair: key as int and value as float, so a value of 0.05 survives as a
	/// fraction while a key of 2.5 is rounded to 2.
	/// </summary>
	private static void ParseStruct_SSvGameParam_Core(Dictionary<string, object> dictionary, ref SSvGameParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "key", ref target.key, ref stringBuilder);
		ParseFloat(dictionary, "value", ref target.value, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvGameParam.
	/// </summary>
	public static void ParseStruct_SSvGameParam(Dictionary<string, object> dictionary, string stName, ref SSvGameParam target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGameParam();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGameParam_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// game_param_list in GetBaseDataResponse comes through here. Entries with a repeated key value
	/// are kept as separate array entries, since nothing here merges them.
	/// </summary>
	public static void ParseStructArray_SSvGameParam(Dictionary<string, object> dictionary, string stName, ref SSvGameParam[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvGameParam[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGameParam();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvGameParam_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, gender and cloth_bone as ints and name and model as text; compared with
	/// SSvFaceModel it adds only cloth_bone.
	/// </summary>
	private static void ParseStruct_SSvHairModel_Core(Dictionary<string, object> dictionary, ref SSvHairModel target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "model", ref target.model, ref stringBuilder);
		ParseInt(dictionary, "gender", ref target.gender, ref stringBuilder);
		ParseInt(dictionary, "cloth_bone", ref target.cloth_bone, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvHairModel.
	/// </summary>
	public static void ParseStruct_SSvHairModel(Dictionary<string, object> dictionary, string stName, ref SSvHairModel target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvHairModel();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvHairModel_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills hair_model_list in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvHairModel(Dictionary<string, object> dictionary, string stName, ref SSvHairModel[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvHairModel[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvHairModel();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvHairModel_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads eight ints, nb_present, nb_message, is_gacha, is_frined, is_mission, last_bbs_time,
	/// is_urgent and reload_time, matched by exactly these key strings. Being ints, last_bbs_time
	/// and reload_time throw OverflowException for values above 2147483647, which the long readers
	/// used for times elsewhere accept.
	/// </summary>
	private static void ParseStruct_SSvHomeBadge_Core(Dictionary<string, object> dictionary, ref SSvHomeBadge target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "nb_present", ref target.nb_present, ref stringBuilder);
		ParseInt(dictionary, "nb_message", ref target.nb_message, ref stringBuilder);
		ParseInt(dictionary, "is_gacha", ref target.is_gacha, ref stringBuilder);
		ParseInt(dictionary, "is_frined", ref target.is_frined, ref stringBuilder);
		ParseInt(dictionary, "is_mission", ref target.is_mission, ref stringBuilder);
		ParseInt(dictionary, "last_bbs_time", ref target.last_bbs_time, ref stringBuilder);
		ParseInt(dictionary, "is_urgent", ref target.is_urgent, ref stringBuilder);
		ParseInt(dictionary, "reload_time", ref target.reload_time, ref stringBuilder);
	}

	/// <summary>
	/// HomeResponse reads home_badge_data through this wrapper, in the step after state.
	/// </summary>
	public static void ParseStruct_SSvHomeBadge(Dictionary<string, object> dictionary, string stName, ref SSvHomeBadge target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvHomeBadge();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvHomeBadge_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvHomeBadge per list entry.
	/// </summary>
	public static void ParseStructArray_SSvHomeBadge(Dictionary<string, object> dictionary, string stName, ref SSvHomeBadge[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvHomeBadge[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvHomeBadge();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvHomeBadge_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, type, is_black and time as ints, title and file as text, and start_time and
	/// end_time as longs; time uses the narrower int reader while the two bounds use long.
	/// </summary>
	private static void ParseStruct_SSvHomeBalloon_Core(Dictionary<string, object> dictionary, ref SSvHomeBalloon target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "is_black", ref target.is_black, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "file", ref target.file, ref stringBuilder);
		ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvHomeBalloon and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvHomeBalloon(Dictionary<string, object> dictionary, string stName, ref SSvHomeBalloon target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvHomeBalloon();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvHomeBalloon_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Filled for the balloon key of SSvPlayerState.
	/// </summary>
	public static void ParseStructArray_SSvHomeBalloon(Dictionary<string, object> dictionary, string stName, ref SSvHomeBalloon[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvHomeBalloon[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvHomeBalloon();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvHomeBalloon_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads std_id, nb_equip, rarity, price, type and num as ints and name and flavor_text as
	/// text.
	/// </summary>
	private static void ParseStruct_SSvItemData_Core(Dictionary<string, object> dictionary, ref SSvItemData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "nb_equip", ref target.nb_equip, ref stringBuilder);
		ParseString(dictionary, "flavor_text", ref target.flavor_text, ref stringBuilder);
		ParseInt(dictionary, "rarity", ref target.rarity, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Called for the item key of SSvBaseInfo. If item is absent, the fresh SSvBaseInfo keeps its
	/// initial item value and one "convert error item" line is added.
	/// </summary>
	public static void ParseStruct_SSvItemData(Dictionary<string, object> dictionary, string stName, ref SSvItemData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvItemData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvItemData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvItemData per list entry.
	/// </summary>
	public static void ParseStructArray_SSvItemData(Dictionary<string, object> dictionary, string stName, ref SSvItemData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvItemData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvItemData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvItemData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads mid and name, both as text, so a numeric mid keeps its digits, e.g. 12 becomes "12".
	/// </summary>
	private static void ParseStruct_SSvLineFriendData_Core(Dictionary<string, object> dictionary, ref SSvLineFriendData target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "mid", ref target.mid, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvLineFriendData.
	/// </summary>
	public static void ParseStruct_SSvLineFriendData(Dictionary<string, object> dictionary, string stName, ref SSvLineFriendData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLineFriendData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLineFriendData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvLineFriendData per list entry.
	/// </summary>
	public static void ParseStructArray_SSvLineFriendData(Dictionary<string, object> dictionary, string stName, ref SSvLineFriendData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLineFriendData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLineFriendData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLineFriendData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads invitation_num, item_id and every as ints and message and item_name as text.
	/// </summary>
	private static void ParseStruct_SSvLineReward_Core(Dictionary<string, object> dictionary, ref SSvLineReward target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "invitation_num", ref target.invitation_num, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseInt(dictionary, "item_id", ref target.item_id, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseInt(dictionary, "every", ref target.every, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvLineReward and fills it from the nested object.
	/// </summary>
	public static void ParseStruct_SSvLineReward(Dictionary<string, object> dictionary, string stName, ref SSvLineReward target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLineReward();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLineReward_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvLineReward per list entry.
	/// </summary>
	public static void ParseStructArray_SSvLineReward(Dictionary<string, object> dictionary, string stName, ref SSvLineReward[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLineReward[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLineReward();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLineReward_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id as int and title, message and image_file as text; null texts stay null.
	/// </summary>
	private static void ParseStruct_SSvLoadingTip_Core(Dictionary<string, object> dictionary, ref SSvLoadingTip target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "image_file", ref target.image_file, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvLoadingTip when stName exists; otherwise target is left as it was and a
	/// warning is added.
	/// </summary>
	public static void ParseStruct_SSvLoadingTip(Dictionary<string, object> dictionary, string stName, ref SSvLoadingTip target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLoadingTip();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLoadingTip_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads user_id as int, server_time as a long and server_rev as text, so a revision sent as
	/// 120 is kept as "120".
	/// </summary>
	private static void ParseStruct_SSvLogin_Core(Dictionary<string, object> dictionary, ref SSvLogin target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
		ParseString(dictionary, "server_rev", ref target.server_rev, ref stringBuilder);
	}

	/// <summary>
	/// LoginResponse reads its login object through this.
	/// </summary>
	public static void ParseStruct_SSvLogin(Dictionary<string, object> dictionary, string stName, ref SSvLogin target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLogin();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLogin_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvLogin per list entry.
	/// </summary>
	public static void ParseStructArray_SSvLogin(Dictionary<string, object> dictionary, string stName, ref SSvLogin[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLogin[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLogin();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLogin_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads month, login_num, reward_stdid and reward_num as ints, message as text, and the nested
	/// item_list array. The array is parsed between message and reward_stdid, so its warnings
	/// appear between theirs.
	/// </summary>
	private static void ParseStruct_SSvLoginBonus_Core(Dictionary<string, object> dictionary, ref SSvLoginBonus target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "month", ref target.month, ref stringBuilder);
		ParseInt(dictionary, "login_num", ref target.login_num, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseStructArray_SSvLoginBonusItem(dictionary, "item_list", ref target.item_list, ref stringBuilder);
		ParseInt(dictionary, "reward_stdid", ref target.reward_stdid, ref stringBuilder);
		ParseInt(dictionary, "reward_num", ref target.reward_num, ref stringBuilder);
	}

	/// <summary>
	/// Shared by LoginBonusResponse and LoginBonusViewResponse, both under the key
	/// login_bonus_data.
	/// </summary>
	public static void ParseStruct_SSvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonus target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLoginBonus();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLoginBonus_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvLoginBonus per entry, each with its own item_list array.
	/// </summary>
	public static void ParseStructArray_SSvLoginBonus(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonus[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLoginBonus[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLoginBonus();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLoginBonus_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads stdid, is_mark and num as ints; an is_mark sent as true becomes 1.
	/// </summary>
	private static void ParseStruct_SSvLoginBonusItem_Core(Dictionary<string, object> dictionary, ref SSvLoginBonusItem target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "stdid", ref target.stdid, ref stringBuilder);
		ParseInt(dictionary, "is_mark", ref target.is_mark, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvLoginBonusItem.
	/// </summary>
	public static void ParseStruct_SSvLoginBonusItem(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonusItem target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLoginBonusItem();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLoginBonusItem_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the item_list key of SSvLoginBonus.
	/// </summary>
	public static void ParseStructArray_SSvLoginBonusItem(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonusItem[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLoginBonusItem[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLoginBonusItem();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLoginBonusItem_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads count, reward_stdid and reward_num as ints and title, message and banner as text.
	/// </summary>
	private static void ParseStruct_SSvLoginBonusSp_Core(Dictionary<string, object> dictionary, ref SSvLoginBonusSp target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "count", ref target.count, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "banner", ref target.banner, ref stringBuilder);
		ParseInt(dictionary, "reward_stdid", ref target.reward_stdid, ref stringBuilder);
		ParseInt(dictionary, "reward_num", ref target.reward_num, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvLoginBonusSp and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvLoginBonusSp(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonusSp target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvLoginBonusSp();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvLoginBonusSp_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// LoginBonusSPResponse reads login_bonus_sp_list through this.
	/// </summary>
	public static void ParseStructArray_SSvLoginBonusSp(Dictionary<string, object> dictionary, string stName, ref SSvLoginBonusSp[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvLoginBonusSp[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvLoginBonusSp();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvLoginBonusSp_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads local_id, target, type and lv1 to lv3 as ints, a nested pos object through the SSvVec3
	/// reader, radius as a float, and the keys __ga as a long and __em, __ef and __emra as ints.
	/// The double-underscore keys are looked up literally.
	/// </summary>
	private static void ParseStruct_SSvMatchingObj_Core(Dictionary<string, object> dictionary, ref SSvMatchingObj target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "local_id", ref target.local_id, ref stringBuilder);
		ParseInt(dictionary, "target", ref target.target, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseStruct_SSvVec3(dictionary, "pos", ref target.pos, ref stringBuilder);
		ParseInt(dictionary, "lv1", ref target.lv1, ref stringBuilder);
		ParseInt(dictionary, "lv2", ref target.lv2, ref stringBuilder);
		ParseInt(dictionary, "lv3", ref target.lv3, ref stringBuilder);
		ParseFloat(dictionary, "radius", ref target.radius, ref stringBuilder);
		ParseLong(dictionary, "__ga", ref target.__ga, ref stringBuilder);
		ParseInt(dictionary, "__em", ref target.__em, ref stringBuilder);
		ParseInt(dictionary, "__ef", ref target.__ef, ref stringBuilder);
		ParseInt(dictionary, "__emra", ref target.__emra, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvMatchingObj, including a new pos when that key exists.
	/// </summary>
	public static void ParseStruct_SSvMatchingObj(Dictionary<string, object> dictionary, string stName, ref SSvMatchingObj target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvMatchingObj();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvMatchingObj_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the obj key of SSvMatchingOrder, the innermost list of a matching room.
	/// </summary>
	public static void ParseStructArray_SSvMatchingObj(Dictionary<string, object> dictionary, string stName, ref SSvMatchingObj[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvMatchingObj[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvMatchingObj();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvMatchingObj_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads index as int and the obj array. index is a plain value from the reply and is not
	/// compared with the order's position in its list.
	/// </summary>
	private static void ParseStruct_SSvMatchingOrder_Core(Dictionary<string, object> dictionary, ref SSvMatchingOrder target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "index", ref target.index, ref stringBuilder);
		ParseStructArray_SSvMatchingObj(dictionary, "obj", ref target.obj, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvMatchingOrder.
	/// </summary>
	public static void ParseStruct_SSvMatchingOrder(Dictionary<string, object> dictionary, string stName, ref SSvMatchingOrder target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvMatchingOrder();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvMatchingOrder_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the order key of SSvMatchingStage.
	/// </summary>
	public static void ParseStructArray_SSvMatchingOrder(Dictionary<string, object> dictionary, string stName, ref SSvMatchingOrder[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvMatchingOrder[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvMatchingOrder();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvMatchingOrder_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads room_id as a long, time as int, hp, atk and def as floats, and the stage array. The
	/// stages nest orders and objects, so one room parse walks four levels, room, stage, order and
	/// object, plus each object's pos.
	/// </summary>
	private static void ParseStruct_SSvMatchingRoom_Core(Dictionary<string, object> dictionary, ref SSvMatchingRoom target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "room_id", ref target.room_id, ref stringBuilder);
		ParseInt(dictionary, "time", ref target.time, ref stringBuilder);
		ParseFloat(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseFloat(dictionary, "atk", ref target.atk, ref stringBuilder);
		ParseFloat(dictionary, "def", ref target.def, ref stringBuilder);
		ParseStructArray_SSvMatchingStage(dictionary, "stage", ref target.stage, ref stringBuilder);
	}

	/// <summary>
	/// MatchingCreateRoomResponse reads its room object through here; the whole tree is converted
	/// before that method's single yield.
	/// </summary>
	public static void ParseStruct_SSvMatchingRoom(Dictionary<string, object> dictionary, string stName, ref SSvMatchingRoom target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvMatchingRoom();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvMatchingRoom_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvMatchingRoom per entry, each with its complete stage tree.
	/// </summary>
	public static void ParseStructArray_SSvMatchingRoom(Dictionary<string, object> dictionary, string stName, ref SSvMatchingRoom[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvMatchingRoom[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvMatchingRoom();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvMatchingRoom_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads stage_id and angle as ints, model, minimap and env_sound as text, light_probes as a
	/// float, a nested start object through the SSvVec3 reader, and the order array.
	/// </summary>
	private static void ParseStruct_SSvMatchingStage_Core(Dictionary<string, object> dictionary, ref SSvMatchingStage target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "stage_id", ref target.stage_id, ref stringBuilder);
		ParseString(dictionary, "model", ref target.model, ref stringBuilder);
		ParseString(dictionary, "minimap", ref target.minimap, ref stringBuilder);
		ParseStruct_SSvVec3(dictionary, "start", ref target.start, ref stringBuilder);
		ParseInt(dictionary, "angle", ref target.angle, ref stringBuilder);
		ParseFloat(dictionary, "light_probes", ref target.light_probes, ref stringBuilder);
		ParseString(dictionary, "env_sound", ref target.env_sound, ref stringBuilder);
		ParseStructArray_SSvMatchingOrder(dictionary, "order", ref target.order, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvMatchingStage.
	/// </summary>
	public static void ParseStruct_SSvMatchingStage(Dictionary<string, object> dictionary, string stName, ref SSvMatchingStage target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvMatchingStage();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvMatchingStage_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the stage key of SSvMatchingRoom; a room with 3 stages of 4 orders each
	/// builds 12 order entries.
	/// </summary>
	public static void ParseStructArray_SSvMatchingStage(Dictionary<string, object> dictionary, string stName, ref SSvMatchingStage[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvMatchingStage[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvMatchingStage();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvMatchingStage_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, id and enable_flag; a flag sent as false converts to 0.
	/// </summary>
	private static void ParseStruct_SSvMenuInfo_Core(Dictionary<string, object> dictionary, ref SSvMenuInfo target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "enable_flag", ref target.enable_flag, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvMenuInfo.
	/// </summary>
	public static void ParseStruct_SSvMenuInfo(Dictionary<string, object> dictionary, string stName, ref SSvMenuInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvMenuInfo();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvMenuInfo_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads menu_list through this.
	/// </summary>
	public static void ParseStructArray_SSvMenuInfo(Dictionary<string, object> dictionary, string stName, ref SSvMenuInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvMenuInfo[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvMenuInfo();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvMenuInfo_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads type and voice_time as ints, file_chara as text, and the messages array of
	/// SSvNaviCharaMessage entries.
	/// </summary>
	private static void ParseStruct_SSvNaviChara_Core(Dictionary<string, object> dictionary, ref SSvNaviChara target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseString(dictionary, "file_chara", ref target.file_chara, ref stringBuilder);
		ParseInt(dictionary, "voice_time", ref target.voice_time, ref stringBuilder);
		ParseStructArray_SSvNaviCharaMessage(dictionary, "messages", ref target.messages, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvNaviChara and fills it, including its messages array.
	/// </summary>
	public static void ParseStruct_SSvNaviChara(Dictionary<string, object> dictionary, string stName, ref SSvNaviChara target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvNaviChara();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvNaviChara_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills navi_chara_list in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvNaviChara(Dictionary<string, object> dictionary, string stName, ref SSvNaviChara[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvNaviChara[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvNaviChara();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvNaviChara_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two text fields, message and file_voice; a null file_voice stays null rather than becoming
	/// an empty string.
	/// </summary>
	private static void ParseStruct_SSvNaviCharaMessage_Core(Dictionary<string, object> dictionary, ref SSvNaviCharaMessage target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "file_voice", ref target.file_voice, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvNaviCharaMessage.
	/// </summary>
	public static void ParseStruct_SSvNaviCharaMessage(Dictionary<string, object> dictionary, string stName, ref SSvNaviCharaMessage target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvNaviCharaMessage();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvNaviCharaMessage_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the messages key of SSvNaviChara, so each character carries its own message
	/// array.
	/// </summary>
	public static void ParseStructArray_SSvNaviCharaMessage(Dictionary<string, object> dictionary, string stName, ref SSvNaviCharaMessage[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvNaviCharaMessage[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvNaviCharaMessage();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvNaviCharaMessage_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the nested actor and equip objects and the reward array; its layout is SSvEditActor's
	/// without money.
	/// </summary>
	private static void ParseStruct_SSvNewActor_Core(Dictionary<string, object> dictionary, ref SSvNewActor target, ref StringBuilder stringBuilder)
	{
		ParseStruct_SSvActor(dictionary, "actor", ref target.actor, ref stringBuilder);
		ParseStruct_SSvEquipData(dictionary, "equip", ref target.equip, ref stringBuilder);
		ParseStructArray_SSvRewardData(dictionary, "reward", ref target.reward, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvNewActor, so actor, equip and reward start from the new record's values.
	/// </summary>
	public static void ParseStruct_SSvNewActor(Dictionary<string, object> dictionary, string stName, ref SSvNewActor target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvNewActor();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvNewActor_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvNewActor per list entry.
	/// </summary>
	public static void ParseStructArray_SSvNewActor(Dictionary<string, object> dictionary, string stName, ref SSvNewActor[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvNewActor[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvNewActor();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvNewActor_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Four ints: nextAtk, nextMatk, nextDef and nextMdef; fractions round to the nearest integer.
	/// </summary>
	private static void ParseStruct_SSvNextCardParam_Core(Dictionary<string, object> dictionary, ref SSvNextCardParam target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "nextAtk", ref target.nextAtk, ref stringBuilder);
		ParseInt(dictionary, "nextMatk", ref target.nextMatk, ref stringBuilder);
		ParseInt(dictionary, "nextDef", ref target.nextDef, ref stringBuilder);
		ParseInt(dictionary, "nextMdef", ref target.nextMdef, ref stringBuilder);
	}

	/// <summary>
	/// Filled for next_data in SSvCardData and nextData in SSvEvoOrderData; both go through this
	/// same wrapper with different keys.
	/// </summary>
	public static void ParseStruct_SSvNextCardParam(Dictionary<string, object> dictionary, string stName, ref SSvNextCardParam target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvNextCardParam();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvNextCardParam_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvNextCardParam per list entry.
	/// </summary>
	public static void ParseStructArray_SSvNextCardParam(Dictionary<string, object> dictionary, string stName, ref SSvNextCardParam[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvNextCardParam[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvNextCardParam();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvNextCardParam_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// A type and value pair, both read as ints; a null in either becomes 0 silently.
	/// </summary>
	private static void ParseStruct_SSvOption_Core(Dictionary<string, object> dictionary, ref SSvOption target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "value", ref target.value, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvOption.
	/// </summary>
	public static void ParseStruct_SSvOption(Dictionary<string, object> dictionary, string stName, ref SSvOption target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvOption();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvOption_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvOption per list entry.
	/// </summary>
	public static void ParseStructArray_SSvOption(Dictionary<string, object> dictionary, string stName, ref SSvOption[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvOption[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvOption();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvOption_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads searchId and mail as text, the tutorialSteps array, serverTime, tutorial_step,
	/// key_mission_step and clear_single_dungeon as ints, and two nested factory objects under
	/// factory_chemist and factory_magic. serverTime uses the int reader, unlike the long
	/// server_time of SSvLogin.
	/// </summary>
	private static void ParseStruct_SSvPlayerBasicData_Core(Dictionary<string, object> dictionary, ref SSvPlayerBasicData target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "searchId", ref target.searchId, ref stringBuilder);
		ParseStructArray_SSvTutorialStep(dictionary, "tutorialSteps", ref target.tutorialSteps, ref stringBuilder);
		ParseString(dictionary, "mail", ref target.mail, ref stringBuilder);
		ParseInt(dictionary, "serverTime", ref target.serverTime, ref stringBuilder);
		ParseStruct_SSvPlayerDataFactory(dictionary, "factory_chemist", ref target.factory_chemist, ref stringBuilder);
		ParseStruct_SSvPlayerDataFactory(dictionary, "factory_magic", ref target.factory_magic, ref stringBuilder);
		ParseInt(dictionary, "tutorial_step", ref target.tutorial_step, ref stringBuilder);
		ParseInt(dictionary, "key_mission_step", ref target.key_mission_step, ref stringBuilder);
		ParseInt(dictionary, "clear_single_dungeon", ref target.clear_single_dungeon, ref stringBuilder);
	}

	/// <summary>
	/// UserBasicDataResponse reads player_basic through here.
	/// </summary>
	public static void ParseStruct_SSvPlayerBasicData(Dictionary<string, object> dictionary, string stName, ref SSvPlayerBasicData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerBasicData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerBasicData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPlayerBasicData per entry, each with its own factories and step array.
	/// </summary>
	public static void ParseStructArray_SSvPlayerBasicData(Dictionary<string, object> dictionary, string stName, ref SSvPlayerBasicData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerBasicData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerBasicData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerBasicData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Holds one field, the int array ids; an empty list gives a zero-length array rather than
	/// leaving the value new SSvPlayerClearMission() set.
	/// </summary>
	private static void ParseStruct_SSvPlayerClearMission_Core(Dictionary<string, object> dictionary, ref SSvPlayerClearMission target, ref StringBuilder stringBuilder)
	{
		ParseIntArray(dictionary, "ids", ref target.ids, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvPlayerClearMission.
	/// </summary>
	public static void ParseStruct_SSvPlayerClearMission(Dictionary<string, object> dictionary, string stName, ref SSvPlayerClearMission target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerClearMission();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerClearMission_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPlayerClearMission per list entry.
	/// </summary>
	public static void ParseStructArray_SSvPlayerClearMission(Dictionary<string, object> dictionary, string stName, ref SSvPlayerClearMission[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerClearMission[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerClearMission();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerClearMission_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the mission array through the SSvPlayerDataMission reader and the reward array through
	/// the SSvRewardData reader.
	/// </summary>
	private static void ParseStruct_SSvPlayerDataAcceptMissionResponse_Core(Dictionary<string, object> dictionary, ref SSvPlayerDataAcceptMissionResponse target, ref StringBuilder stringBuilder)
	{
		ParseStructArray_SSvPlayerDataMission(dictionary, "mission", ref target.mission, ref stringBuilder);
		ParseStructArray_SSvRewardData(dictionary, "reward", ref target.reward, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvPlayerDataAcceptMissionResponse and fills both arrays when stName exists.
	/// </summary>
	public static void ParseStruct_SSvPlayerDataAcceptMissionResponse(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataAcceptMissionResponse target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerDataAcceptMissionResponse();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerDataAcceptMissionResponse_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one entry per list item, each with its own mission and reward arrays.
	/// </summary>
	public static void ParseStructArray_SSvPlayerDataAcceptMissionResponse(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataAcceptMissionResponse[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerDataAcceptMissionResponse[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerDataAcceptMissionResponse();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerDataAcceptMissionResponse_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads one factory object and one reward object. reward is a single object here, not a list,
	/// so a list in its place fails the dictionary cast.
	/// </summary>
	private static void ParseStruct_SSvPlayerDataCompleteFactory_Core(Dictionary<string, object> dictionary, ref SSvPlayerDataCompleteFactory target, ref StringBuilder stringBuilder)
	{
		ParseStruct_SSvPlayerDataFactory(dictionary, "factory", ref target.factory, ref stringBuilder);
		ParseStruct_SSvRewardData(dictionary, "reward", ref target.reward, ref stringBuilder);
	}

	/// <summary>
	/// CraftItemReceiveResponse reads its dat object through this.
	/// </summary>
	public static void ParseStruct_SSvPlayerDataCompleteFactory(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataCompleteFactory target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerDataCompleteFactory();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerDataCompleteFactory_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPlayerDataCompleteFactory per list entry.
	/// </summary>
	public static void ParseStructArray_SSvPlayerDataCompleteFactory(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataCompleteFactory[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerDataCompleteFactory[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerDataCompleteFactory();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerDataCompleteFactory_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the mission fields: id, priority, counts, flags, open and act as ints, uniq and time
	/// as longs, the display texts as strings, and a reward array through the SSvRewardView reader.
	/// achieve_num and achieve_max are read separately, with no check that one stays below the
	/// other.
	/// </summary>
	private static void ParseStruct_SSvPlayerDataMission_Core(Dictionary<string, object> dictionary, ref SSvPlayerDataMission target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseLong(dictionary, "uniq", ref target.uniq, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "is_daily", ref target.is_daily, ref stringBuilder);
		ParseString(dictionary, "file_icon_s", ref target.file_icon_s, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseInt(dictionary, "achieve_num", ref target.achieve_num, ref stringBuilder);
		ParseInt(dictionary, "achieve_max", ref target.achieve_max, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseString(dictionary, "client", ref target.client, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "clear_mes", ref target.clear_mes, ref stringBuilder);
		ParseString(dictionary, "clear_btn", ref target.clear_btn, ref stringBuilder);
		ParseInt(dictionary, "open", ref target.open, ref stringBuilder);
		ParseInt(dictionary, "key_mission_step", ref target.key_mission_step, ref stringBuilder);
		ParseStructArray_SSvRewardView(dictionary, "reward", ref target.reward, ref stringBuilder);
		ParseInt(dictionary, "act", ref target.act, ref stringBuilder);
		ParseString(dictionary, "act_value", ref target.act_value, ref stringBuilder);
		ParseString(dictionary, "act_title", ref target.act_title, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvPlayerDataMission and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvPlayerDataMission(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataMission target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerDataMission();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerDataMission_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the mission key of SSvPlayerDataAcceptMissionResponse.
	/// </summary>
	public static void ParseStructArray_SSvPlayerDataMission(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataMission[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerDataMission[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerDataMission();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerDataMission_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads from and to as longs, name and action_value as text, and action as int; its keys match
	/// SSvGameDataHomeBanner's minus file and time.
	/// </summary>
	private static void ParseStruct_SSvPlayerDataPubInfo_Core(Dictionary<string, object> dictionary, ref SSvPlayerDataPubInfo target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "from", ref target.from, ref stringBuilder);
		ParseLong(dictionary, "to", ref target.to, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "action", ref target.action, ref stringBuilder);
		ParseString(dictionary, "action_value", ref target.action_value, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvPlayerDataPubInfo.
	/// </summary>
	public static void ParseStruct_SSvPlayerDataPubInfo(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataPubInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerDataPubInfo();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerDataPubInfo_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Filled for the info_list key of SSvPlayerState.
	/// </summary>
	public static void ParseStructArray_SSvPlayerDataPubInfo(Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataPubInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerDataPubInfo[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerDataPubInfo();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerDataPubInfo_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the players array through the SSvFriendData reader, then ghost_pt_msg as text.
	/// </summary>
	private static void ParseStruct_SSvPlayerGhost_Core(Dictionary<string, object> dictionary, ref SSvPlayerGhost target, ref StringBuilder stringBuilder)
	{
		ParseStructArray_SSvFriendData(dictionary, "players", ref target.players, ref stringBuilder);
		ParseString(dictionary, "ghost_pt_msg", ref target.ghost_pt_msg, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvPlayerGhost and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvPlayerGhost(Dictionary<string, object> dictionary, string stName, ref SSvPlayerGhost target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerGhost();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerGhost_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPlayerGhost per list entry.
	/// </summary>
	public static void ParseStructArray_SSvPlayerGhost(Dictionary<string, object> dictionary, string stName, ref SSvPlayerGhost[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerGhost[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerGhost();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerGhost_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads rank, exp, stp, cost and hp as ints.
	/// </summary>
	private static void ParseStruct_SSvPlayerRank_Core(Dictionary<string, object> dictionary, ref SSvPlayerRank target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
		ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseInt(dictionary, "stp", ref target.stp, ref stringBuilder);
		ParseInt(dictionary, "cost", ref target.cost, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvPlayerRank.
	/// </summary>
	public static void ParseStruct_SSvPlayerRank(Dictionary<string, object> dictionary, string stName, ref SSvPlayerRank target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerRank();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerRank_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads player_rank_list through this; records keep the list order and are
	/// not sorted by rank here.
	/// </summary>
	public static void ParseStructArray_SSvPlayerRank(Dictionary<string, object> dictionary, string stName, ref SSvPlayerRank[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerRank[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerRank();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerRank_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads level, exp, stp_val, money, cp, gacha_point, the capacity and friend counts, and the
	/// flags as ints, stp_time and boost_time as longs, boost_title as text, then the arrays
	/// info_list, banner and balloon. stp_val is an int while stp_time is a long.
	/// </summary>
	private static void ParseStruct_SSvPlayerState_Core(Dictionary<string, object> dictionary, ref SSvPlayerState target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "level", ref target.level, ref stringBuilder);
		ParseInt(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseInt(dictionary, "stp_val", ref target.stp_val, ref stringBuilder);
		ParseLong(dictionary, "stp_time", ref target.stp_time, ref stringBuilder);
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		ParseInt(dictionary, "gacha_point", ref target.gacha_point, ref stringBuilder);
		ParseInt(dictionary, "ware_house_size", ref target.ware_house_size, ref stringBuilder);
		ParseInt(dictionary, "equip_max", ref target.equip_max, ref stringBuilder);
		ParseInt(dictionary, "friend_num", ref target.friend_num, ref stringBuilder);
		ParseInt(dictionary, "friend_max", ref target.friend_max, ref stringBuilder);
		ParseLong(dictionary, "boost_time", ref target.boost_time, ref stringBuilder);
		ParseString(dictionary, "boost_title", ref target.boost_title, ref stringBuilder);
		ParseInt(dictionary, "is_ev_change", ref target.is_ev_change, ref stringBuilder);
		ParseInt(dictionary, "is_ev_reward", ref target.is_ev_reward, ref stringBuilder);
		ParseInt(dictionary, "current_single_world_id", ref target.current_single_world_id, ref stringBuilder);
		ParseStructArray_SSvPlayerDataPubInfo(dictionary, "info_list", ref target.info_list, ref stringBuilder);
		ParseStructArray_SSvGameDataHomeBanner(dictionary, "banner", ref target.banner, ref stringBuilder);
		ParseStructArray_SSvHomeBalloon(dictionary, "balloon", ref target.balloon, ref stringBuilder);
	}

	/// <summary>
	/// Reached from HomeResponse in its first step and from SSvQuestEnd, both under the key state.
	/// </summary>
	public static void ParseStruct_SSvPlayerState(Dictionary<string, object> dictionary, string stName, ref SSvPlayerState target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerState();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerState_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPlayerState per entry, each with its own three arrays.
	/// </summary>
	public static void ParseStructArray_SSvPlayerState(Dictionary<string, object> dictionary, string stName, ref SSvPlayerState[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPlayerState[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerState();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPlayerState_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads uid and time as longs, item_stdid, item_num and type as ints, and item_name and
	/// description as text.
	/// </summary>
	private static void ParseStruct_SSvPresentData_Core(Dictionary<string, object> dictionary, ref SSvPresentData target, ref StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "uid", ref target.uid, ref stringBuilder);
		ParseInt(dictionary, "item_stdid", ref target.item_stdid, ref stringBuilder);
		ParseInt(dictionary, "item_num", ref target.item_num, ref stringBuilder);
		ParseString(dictionary, "item_name", ref target.item_name, ref stringBuilder);
		ParseString(dictionary, "description", ref target.description, ref stringBuilder);
		ParseLong(dictionary, "time", ref target.time, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvPresentData and fills it from the nested object.
	/// </summary>
	public static void ParseStruct_SSvPresentData(Dictionary<string, object> dictionary, string stName, ref SSvPresentData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPresentData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPresentData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvPresentData per list entry, in the server's order.
	/// </summary>
	public static void ParseStructArray_SSvPresentData(Dictionary<string, object> dictionary, string stName, ref SSvPresentData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvPresentData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPresentData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvPresentData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads nineteen area fields: ids, positions, limits and the is_ flags as ints, and title,
	/// info, file names, limit_text and event_url as text. pos_x and pos_y are ints, so a position
	/// of 10.5 is rounded to 10.
	/// </summary>
	private static void ParseStruct_SSvQuestArea_Core(Dictionary<string, object> dictionary, ref SSvQuestArea target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
		ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseString(dictionary, "file_icon", ref target.file_icon, ref stringBuilder);
		ParseString(dictionary, "file_bg", ref target.file_bg, ref stringBuilder);
		ParseInt(dictionary, "pos_x", ref target.pos_x, ref stringBuilder);
		ParseInt(dictionary, "pos_y", ref target.pos_y, ref stringBuilder);
		ParseInt(dictionary, "limit_lv", ref target.limit_lv, ref stringBuilder);
		ParseInt(dictionary, "limit_attr", ref target.limit_attr, ref stringBuilder);
		ParseInt(dictionary, "limit_weapon", ref target.limit_weapon, ref stringBuilder);
		ParseString(dictionary, "limit_text", ref target.limit_text, ref stringBuilder);
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseString(dictionary, "file_banner", ref target.file_banner, ref stringBuilder);
		ParseString(dictionary, "event_url", ref target.event_url, ref stringBuilder);
		ParseInt(dictionary, "is_next", ref target.is_next, ref stringBuilder);
		ParseInt(dictionary, "is_clear", ref target.is_clear, ref stringBuilder);
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseInt(dictionary, "is_comp", ref target.is_comp, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvQuestArea.
	/// </summary>
	public static void ParseStruct_SSvQuestArea(Dictionary<string, object> dictionary, string stName, ref SSvQuestArea target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestArea();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestArea_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestArea per list entry.
	/// </summary>
	public static void ParseStructArray_SSvQuestArea(Dictionary<string, object> dictionary, string stName, ref SSvQuestArea[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestArea[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestArea();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestArea_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Every field is read as text, including exp, so a numeric 1.5 arrives as "1.5" and a null
	/// stays null; any arithmetic on these values needs its own parsing.
	/// </summary>
	private static void ParseStruct_SSvQuestBonus_Core(Dictionary<string, object> dictionary, ref SSvQuestBonus target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "flora", ref target.flora, ref stringBuilder);
		ParseString(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseString(dictionary, "comp", ref target.comp, ref stringBuilder);
		ParseString(dictionary, "drop_r", ref target.drop_r, ref stringBuilder);
		ParseString(dictionary, "drop_sr", ref target.drop_sr, ref stringBuilder);
		ParseString(dictionary, "drop_ssr", ref target.drop_ssr, ref stringBuilder);
	}

	/// <summary>
	/// Called for the bonus key of SSvQuestDungeonJoin, SSvQuestEnd and
	/// MatchingFindCurrentStatusResponse.
	/// </summary>
	public static void ParseStruct_SSvQuestBonus(Dictionary<string, object> dictionary, string stName, ref SSvQuestBonus target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestBonus();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestBonus_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestBonus per list entry.
	/// </summary>
	public static void ParseStructArray_SSvQuestBonus(Dictionary<string, object> dictionary, string stName, ref SSvQuestBonus[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestBonus[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestBonus();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestBonus_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The widest reader here, about fifty keys: ids, limits, counts and flags as ints,
	/// effective_from, effective_to and time_limit as longs, texts and file names as strings, the
	/// ext array through the SSvQuestExtInfo reader, and the string arrays file_items and
	/// asset_bundle. Keys such as unmached_recommended_tp are matched exactly as written.
	/// </summary>
	private static void ParseStruct_SSvQuestDungeon_Core(Dictionary<string, object> dictionary, ref SSvQuestDungeon target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "dungeon_id", ref target.dungeon_id, ref stringBuilder);
		ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
		ParseInt(dictionary, "area_id", ref target.area_id, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseInt(dictionary, "attr", ref target.attr, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseInt(dictionary, "enemy_level", ref target.enemy_level, ref stringBuilder);
		ParseInt(dictionary, "unmached_recommended_tp", ref target.unmached_recommended_tp, ref stringBuilder);
		ParseInt(dictionary, "forced_march", ref target.forced_march, ref stringBuilder);
		ParseInt(dictionary, "stp", ref target.stp, ref stringBuilder);
		ParseInt(dictionary, "config", ref target.config, ref stringBuilder);
		ParseInt(dictionary, "is_multi", ref target.is_multi, ref stringBuilder);
		ParseInt(dictionary, "dungeon_type", ref target.dungeon_type, ref stringBuilder);
		ParseString(dictionary, "file_icon", ref target.file_icon, ref stringBuilder);
		ParseString(dictionary, "file_area_bg", ref target.file_area_bg, ref stringBuilder);
		ParseString(dictionary, "view_stage", ref target.view_stage, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseLong(dictionary, "effective_from", ref target.effective_from, ref stringBuilder);
		ParseLong(dictionary, "effective_to", ref target.effective_to, ref stringBuilder);
		ParseInt(dictionary, "start_type", ref target.start_type, ref stringBuilder);
		ParseInt(dictionary, "limit_level", ref target.limit_level, ref stringBuilder);
		ParseString(dictionary, "limit_level_txt", ref target.limit_level_txt, ref stringBuilder);
		ParseInt(dictionary, "limit_attr", ref target.limit_attr, ref stringBuilder);
		ParseString(dictionary, "limit_attr_txt", ref target.limit_attr_txt, ref stringBuilder);
		ParseInt(dictionary, "limit_weapon", ref target.limit_weapon, ref stringBuilder);
		ParseString(dictionary, "limit_weapon_txt", ref target.limit_weapon_txt, ref stringBuilder);
		ParseInt(dictionary, "comp_open1", ref target.comp_open1, ref stringBuilder);
		ParseInt(dictionary, "comp_max", ref target.comp_max, ref stringBuilder);
		ParseInt(dictionary, "comp1_prize_id", ref target.comp1_prize_id, ref stringBuilder);
		ParseInt(dictionary, "comp1_prize_num", ref target.comp1_prize_num, ref stringBuilder);
		ParseInt(dictionary, "comp1_box_type", ref target.comp1_box_type, ref stringBuilder);
		ParseInt(dictionary, "comp2_prize_id", ref target.comp2_prize_id, ref stringBuilder);
		ParseInt(dictionary, "comp2_prize_num", ref target.comp2_prize_num, ref stringBuilder);
		ParseInt(dictionary, "comp2_box_type", ref target.comp2_box_type, ref stringBuilder);
		ParseInt(dictionary, "tower_lv", ref target.tower_lv, ref stringBuilder);
		ParseInt(dictionary, "tower_max", ref target.tower_max, ref stringBuilder);
		ParseLong(dictionary, "time_limit", ref target.time_limit, ref stringBuilder);
		ParseStructArray_SSvQuestExtInfo(dictionary, "ext", ref target.ext, ref stringBuilder);
		// file_items and asset_bundle keep null elements as null and turn any non-text element
		// into its invariant text.
		ParseStringArray(dictionary, "file_items", ref target.file_items, ref stringBuilder);
		ParseInt(dictionary, "comp_num", ref target.comp_num, ref stringBuilder);
		ParseInt(dictionary, "nb_try", ref target.nb_try, ref stringBuilder);
		ParseInt(dictionary, "nb_clear", ref target.nb_clear, ref stringBuilder);
		ParseInt(dictionary, "is_close", ref target.is_close, ref stringBuilder);
		ParseString(dictionary, "friend_name", ref target.friend_name, ref stringBuilder);
		ParseInt(dictionary, "friend_num", ref target.friend_num, ref stringBuilder);
		ParseInt(dictionary, "friend_time", ref target.friend_time, ref stringBuilder);
		ParseStringArray(dictionary, "asset_bundle", ref target.asset_bundle, ref stringBuilder);
		ParseInt(dictionary, "urgent", ref target.urgent, ref stringBuilder);
		ParseInt(dictionary, "gacha_id", ref target.gacha_id, ref stringBuilder);
		ParseString(dictionary, "message_id", ref target.message_id, ref stringBuilder);
		ParseInt(dictionary, "weapon_id", ref target.weapon_id, ref stringBuilder);
	}

	/// <summary>
	/// Called for the dungeon key of SSvQuestDungeonJoin; assigns a new SSvQuestDungeon before the
	/// fifty-odd lookups.
	/// </summary>
	public static void ParseStruct_SSvQuestDungeon(Dictionary<string, object> dictionary, string stName, ref SSvQuestDungeon target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestDungeon();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestDungeon_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestDungeon per entry; each runs its full key list and its ext array.
	/// </summary>
	public static void ParseStructArray_SSvQuestDungeon(Dictionary<string, object> dictionary, string stName, ref SSvQuestDungeon[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestDungeon[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestDungeon();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestDungeon_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads state, friend_state, actor_stdid and stp as ints, actor_name as text, ticket_id,
	/// create_time and collect_limit as longs, and the nested dungeon and bonus objects. An empty
	/// dungeon object adds one warning per missing key, around fifty lines.
	/// </summary>
	private static void ParseStruct_SSvQuestDungeonJoin_Core(Dictionary<string, object> dictionary, ref SSvQuestDungeonJoin target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "state", ref target.state, ref stringBuilder);
		ParseString(dictionary, "actor_name", ref target.actor_name, ref stringBuilder);
		ParseInt(dictionary, "actor_stdid", ref target.actor_stdid, ref stringBuilder);
		ParseLong(dictionary, "ticket_id", ref target.ticket_id, ref stringBuilder);
		ParseLong(dictionary, "create_time", ref target.create_time, ref stringBuilder);
		ParseStruct_SSvQuestDungeon(dictionary, "dungeon", ref target.dungeon, ref stringBuilder);
		ParseStruct_SSvQuestBonus(dictionary, "bonus", ref target.bonus, ref stringBuilder);
		ParseInt(dictionary, "friend_state", ref target.friend_state, ref stringBuilder);
		ParseLong(dictionary, "collect_limit", ref target.collect_limit, ref stringBuilder);
		ParseInt(dictionary, "stp", ref target.stp, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvQuestDungeonJoin.
	/// </summary>
	public static void ParseStruct_SSvQuestDungeonJoin(Dictionary<string, object> dictionary, string stName, ref SSvQuestDungeonJoin target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestDungeonJoin();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestDungeonJoin_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestDungeonJoin per list entry.
	/// </summary>
	public static void ParseStructArray_SSvQuestDungeonJoin(Dictionary<string, object> dictionary, string stName, ref SSvQuestDungeonJoin[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestDungeonJoin[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestDungeonJoin();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestDungeonJoin_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the experience, money, hunt and bonus values as ints, the reward_box_list and xlink
	/// arrays, the nested state and bonus objects, then state_money and state_gacha_point. Pairs
	/// such as before_money and after_money are stored as sent; no difference is computed here.
	/// </summary>
	private static void ParseStruct_SSvQuestEnd_Core(Dictionary<string, object> dictionary, ref SSvQuestEnd target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "player_before_exp_per", ref target.player_before_exp_per, ref stringBuilder);
		ParseInt(dictionary, "player_after_exp_per", ref target.player_after_exp_per, ref stringBuilder);
		ParseInt(dictionary, "add_player_exp", ref target.add_player_exp, ref stringBuilder);
		ParseInt(dictionary, "rest_player_exp", ref target.rest_player_exp, ref stringBuilder);
		ParseInt(dictionary, "after_money", ref target.after_money, ref stringBuilder);
		ParseInt(dictionary, "before_money", ref target.before_money, ref stringBuilder);
		ParseInt(dictionary, "clear_bonus", ref target.clear_bonus, ref stringBuilder);
		ParseStructArray_SSvQuestRewardBox(dictionary, "reward_box_list", ref target.reward_box_list, ref stringBuilder);
		ParseInt(dictionary, "is_high_speed", ref target.is_high_speed, ref stringBuilder);
		ParseInt(dictionary, "hunt_point", ref target.hunt_point, ref stringBuilder);
		ParseInt(dictionary, "before_hunt", ref target.before_hunt, ref stringBuilder);
		ParseInt(dictionary, "after_hunt", ref target.after_hunt, ref stringBuilder);
		ParseInt(dictionary, "use_elixir", ref target.use_elixir, ref stringBuilder);
		ParseStructArray_SSvQuestXlink(dictionary, "xlink", ref target.xlink, ref stringBuilder);
		// The nested state runs the full SSvPlayerState reader, including its three arrays, inside
		// this one quest-end parse.
		ParseStruct_SSvPlayerState(dictionary, "state", ref target.state, ref stringBuilder);
		ParseStruct_SSvQuestBonus(dictionary, "bonus", ref target.bonus, ref stringBuilder);
		ParseInt(dictionary, "state_money", ref target.state_money, ref stringBuilder);
		ParseInt(dictionary, "state_gacha_point", ref target.state_gacha_point, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvQuestEnd and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvQuestEnd(Dictionary<string, object> dictionary, string stName, ref SSvQuestEnd target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestEnd();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestEnd_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestEnd per list entry.
	/// </summary>
	public static void ParseStructArray_SSvQuestEnd(Dictionary<string, object> dictionary, string stName, ref SSvQuestEnd[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestEnd[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestEnd();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestEnd_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads info as text and end as a long.
	/// </summary>
	private static void ParseStruct_SSvQuestExtInfo_Core(Dictionary<string, object> dictionary, ref SSvQuestExtInfo target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseLong(dictionary, "end", ref target.end, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvQuestExtInfo.
	/// </summary>
	public static void ParseStruct_SSvQuestExtInfo(Dictionary<string, object> dictionary, string stName, ref SSvQuestExtInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestExtInfo();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestExtInfo_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the ext key of SSvQuestDungeon.
	/// </summary>
	public static void ParseStructArray_SSvQuestExtInfo(Dictionary<string, object> dictionary, string stName, ref SSvQuestExtInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestExtInfo[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestExtInfo();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestExtInfo_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads kind, tbox_type, is_locked and sp_icon as ints, sp_title as text, and one nested
	/// reward_base object through the SSvRewardData reader.
	/// </summary>
	private static void ParseStruct_SSvQuestRewardBox_Core(Dictionary<string, object> dictionary, ref SSvQuestRewardBox target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "kind", ref target.kind, ref stringBuilder);
		ParseInt(dictionary, "tbox_type", ref target.tbox_type, ref stringBuilder);
		ParseInt(dictionary, "is_locked", ref target.is_locked, ref stringBuilder);
		ParseInt(dictionary, "sp_icon", ref target.sp_icon, ref stringBuilder);
		ParseString(dictionary, "sp_title", ref target.sp_title, ref stringBuilder);
		ParseStruct_SSvRewardData(dictionary, "reward_base", ref target.reward_base, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvQuestRewardBox and fills it from the nested object.
	/// </summary>
	public static void ParseStruct_SSvQuestRewardBox(Dictionary<string, object> dictionary, string stName, ref SSvQuestRewardBox target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestRewardBox();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestRewardBox_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the reward_box_list key of SSvQuestEnd.
	/// </summary>
	public static void ParseStructArray_SSvQuestRewardBox(Dictionary<string, object> dictionary, string stName, ref SSvQuestRewardBox[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestRewardBox[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestRewardBox();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestRewardBox_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads world_id, width and height as ints and title, file_icon and file_map as text.
	/// </summary>
	private static void ParseStruct_SSvQuestWorld_Core(Dictionary<string, object> dictionary, ref SSvQuestWorld target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "world_id", ref target.world_id, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "file_icon", ref target.file_icon, ref stringBuilder);
		ParseString(dictionary, "file_map", ref target.file_map, ref stringBuilder);
		ParseInt(dictionary, "width", ref target.width, ref stringBuilder);
		ParseInt(dictionary, "height", ref target.height, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvQuestWorld.
	/// </summary>
	public static void ParseStruct_SSvQuestWorld(Dictionary<string, object> dictionary, string stName, ref SSvQuestWorld target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestWorld();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestWorld_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvQuestWorld per list entry.
	/// </summary>
	public static void ParseStructArray_SSvQuestWorld(Dictionary<string, object> dictionary, string stName, ref SSvQuestWorld[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestWorld[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestWorld();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestWorld_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads spirit1_stdid and spirit2_stdid as ints and spirit1_name, spirit2_name and info as
	/// text. Each key is independent, so a reply with only spirit1 data warns about spirit2_stdid
	/// and spirit2_name.
	/// </summary>
	private static void ParseStruct_SSvQuestXlink_Core(Dictionary<string, object> dictionary, ref SSvQuestXlink target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "spirit1_stdid", ref target.spirit1_stdid, ref stringBuilder);
		ParseString(dictionary, "spirit1_name", ref target.spirit1_name, ref stringBuilder);
		ParseInt(dictionary, "spirit2_stdid", ref target.spirit2_stdid, ref stringBuilder);
		ParseString(dictionary, "spirit2_name", ref target.spirit2_name, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvQuestXlink.
	/// </summary>
	public static void ParseStruct_SSvQuestXlink(Dictionary<string, object> dictionary, string stName, ref SSvQuestXlink target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvQuestXlink();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvQuestXlink_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the xlink key of SSvQuestEnd.
	/// </summary>
	public static void ParseStructArray_SSvQuestXlink(Dictionary<string, object> dictionary, string stName, ref SSvQuestXlink[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvQuestXlink[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvQuestXlink();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvQuestXlink_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads ranking, uid, point and icon as ints and name as text; uid goes through the int reader
	/// here, unlike the long uid of SSvPresentData.
	/// </summary>
	private static void ParseStruct_SSvRankData_Core(Dictionary<string, object> dictionary, ref SSvRankData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "ranking", ref target.ranking, ref stringBuilder);
		ParseInt(dictionary, "uid", ref target.uid, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
		ParseInt(dictionary, "icon", ref target.icon, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvRankData.
	/// </summary>
	public static void ParseStruct_SSvRankData(Dictionary<string, object> dictionary, string stName, ref SSvRankData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvRankData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvRankData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// EventRankingListResponse reads rank_list through this, keeping the server's order.
	/// </summary>
	public static void ParseStructArray_SSvRankData(Dictionary<string, object> dictionary, string stName, ref SSvRankData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvRankData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvRankData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvRankData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, event_id, reward_range_top, reward_range_bottom, reward_type, reward_id and num as
	/// ints and reward_name as text. The two range bounds are stored as sent, with no check that
	/// they are in order.
	/// </summary>
	private static void ParseStruct_SSvRankRewardData_Core(Dictionary<string, object> dictionary, ref SSvRankRewardData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseInt(dictionary, "reward_range_top", ref target.reward_range_top, ref stringBuilder);
		ParseInt(dictionary, "reward_range_bottom", ref target.reward_range_bottom, ref stringBuilder);
		ParseInt(dictionary, "reward_type", ref target.reward_type, ref stringBuilder);
		ParseInt(dictionary, "reward_id", ref target.reward_id, ref stringBuilder);
		ParseString(dictionary, "reward_name", ref target.reward_name, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a new SSvRankRewardData and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvRankRewardData(Dictionary<string, object> dictionary, string stName, ref SSvRankRewardData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvRankRewardData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvRankRewardData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Used for EventRankingRewardDataResponse.reward_data and for the next_reward key of
	/// SSvRankUserData.
	/// </summary>
	public static void ParseStructArray_SSvRankRewardData(Dictionary<string, object> dictionary, string stName, ref SSvRankRewardData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvRankRewardData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvRankRewardData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvRankRewardData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads event_id, uid, std_id, point and rank as ints and the next_reward array of
	/// SSvRankRewardData entries.
	/// </summary>
	private static void ParseStruct_SSvRankUserData_Core(Dictionary<string, object> dictionary, ref SSvRankUserData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "event_id", ref target.event_id, ref stringBuilder);
		ParseInt(dictionary, "uid", ref target.uid, ref stringBuilder);
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseInt(dictionary, "point", ref target.point, ref stringBuilder);
		ParseInt(dictionary, "rank", ref target.rank, ref stringBuilder);
		ParseStructArray_SSvRankRewardData(dictionary, "next_reward", ref target.next_reward, ref stringBuilder);
	}

	/// <summary>
	/// EventRankingUserDataResponse reads user_data through this.
	/// </summary>
	public static void ParseStruct_SSvRankUserData(Dictionary<string, object> dictionary, string stName, ref SSvRankUserData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvRankUserData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvRankUserData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvRankUserData per list entry.
	/// </summary>
	public static void ParseStructArray_SSvRankUserData(Dictionary<string, object> dictionary, string stName, ref SSvRankUserData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvRankUserData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvRankUserData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvRankUserData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads name as text and type, id and num as ints.
	/// </summary>
	private static void ParseStruct_SSvRewardView_Core(Dictionary<string, object> dictionary, ref SSvRewardView target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvRewardView.
	/// </summary>
	public static void ParseStruct_SSvRewardView(Dictionary<string, object> dictionary, string stName, ref SSvRewardView target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvRewardView();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvRewardView_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the reward key of SSvPlayerDataMission.
	/// </summary>
	public static void ParseStructArray_SSvRewardView(Dictionary<string, object> dictionary, string stName, ref SSvRewardView[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvRewardView[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvRewardView();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvRewardView_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads type, priority, focus, flag, max_step, open and key_mission_step as ints, title,
	/// content and image as text, and the start array through the SSvStartState reader; start is
	/// read second, so its warnings follow only type's.
	/// </summary>
	private static void ParseStruct_SSvSeqTutorial_Core(Dictionary<string, object> dictionary, ref SSvSeqTutorial target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseStructArray_SSvStartState(dictionary, "start", ref target.start, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "content", ref target.content, ref stringBuilder);
		ParseString(dictionary, "image", ref target.image, ref stringBuilder);
		ParseInt(dictionary, "focus", ref target.focus, ref stringBuilder);
		ParseInt(dictionary, "flag", ref target.flag, ref stringBuilder);
		ParseInt(dictionary, "max_step", ref target.max_step, ref stringBuilder);
		ParseInt(dictionary, "open", ref target.open, ref stringBuilder);
		ParseInt(dictionary, "key_mission_step", ref target.key_mission_step, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvSeqTutorial.
	/// </summary>
	public static void ParseStruct_SSvSeqTutorial(Dictionary<string, object> dictionary, string stName, ref SSvSeqTutorial target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvSeqTutorial();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvSeqTutorial_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads seq_tutorial_list through this.
	/// </summary>
	public static void ParseStructArray_SSvSeqTutorial(Dictionary<string, object> dictionary, string stName, ref SSvSeqTutorial[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvSeqTutorial[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvSeqTutorial();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvSeqTutorial_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads title and pay_name as text, pay_std_id as int, and the item_data_list array.
	/// RingChangeShopListResponse, NormalShopListResponse and EventRewardListResponse all receive
	/// their shop_data through this reader.
	/// </summary>
	private static void ParseStruct_SSvShopData_Core(Dictionary<string, object> dictionary, ref SSvShopData target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "pay_name", ref target.pay_name, ref stringBuilder);
		ParseInt(dictionary, "pay_std_id", ref target.pay_std_id, ref stringBuilder);
		ParseStructArray_SSvShopItemData(dictionary, "item_data_list", ref target.item_data_list, ref stringBuilder);
	}

	/// <summary>
	/// A missing shop_data key leaves the response field as its constructor set it, null for
	/// RingChangeShopListResponse, and adds one warning line.
	/// </summary>
	public static void ParseStruct_SSvShopData(Dictionary<string, object> dictionary, string stName, ref SSvShopData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvShopData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvShopData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvShopData per entry, each with its own item list.
	/// </summary>
	public static void ParseStructArray_SSvShopData(Dictionary<string, object> dictionary, string stName, ref SSvShopData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvShopData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvShopData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvShopData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the item's ids, display values, counts and limits as ints, start_time and end_time as
	/// longs, its texts as strings, and the item_info_list array. pay_num, has_num and trade_max
	/// are stored as sent; no purchase limit is enforced here.
	/// </summary>
	private static void ParseStruct_SSvShopItemData_Core(Dictionary<string, object> dictionary, ref SSvShopItemData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "uniq_id", ref target.uniq_id, ref stringBuilder);
		ParseInt(dictionary, "display_type", ref target.display_type, ref stringBuilder);
		ParseInt(dictionary, "priority", ref target.priority, ref stringBuilder);
		ParseString(dictionary, "title", ref target.title, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		ParseString(dictionary, "conf_mes", ref target.conf_mes, ref stringBuilder);
		ParseString(dictionary, "err_mes", ref target.err_mes, ref stringBuilder);
		ParseString(dictionary, "pay_name", ref target.pay_name, ref stringBuilder);
		ParseInt(dictionary, "pay_std_id", ref target.pay_std_id, ref stringBuilder);
		ParseInt(dictionary, "pay_num", ref target.pay_num, ref stringBuilder);
		ParseInt(dictionary, "has_num", ref target.has_num, ref stringBuilder);
		ParseInt(dictionary, "trade_max", ref target.trade_max, ref stringBuilder);
		ParseLong(dictionary, "start_time", ref target.start_time, ref stringBuilder);
		ParseLong(dictionary, "end_time", ref target.end_time, ref stringBuilder);
		ParseString(dictionary, "file_banner", ref target.file_banner, ref stringBuilder);
		ParseStructArray_SSvShopItemInfo(dictionary, "item_info_list", ref target.item_info_list, ref stringBuilder);
		ParseInt(dictionary, "is_gray_out", ref target.is_gray_out, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvShopItemData.
	/// </summary>
	public static void ParseStruct_SSvShopItemData(Dictionary<string, object> dictionary, string stName, ref SSvShopItemData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvShopItemData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvShopItemData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the item_data_list key of SSvShopData; item order in the reply is kept.
	/// </summary>
	public static void ParseStructArray_SSvShopItemData(Dictionary<string, object> dictionary, string stName, ref SSvShopItemData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvShopItemData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvShopItemData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvShopItemData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, std_id and num.
	/// </summary>
	private static void ParseStruct_SSvShopItemInfo_Core(Dictionary<string, object> dictionary, ref SSvShopItemInfo target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvShopItemInfo.
	/// </summary>
	public static void ParseStruct_SSvShopItemInfo(Dictionary<string, object> dictionary, string stName, ref SSvShopItemInfo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvShopItemInfo();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvShopItemInfo_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the item_info_list key of SSvShopItemData, so each shop item carries its own
	/// array.
	/// </summary>
	public static void ParseStructArray_SSvShopItemInfo(Dictionary<string, object> dictionary, string stName, ref SSvShopItemInfo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvShopItemInfo[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvShopItemInfo();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvShopItemInfo_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads type and navi as ints and button as text.
	/// </summary>
	private static void ParseStruct_SSvShopType_Core(Dictionary<string, object> dictionary, ref SSvShopType target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "navi", ref target.navi, ref stringBuilder);
		ParseString(dictionary, "button", ref target.button, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvShopType.
	/// </summary>
	public static void ParseStruct_SSvShopType(Dictionary<string, object> dictionary, string stName, ref SSvShopType target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvShopType();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvShopType_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills shop_type_list in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvShopType(Dictionary<string, object> dictionary, string stName, ref SSvShopType[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvShopType[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvShopType();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvShopType_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads twenty-seven skill fields: id, icon, the effects, text, attr, power, recast, type,
	/// status, attack, penetrable and vdelay as ints, range, offset, angle, delay, the data values
	/// and the st_ values as floats, and name, info and vfile as text. Here text is an int key, not
	/// a string.
	/// </summary>
	private static void ParseStruct_SSvSkill_Core(Dictionary<string, object> dictionary, ref SSvSkill target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
		ParseInt(dictionary, "icon", ref target.icon, ref stringBuilder);
		ParseInt(dictionary, "effect", ref target.effect, ref stringBuilder);
		ParseInt(dictionary, "effect2", ref target.effect2, ref stringBuilder);
		ParseInt(dictionary, "effect3", ref target.effect3, ref stringBuilder);
		ParseInt(dictionary, "text", ref target.text, ref stringBuilder);
		ParseInt(dictionary, "attr", ref target.attr, ref stringBuilder);
		ParseInt(dictionary, "power", ref target.power, ref stringBuilder);
		ParseInt(dictionary, "recast", ref target.recast, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseFloat(dictionary, "range", ref target.range, ref stringBuilder);
		ParseFloat(dictionary, "offset", ref target.offset, ref stringBuilder);
		ParseFloat(dictionary, "angle", ref target.angle, ref stringBuilder);
		ParseFloat(dictionary, "delay", ref target.delay, ref stringBuilder);
		ParseFloat(dictionary, "data", ref target.data, ref stringBuilder);
		ParseFloat(dictionary, "data2", ref target.data2, ref stringBuilder);
		ParseFloat(dictionary, "data3", ref target.data3, ref stringBuilder);
		ParseInt(dictionary, "status", ref target.status, ref stringBuilder);
		ParseFloat(dictionary, "st_rate", ref target.st_rate, ref stringBuilder);
		ParseFloat(dictionary, "st_time", ref target.st_time, ref stringBuilder);
		ParseFloat(dictionary, "st_data", ref target.st_data, ref stringBuilder);
		ParseInt(dictionary, "attack", ref target.attack, ref stringBuilder);
		ParseInt(dictionary, "penetrable", ref target.penetrable, ref stringBuilder);
		ParseInt(dictionary, "vdelay", ref target.vdelay, ref stringBuilder);
		ParseString(dictionary, "vfile", ref target.vfile, ref stringBuilder);
	}

	/// <summary>
	/// Assigns a fresh SSvSkill and fills it when stName exists.
	/// </summary>
	public static void ParseStruct_SSvSkill(Dictionary<string, object> dictionary, string stName, ref SSvSkill target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvSkill();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvSkill_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads skill_list through this.
	/// </summary>
	public static void ParseStructArray_SSvSkill(Dictionary<string, object> dictionary, string stName, ref SSvSkill[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvSkill[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvSkill();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvSkill_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads power, speed, move_time, the times and delays as floats, move_type, force, col_state
	/// and the effects as ints, anim, origin and their 0 and 1 variants as text, and three float
	/// arrays, hit_time, col_scale and camera, each sized to its own list.
	/// </summary>
	private static void ParseStruct_SSvSkillAttack_Core(Dictionary<string, object> dictionary, ref SSvSkillAttack target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "anim", ref target.anim, ref stringBuilder);
		ParseFloat(dictionary, "power", ref target.power, ref stringBuilder);
		ParseFloatArray(dictionary, "hit_time", ref target.hit_time, ref stringBuilder);
		ParseFloat(dictionary, "speed", ref target.speed, ref stringBuilder);
		ParseFloat(dictionary, "move_time", ref target.move_time, ref stringBuilder);
		ParseInt(dictionary, "move_type", ref target.move_type, ref stringBuilder);
		ParseInt(dictionary, "force", ref target.force, ref stringBuilder);
		ParseInt(dictionary, "col_state", ref target.col_state, ref stringBuilder);
		ParseFloatArray(dictionary, "col_scale", ref target.col_scale, ref stringBuilder);
		ParseInt(dictionary, "effect", ref target.effect, ref stringBuilder);
		ParseString(dictionary, "origin", ref target.origin, ref stringBuilder);
		ParseFloat(dictionary, "delay", ref target.delay, ref stringBuilder);
		ParseString(dictionary, "anim0", ref target.anim0, ref stringBuilder);
		ParseFloat(dictionary, "time0", ref target.time0, ref stringBuilder);
		ParseInt(dictionary, "effect0", ref target.effect0, ref stringBuilder);
		ParseString(dictionary, "origin0", ref target.origin0, ref stringBuilder);
		ParseFloat(dictionary, "delay0", ref target.delay0, ref stringBuilder);
		ParseString(dictionary, "anim1", ref target.anim1, ref stringBuilder);
		ParseFloat(dictionary, "time1", ref target.time1, ref stringBuilder);
		ParseInt(dictionary, "effect1", ref target.effect1, ref stringBuilder);
		ParseString(dictionary, "origin1", ref target.origin1, ref stringBuilder);
		ParseFloat(dictionary, "delay1", ref target.delay1, ref stringBuilder);
		ParseFloatArray(dictionary, "camera", ref target.camera, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvSkillAttack.
	/// </summary>
	public static void ParseStruct_SSvSkillAttack(Dictionary<string, object> dictionary, string stName, ref SSvSkillAttack target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvSkillAttack();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvSkillAttack_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// GetBaseDataResponse reads skill_attack_list through this.
	/// </summary>
	public static void ParseStructArray_SSvSkillAttack(Dictionary<string, object> dictionary, string stName, ref SSvSkillAttack[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvSkillAttack[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvSkillAttack();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvSkillAttack_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id as int, model, minimap and env_sound as text and light_probes as a float; it shares
	/// these keys with SSvMatchingStage but has no start, angle or order.
	/// </summary>
	private static void ParseStruct_SSvStageModel_Core(Dictionary<string, object> dictionary, ref SSvStageModel target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "model", ref target.model, ref stringBuilder);
		ParseString(dictionary, "minimap", ref target.minimap, ref stringBuilder);
		ParseFloat(dictionary, "light_probes", ref target.light_probes, ref stringBuilder);
		ParseString(dictionary, "env_sound", ref target.env_sound, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStageModel.
	/// </summary>
	public static void ParseStruct_SSvStageModel(Dictionary<string, object> dictionary, string stName, ref SSvStageModel target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStageModel();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStageModel_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills stage_model_list, the first list GetBaseDataResponse reads.
	/// </summary>
	public static void ParseStructArray_SSvStageModel(Dictionary<string, object> dictionary, string stName, ref SSvStageModel[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStageModel[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStageModel();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStageModel_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Three ints: type, stdid and num.
	/// </summary>
	private static void ParseStruct_SSvStartState_Core(Dictionary<string, object> dictionary, ref SSvStartState target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "stdid", ref target.stdid, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStartState.
	/// </summary>
	public static void ParseStruct_SSvStartState(Dictionary<string, object> dictionary, string stName, ref SSvStartState target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStartState();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStartState_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the start key of SSvSeqTutorial.
	/// </summary>
	public static void ParseStructArray_SSvStartState(Dictionary<string, object> dictionary, string stName, ref SSvStartState[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStartState[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStartState();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStartState_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads std_id as int and name and info as text.
	/// </summary>
	private static void ParseStruct_SSvStatusData_Core(Dictionary<string, object> dictionary, ref SSvStatusData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseString(dictionary, "info", ref target.info, ref stringBuilder);
	}

	/// <summary>
	/// Called for the status key of SSvBaseInfo; a missing status adds one warning and keeps the
	/// fresh record's value.
	/// </summary>
	public static void ParseStruct_SSvStatusData(Dictionary<string, object> dictionary, string stName, ref SSvStatusData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStatusData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStatusData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvStatusData per list entry.
	/// </summary>
	public static void ParseStructArray_SSvStatusData(Dictionary<string, object> dictionary, string stName, ref SSvStatusData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStatusData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStatusData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStatusData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads name and a leaf array; this is the lowest node level and reads no further node key.
	/// </summary>
	private static void ParseStruct_SSvStoryBottomNode_Core(Dictionary<string, object> dictionary, ref SSvStoryBottomNode target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseStructArray_SSvStoryLeaf(dictionary, "leaf", ref target.leaf, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStoryBottomNode.
	/// </summary>
	public static void ParseStruct_SSvStoryBottomNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryBottomNode target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStoryBottomNode();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStoryBottomNode_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the node key of SSvStoryMiddleNode.
	/// </summary>
	public static void ParseStructArray_SSvStoryBottomNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryBottomNode[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStoryBottomNode[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStoryBottomNode();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStoryBottomNode_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads name and url as text and type and std_id as ints.
	/// </summary>
	private static void ParseStruct_SSvStoryLeaf_Core(Dictionary<string, object> dictionary, ref SSvStoryLeaf target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseString(dictionary, "url", ref target.url, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStoryLeaf.
	/// </summary>
	public static void ParseStruct_SSvStoryLeaf(Dictionary<string, object> dictionary, string stName, ref SSvStoryLeaf target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStoryLeaf();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStoryLeaf_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Called for the leaf key at all three node levels, so a story tree can hold leaves at its
	/// top, middle and bottom.
	/// </summary>
	public static void ParseStructArray_SSvStoryLeaf(Dictionary<string, object> dictionary, string stName, ref SSvStoryLeaf[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStoryLeaf[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStoryLeaf();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStoryLeaf_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads name, a leaf array and a node array of bottom nodes; leaves are read before child
	/// nodes, so their warnings come first.
	/// </summary>
	private static void ParseStruct_SSvStoryMiddleNode_Core(Dictionary<string, object> dictionary, ref SSvStoryMiddleNode target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseStructArray_SSvStoryLeaf(dictionary, "leaf", ref target.leaf, ref stringBuilder);
		ParseStructArray_SSvStoryBottomNode(dictionary, "node", ref target.node, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStoryMiddleNode.
	/// </summary>
	public static void ParseStruct_SSvStoryMiddleNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryMiddleNode target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStoryMiddleNode();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStoryMiddleNode_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the node key of SSvStoryTopNode.
	/// </summary>
	public static void ParseStructArray_SSvStoryMiddleNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryMiddleNode[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStoryMiddleNode[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStoryMiddleNode();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStoryMiddleNode_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads name, a leaf array and a node array of middle nodes, forming the root of a three-level
	/// tree in which every level may hold leaves.
	/// </summary>
	private static void ParseStruct_SSvStoryTopNode_Core(Dictionary<string, object> dictionary, ref SSvStoryTopNode target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseStructArray_SSvStoryLeaf(dictionary, "leaf", ref target.leaf, ref stringBuilder);
		ParseStructArray_SSvStoryMiddleNode(dictionary, "node", ref target.node, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvStoryTopNode.
	/// </summary>
	public static void ParseStruct_SSvStoryTopNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryTopNode target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvStoryTopNode();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvStoryTopNode_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Read under node_list by both AdvViewResponse and HomeStoryResponse; the whole tree is built
	/// before those methods' single yield.
	/// </summary>
	public static void ParseStructArray_SSvStoryTopNode(Dictionary<string, object> dictionary, string stName, ref SSvStoryTopNode[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvStoryTopNode[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvStoryTopNode();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvStoryTopNode_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Six ints: stp_heal_sec, card_limit_max, card_limit_add, friend_limit_max, friend_limit_add
	/// and chara_edit_flora.
	/// </summary>
	private static void ParseStruct_SSvSvDef_Core(Dictionary<string, object> dictionary, ref SSvSvDef target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "stp_heal_sec", ref target.stp_heal_sec, ref stringBuilder);
		ParseInt(dictionary, "card_limit_max", ref target.card_limit_max, ref stringBuilder);
		ParseInt(dictionary, "card_limit_add", ref target.card_limit_add, ref stringBuilder);
		ParseInt(dictionary, "friend_limit_max", ref target.friend_limit_max, ref stringBuilder);
		ParseInt(dictionary, "friend_limit_add", ref target.friend_limit_add, ref stringBuilder);
		ParseInt(dictionary, "chara_edit_flora", ref target.chara_edit_flora, ref stringBuilder);
	}

	/// <summary>
	/// GetBaseDataResponse reads the single sv_def object through this.
	/// </summary>
	public static void ParseStruct_SSvSvDef(Dictionary<string, object> dictionary, string stName, ref SSvSvDef target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvSvDef();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvSvDef_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvSvDef per list entry.
	/// </summary>
	public static void ParseStructArray_SSvSvDef(Dictionary<string, object> dictionary, string stName, ref SSvSvDef[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvSvDef[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvSvDef();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvSvDef_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id as int and key and text as strings; the key field is data from the reply and has
	/// nothing to do with the lookup key stName.
	/// </summary>
	private static void ParseStruct_SSvText_Core(Dictionary<string, object> dictionary, ref SSvText target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "key", ref target.key, ref stringBuilder);
		ParseString(dictionary, "text", ref target.text, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvText.
	/// </summary>
	public static void ParseStruct_SSvText(Dictionary<string, object> dictionary, string stName, ref SSvText target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvText();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvText_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills text_list in GetBaseDataResponse; entries with a repeated key value are all kept.
	/// </summary>
	public static void ParseStructArray_SSvText(Dictionary<string, object> dictionary, string stName, ref SSvText[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvText[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvText();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvText_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvTrainGrowFunc per list entry through its Core reader; GetBaseDataResponse
	/// stores the result in equip_train_list.
	/// </summary>
	public static void ParseStructArray_SSvTrainGrowFunc(Dictionary<string, object> dictionary, string stName, ref SSvTrainGrowFunc[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTrainGrowFunc[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTrainGrowFunc();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTrainGrowFunc_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads beforePer, afterPer, money, isGreat and maxlv as ints, greatRate as a float, and a
	/// full nested afterCard through the SSvCardData reader, so one compose reply also runs all of
	/// the card keys.
	/// </summary>
	private static void ParseStruct_SSvTrainOrderData_Core(Dictionary<string, object> dictionary, ref SSvTrainOrderData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "beforePer", ref target.beforePer, ref stringBuilder);
		ParseInt(dictionary, "afterPer", ref target.afterPer, ref stringBuilder);
		ParseStruct_SSvCardData(dictionary, "afterCard", ref target.afterCard, ref stringBuilder);
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
		ParseInt(dictionary, "isGreat", ref target.isGreat, ref stringBuilder);
		ParseFloat(dictionary, "greatRate", ref target.greatRate, ref stringBuilder);
		ParseInt(dictionary, "maxlv", ref target.maxlv, ref stringBuilder);
	}

	/// <summary>
	/// CardComposeResponse reads order_train through this.
	/// </summary>
	public static void ParseStruct_SSvTrainOrderData(Dictionary<string, object> dictionary, string stName, ref SSvTrainOrderData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvTrainOrderData();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvTrainOrderData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Builds one SSvTrainOrderData per entry, each with its own complete card.
	/// </summary>
	public static void ParseStructArray_SSvTrainOrderData(Dictionary<string, object> dictionary, string stName, ref SSvTrainOrderData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTrainOrderData[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTrainOrderData();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTrainOrderData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two fields, id as int and name as text.
	/// </summary>
	private static void ParseStruct_SSvTreasureBox_Core(Dictionary<string, object> dictionary, ref SSvTreasureBox target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvTreasureBox.
	/// </summary>
	public static void ParseStruct_SSvTreasureBox(Dictionary<string, object> dictionary, string stName, ref SSvTreasureBox target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvTreasureBox();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvTreasureBox_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills treasure_box, the last list GetBaseDataResponse reads.
	/// </summary>
	public static void ParseStructArray_SSvTreasureBox(Dictionary<string, object> dictionary, string stName, ref SSvTreasureBox[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTreasureBox[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTreasureBox();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTreasureBox_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads effect_id and icon as ints and icon_name as text.
	/// </summary>
	private static void ParseStruct_SSvTreasureBoxIcon_Core(Dictionary<string, object> dictionary, ref SSvTreasureBoxIcon target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "effect_id", ref target.effect_id, ref stringBuilder);
		ParseInt(dictionary, "icon", ref target.icon, ref stringBuilder);
		ParseString(dictionary, "icon_name", ref target.icon_name, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvTreasureBoxIcon.
	/// </summary>
	public static void ParseStruct_SSvTreasureBoxIcon(Dictionary<string, object> dictionary, string stName, ref SSvTreasureBoxIcon target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvTreasureBoxIcon();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvTreasureBoxIcon_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills treasure_box_icon in GetBaseDataResponse.
	/// </summary>
	public static void ParseStructArray_SSvTreasureBoxIcon(Dictionary<string, object> dictionary, string stName, ref SSvTreasureBoxIcon[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTreasureBoxIcon[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTreasureBoxIcon();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTreasureBoxIcon_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, tag and val; a val sent as true becomes 1.
	/// </summary>
	private static void ParseStruct_SSvTutorialFlag_Core(Dictionary<string, object> dictionary, ref SSvTutorialFlag target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "tag", ref target.tag, ref stringBuilder);
		ParseInt(dictionary, "val", ref target.val, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvTutorialFlag.
	/// </summary>
	public static void ParseStruct_SSvTutorialFlag(Dictionary<string, object> dictionary, string stName, ref SSvTutorialFlag target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvTutorialFlag();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvTutorialFlag_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// TutorialLoadResponse reads flags through this.
	/// </summary>
	public static void ParseStructArray_SSvTutorialFlag(Dictionary<string, object> dictionary, string stName, ref SSvTutorialFlag[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTutorialFlag[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTutorialFlag();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTutorialFlag_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Two ints, tag and step.
	/// </summary>
	private static void ParseStruct_SSvTutorialStep_Core(Dictionary<string, object> dictionary, ref SSvTutorialStep target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "tag", ref target.tag, ref stringBuilder);
		ParseInt(dictionary, "step", ref target.step, ref stringBuilder);
	}

	/// <summary>
	/// Replace-then-fill wrapper for one SSvTutorialStep.
	/// </summary>
	public static void ParseStruct_SSvTutorialStep(Dictionary<string, object> dictionary, string stName, ref SSvTutorialStep target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvTutorialStep();
			Dictionary<string, object> subDictionary = (Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvTutorialStep_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reached through the tutorialSteps key of SSvPlayerBasicData.
	/// </summary>
	public static void ParseStructArray_SSvTutorialStep(Dictionary<string, object> dictionary, string stName, ref SSvTutorialStep[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			List<object> olist = (List<object>)dictionary[stName];
			target = new SSvTutorialStep[olist.Count];
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvTutorialStep();
				Dictionary<string, object> subDictionary = (Dictionary<string, object>)o;
				ParseStruct_SSvTutorialStep_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads no keys: the builder stays empty, nothing is logged, and the enumerator finishes on
	/// its first MoveNext without yielding a value.
	/// </summary>
	public static IEnumerator ParseClass_AdvViewEndResponse(Dictionary<string, object> dictionary, AdvViewEndResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AdvViewEndResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Parses the node_list tree, yields once, then logs; the caller needs two MoveNext calls, and
	/// the first one does all the conversion.
	/// </summary>
	public static IEnumerator ParseClass_AdvViewResponse(Dictionary<string, object> dictionary, AdvViewResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvStoryTopNode(dictionary, "node_list", ref target.node_list, ref stringBuilder);
		yield return null;
		// The prefix names the response, and each line in the builder is one missing key, so two
		// missing keys give two lines under one log entry.
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AdvViewResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields to read; the first MoveNext returns false straight away and the target is not
	/// touched.
	/// </summary>
	public static IEnumerator ParseClass_AutowordsEditResponse(Dictionary<string, object> dictionary, AutowordsEditResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AutowordsEditResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the awords array, yields once, then logs any warnings on the second MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_AutowordsListResponse(Dictionary<string, object> dictionary, AutowordsListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvAutoWord(dictionary, "awords", ref target.awords, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("AutowordsListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads boost_time as a long and boost_title as text with no yield, so a single MoveNext does
	/// everything and returns false.
	/// </summary>
	public static IEnumerator ParseClass_BoostItemUseResponse(Dictionary<string, object> dictionary, BoostItemUseResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseLong(dictionary, "boost_time", ref target.boost_time, ref stringBuilder);
		ParseString(dictionary, "boost_title", ref target.boost_title, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("BoostItemUseResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Three ints, is_success, money and cutinType, read in one step; a missing money key shows up
	/// as "CardAddonResponse: convert error money".
	/// </summary>
	public static IEnumerator ParseClass_CardAddonResponse(Dictionary<string, object> dictionary, CardAddonResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		ParseInt(dictionary, "money", ref target.money, ref stringBuilder);
		ParseInt(dictionary, "cutinType", ref target.cutinType, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardAddonResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the order_train object, which contains a full nested card, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CardComposeResponse(Dictionary<string, object> dictionary, CardComposeResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvTrainOrderData(dictionary, "order_train", ref target.order_train, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardComposeResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads evo_data with its nested recipe and nextData, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CardEvolveResponse(Dictionary<string, object> dictionary, CardEvolveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvEvoOrderData(dictionary, "evo_data", ref target.evo_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardEvolveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the card array and yields, then reads the equiped array and yields again, so the two
	/// lists are converted in separate steps of the caller's loop.
	/// </summary>
	public static IEnumerator ParseClass_CardListResponse(Dictionary<string, object> dictionary, CardListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvCardData(dictionary, "card", ref target.card, ref stringBuilder);
		yield return null;
		// The key is matched as written, "equiped", and fills target.equiped through the
		// SSvEquipData array reader.
		ParseStructArray_SSvEquipData(dictionary, "equiped", ref target.equiped, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in a single step; a null becomes 0 without a warning.
	/// </summary>
	public static IEnumerator ParseClass_CardLockResponse(Dictionary<string, object> dictionary, CardLockResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardLockResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads total_flora and total_rare_stone as ints in one step.
	/// </summary>
	public static IEnumerator ParseClass_CardSellResponse(Dictionary<string, object> dictionary, CardSellResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "total_flora", ref target.total_flora, ref stringBuilder);
		ParseInt(dictionary, "total_rare_stone", ref target.total_rare_stone, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CardSellResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in one step.
	/// </summary>
	public static IEnumerator ParseClass_ChatAddMemberResponse(Dictionary<string, object> dictionary, ChatAddMemberResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatAddMemberResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads key as text and room_list as a string array, then yields once; null room names stay
	/// null.
	/// </summary>
	public static IEnumerator ParseClass_ChatEntryResponse(Dictionary<string, object> dictionary, ChatEntryResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "key", ref target.key, ref stringBuilder);
		ParseStringArray(dictionary, "room_list", ref target.room_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatEntryResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in one step.
	/// </summary>
	public static IEnumerator ParseClass_ChatExitResponse(Dictionary<string, object> dictionary, ChatExitResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatExitResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads member_list as SSvFriendData entries, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ChatGetMemberListResponse(Dictionary<string, object> dictionary, ChatGetMemberListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvFriendData(dictionary, "member_list", ref target.member_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatGetMemberListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the chat_thread object, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ChatGroupRoomCreateResponse(Dictionary<string, object> dictionary, ChatGroupRoomCreateResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvChatThread(dictionary, "chat_thread", ref target.chat_thread, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatGroupRoomCreateResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_already_free as int, join_room as a long and message as text, all in one step.
	/// </summary>
	public static IEnumerator ParseClass_ChatGroupRoomJoinResponse(Dictionary<string, object> dictionary, ChatGroupRoomJoinResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_already_free", ref target.is_already_free, ref stringBuilder);
		ParseLong(dictionary, "join_room", ref target.join_room, ref stringBuilder);
		ParseString(dictionary, "message", ref target.message, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatGroupRoomJoinResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads chat_thread_list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ChatGroupRoomListResponse(Dictionary<string, object> dictionary, ChatGroupRoomListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvChatThread(dictionary, "chat_thread_list", ref target.chat_thread_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatGroupRoomListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the new_message object, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ChatNewMessageResponse(Dictionary<string, object> dictionary, ChatNewMessageResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvChatNewMessage(dictionary, "new_message", ref target.new_message, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatNewMessageResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads chat_record_list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ChatResponse(Dictionary<string, object> dictionary, ChatResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvChatRecord(dictionary, "chat_record_list", ref target.chat_record_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads black_list as an int array, then yields. An empty list gives a zero-length array,
	/// whereas a missing key keeps the old value and logs a warning.
	/// </summary>
	public static IEnumerator ParseClass_ChatStartResponse(Dictionary<string, object> dictionary, ChatStartResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "black_list", ref target.black_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ChatStartResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads limit_time as a long in one step.
	/// </summary>
	public static IEnumerator ParseClass_CommonAccountTransferPasswordRegistResponse(Dictionary<string, object> dictionary, CommonAccountTransferPasswordRegistResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseLong(dictionary, "limit_time", ref target.limit_time, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CommonAccountTransferPasswordRegistResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads account_id as text in one step; a numeric id arrives as its digits.
	/// </summary>
	public static IEnumerator ParseClass_CommonAccountTransferResponse(Dictionary<string, object> dictionary, CommonAccountTransferResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CommonAccountTransferResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads transfer_id as text and limit_time as a long in one step.
	/// </summary>
	public static IEnumerator ParseClass_CommonGetAccountTransferInfoResponse(Dictionary<string, object> dictionary, CommonGetAccountTransferInfoResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "transfer_id", ref target.transfer_id, ref stringBuilder);
		ParseLong(dictionary, "limit_time", ref target.limit_time, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CommonGetAccountTransferInfoResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the five URL texts and asset_bundle_ver as text, line_tgt and line_log as ints, and
	/// matching_key as text, all in one step; asset_bundle_ver stays text, so 3 arrives as "3".
	/// </summary>
	public static IEnumerator ParseClass_CommonGetUrlResponse(Dictionary<string, object> dictionary, CommonGetUrlResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "base_data_url", ref target.base_data_url, ref stringBuilder);
		ParseString(dictionary, "asset_bundle_url", ref target.asset_bundle_url, ref stringBuilder);
		ParseString(dictionary, "chat_url", ref target.chat_url, ref stringBuilder);
		ParseString(dictionary, "notice_url", ref target.notice_url, ref stringBuilder);
		ParseString(dictionary, "help_url", ref target.help_url, ref stringBuilder);
		ParseString(dictionary, "asset_bundle_ver", ref target.asset_bundle_ver, ref stringBuilder);
		ParseInt(dictionary, "line_tgt", ref target.line_tgt, ref stringBuilder);
		ParseInt(dictionary, "line_log", ref target.line_log, ref stringBuilder);
		ParseString(dictionary, "matching_key", ref target.matching_key, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CommonGetUrlResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads buy and free as ints in one step.
	/// </summary>
	public static IEnumerator ParseClass_CpInfoResponse(Dictionary<string, object> dictionary, CpInfoResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "buy", ref target.buy, ref stringBuilder);
		ParseInt(dictionary, "free", ref target.free, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CpInfoResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the dat object through the SSvPlayerDataFactory reader, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CraftItemCancelResponse(Dictionary<string, object> dictionary, CraftItemCancelResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataFactory(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftItemCancelResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads dat through the SSvPlayerDataFactory reader, like CraftItemCancelResponse, then yields
	/// once.
	/// </summary>
	public static IEnumerator ParseClass_CraftItemExecResponse(Dictionary<string, object> dictionary, CraftItemExecResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataFactory(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftItemExecResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the itemdat array, each entry with its nested recipe, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CraftItemListResponse(Dictionary<string, object> dictionary, CraftItemListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvGameDataFactoryItem(dictionary, "itemdat", ref target.itemdat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftItemListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads dat through the SSvPlayerDataCompleteFactory reader, which holds a factory and a
	/// single reward, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CraftItemReceiveResponse(Dictionary<string, object> dictionary, CraftItemReceiveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataCompleteFactory(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftItemReceiveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads dat through the SSvPlayerDataFactory reader, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CraftShopUpgradeExecResponse(Dictionary<string, object> dictionary, CraftShopUpgradeExecResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataFactory(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftShopUpgradeExecResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads dat through the SSvPlayerDataFactory reader, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_CraftShorteningResponse(Dictionary<string, object> dictionary, CraftShorteningResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerDataFactory(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("CraftShorteningResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads interrupt_id as longs and interrupt_reason as ints, yielding after each; the two
	/// lengths are not compared.
	/// </summary>
	public static IEnumerator ParseClass_DeckEditResponse(Dictionary<string, object> dictionary, DeckEditResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseLongArray(dictionary, "interrupt_id", ref target.interrupt_id, ref stringBuilder);
		yield return null;
		ParseIntArray(dictionary, "interrupt_reason", ref target.interrupt_reason, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("DeckEditResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads weapon_base_id as int and atk_speed and move_speed as floats in one step.
	/// </summary>
	public static IEnumerator ParseClass_DeckEquipedResponse(Dictionary<string, object> dictionary, DeckEquipedResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "weapon_base_id", ref target.weapon_base_id, ref stringBuilder);
		ParseFloat(dictionary, "atk_speed", ref target.atk_speed, ref stringBuilder);
		ParseFloat(dictionary, "move_speed", ref target.move_speed, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("DeckEquipedResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads event_data, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_EventRankingDataResponse(Dictionary<string, object> dictionary, EventRankingDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvEventData(dictionary, "event_data", ref target.event_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRankingDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads rank_list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_EventRankingListResponse(Dictionary<string, object> dictionary, EventRankingListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRankData(dictionary, "rank_list", ref target.rank_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRankingListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads reward_data, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_EventRankingRewardDataResponse(Dictionary<string, object> dictionary, EventRankingRewardDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRankRewardData(dictionary, "reward_data", ref target.reward_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRankingRewardDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads user_data with its next_reward array, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_EventRankingUserDataResponse(Dictionary<string, object> dictionary, EventRankingUserDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvRankUserData(dictionary, "user_data", ref target.user_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRankingUserDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads shop_data through the same SSvShopData reader as the shop list replies, then yields
	/// once.
	/// </summary>
	public static IEnumerator ParseClass_EventRewardListResponse(Dictionary<string, object> dictionary, EventRewardListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvShopData(dictionary, "shop_data", ref target.shop_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("EventRewardListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the dat object as SSvExtendLimit, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_ExtendLimitResponse(Dictionary<string, object> dictionary, ExtendLimitResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvExtendLimit(dictionary, "dat", ref target.dat, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("ExtendLimitResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads datas as an int array, then yields once; FriendDenyResponse reads the same key in the
	/// same way.
	/// </summary>
	public static IEnumerator ParseClass_FriendAcceptResponse(Dictionary<string, object> dictionary, FriendAcceptResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendAcceptResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads datas as an int array, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_FriendDenyResponse(Dictionary<string, object> dictionary, FriendDenyResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendDenyResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads datas as SSvFriendData objects rather than ints, then yields once; here the same key
	/// name carries a different shape than in FriendAcceptResponse.
	/// </summary>
	public static IEnumerator ParseClass_FriendListResponse(Dictionary<string, object> dictionary, FriendListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvFriendData(dictionary, "datas", ref target.datas, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads rets as an int array, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_FriendOfferResponse(Dictionary<string, object> dictionary, FriendOfferResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseIntArray(dictionary, "rets", ref target.rets, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("FriendOfferResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads thirty-two tables and yields after each, so the caller spreads the work over 33
	/// MoveNext calls: 32 that return true and a last one that logs and returns false. tips_list
	/// reuses the SSvActTutorial reader and card_model_list the SSvEquipModel reader.
	/// </summary>
	public static IEnumerator ParseClass_GetBaseDataResponse(Dictionary<string, object> dictionary, GetBaseDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvStageModel(dictionary, "stage_model_list", ref target.stage_model_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvActTutorial(dictionary, "act_tutorial_list", ref target.act_tutorial_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvSeqTutorial(dictionary, "seq_tutorial_list", ref target.seq_tutorial_list, ref stringBuilder);
		yield return null;
		// actor_parts_list, default_name and sv_def go through single-object readers, so each must
		// hold an object, not a list.
		ParseStruct_SSvActorParts(dictionary, "actor_parts_list", ref target.actor_parts_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvGameParam(dictionary, "game_param_list", ref target.game_param_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvText(dictionary, "text_list", ref target.text_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvCommonWindowData(dictionary, "common_window_list", ref target.common_window_list, ref stringBuilder);
		yield return null;
		ParseStruct_SSvDefaultName(dictionary, "default_name", ref target.default_name, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvSkill(dictionary, "skill_list", ref target.skill_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEffectParam(dictionary, "effect_list", ref target.effect_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEnemyAttack(dictionary, "enemy_attack_list", ref target.enemy_attack_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEnemy(dictionary, "enemy_list", ref target.enemy_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvActTutorial(dictionary, "tips_list", ref target.tips_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvAddon(dictionary, "equip_addon_list", ref target.equip_addon_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvAddonType(dictionary, "equip_addon_type_list", ref target.equip_addon_type_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvAddonSwitch(dictionary, "equip_addon_switch_type_list", ref target.equip_addon_switch_type_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEquipSeries(dictionary, "equip_series_list", ref target.equip_series_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvPlayerCombo(dictionary, "equip_attack", ref target.equip_attack, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvSkillAttack(dictionary, "skill_attack_list", ref target.skill_attack_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvPlayerRank(dictionary, "player_rank_list", ref target.player_rank_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvTreasureBoxIcon(dictionary, "treasure_box_icon", ref target.treasure_box_icon, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvNaviChara(dictionary, "navi_chara_list", ref target.navi_chara_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvTrainGrowFunc(dictionary, "equip_train_list", ref target.equip_train_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvShopType(dictionary, "shop_type_list", ref target.shop_type_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvCpImmediate(dictionary, "cp_immediate_list", ref target.cp_immediate_list, ref stringBuilder);
		yield return null;
		ParseStruct_SSvSvDef(dictionary, "sv_def", ref target.sv_def, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvMenuInfo(dictionary, "menu_list", ref target.menu_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEquipModel(dictionary, "card_model_list", ref target.card_model_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvFaceModel(dictionary, "face_model_list", ref target.face_model_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvHairModel(dictionary, "hair_model_list", ref target.hair_model_list, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvEnemyModel(dictionary, "enemy_model", ref target.enemy_model, ref stringBuilder);
		yield return null;
		ParseStructArray_SSvTreasureBox(dictionary, "treasure_box", ref target.treasure_box, ref stringBuilder);
		yield return null;
		// All thirty-two tables share one builder, so this single warning can list misses from any
		// table, each named only by its inner key.
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("GetBaseDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads state and yields, reads home_badge_data and yields, then reads server_time as a long
	/// and server_speed as an int in the final step.
	/// </summary>
	public static IEnumerator ParseClass_HomeResponse(Dictionary<string, object> dictionary, HomeResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerState(dictionary, "state", ref target.state, ref stringBuilder);
		yield return null;
		ParseStruct_SSvHomeBadge(dictionary, "home_badge_data", ref target.home_badge_data, ref stringBuilder);
		yield return null;
		ParseLong(dictionary, "server_time", ref target.server_time, ref stringBuilder);
		ParseInt(dictionary, "server_speed", ref target.server_speed, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("HomeResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the node_list story tree with the same reader as AdvViewResponse, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_HomeStoryResponse(Dictionary<string, object> dictionary, HomeStoryResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvStoryTopNode(dictionary, "node_list", ref target.node_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("HomeStoryResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads cp as an int in one step.
	/// </summary>
	public static IEnumerator ParseClass_IapCompleteIapPurchaseAppleResponse(Dictionary<string, object> dictionary, IapCompleteIapPurchaseAppleResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapCompleteIapPurchaseAppleResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads cp in one step, the same way as the Apple variant.
	/// </summary>
	public static IEnumerator ParseClass_IapCompleteIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, IapCompleteIapPurchaseGoogleResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "cp", ref target.cp, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapCompleteIapPurchaseGoogleResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; ends on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_IapConfirmIapUnderAgeResponse(Dictionary<string, object> dictionary, IapConfirmIapUnderAgeResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapConfirmIapUnderAgeResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_cp_buy in one step; a boolean true converts to 1.
	/// </summary>
	public static IEnumerator ParseClass_IapCpBuyCheckResponse(Dictionary<string, object> dictionary, IapCpBuyCheckResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_cp_buy", ref target.is_cp_buy, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapCpBuyCheckResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads product_list, each product with its own present list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_IapCpProductListResponse(Dictionary<string, object> dictionary, IapCpProductListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvCpProduct(dictionary, "product_list", ref target.product_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapCpProductListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; ends on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_IapStartIapPurchaseAppleResponse(Dictionary<string, object> dictionary, IapStartIapPurchaseAppleResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapStartIapPurchaseAppleResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields, like the Apple variant.
	/// </summary>
	public static IEnumerator ParseClass_IapStartIapPurchaseGoogleResponse(Dictionary<string, object> dictionary, IapStartIapPurchaseGoogleResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapStartIapPurchaseGoogleResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; the target is left untouched.
	/// </summary>
	public static IEnumerator ParseClass_IapUserAgeChangeExecResponse(Dictionary<string, object> dictionary, IapUserAgeChangeExecResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("IapUserAgeChangeExecResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; nothing is read or logged.
	/// </summary>
	public static IEnumerator ParseClass_LineRegistLineAccountResponse(Dictionary<string, object> dictionary, LineRegistLineAccountResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LineRegistLineAccountResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads login_bonus_data with its item_list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_LoginBonusResponse(Dictionary<string, object> dictionary, LoginBonusResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvLoginBonus(dictionary, "login_bonus_data", ref target.login_bonus_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LoginBonusResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads login_bonus_sp_list, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_LoginBonusSPResponse(Dictionary<string, object> dictionary, LoginBonusSPResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvLoginBonusSp(dictionary, "login_bonus_sp_list", ref target.login_bonus_sp_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LoginBonusSPResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Same shape as LoginBonusResponse: login_bonus_data, then one yield.
	/// </summary>
	public static IEnumerator ParseClass_LoginBonusViewResponse(Dictionary<string, object> dictionary, LoginBonusViewResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvLoginBonus(dictionary, "login_bonus_data", ref target.login_bonus_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LoginBonusViewResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the login object, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_LoginResponse(Dictionary<string, object> dictionary, LoginResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvLogin(dictionary, "login", ref target.login, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("LoginResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the whole room tree of stages, orders and objects, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_MatchingCreateRoomResponse(Dictionary<string, object> dictionary, MatchingCreateRoomResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvMatchingRoom(dictionary, "room", ref target.room, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingCreateRoomResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; ends on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_MatchingDeleteCurrentStatusResponse(Dictionary<string, object> dictionary, MatchingDeleteCurrentStatusResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingDeleteCurrentStatusResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads seven scalars and the bonus object in the first step, yields, then reads tower_lv and
	/// stp in the second. user_id is read as a long here, while SSvActor and SSvLogin read user_id
	/// as an int.
	/// </summary>
	public static IEnumerator ParseClass_MatchingFindCurrentStatusResponse(Dictionary<string, object> dictionary, MatchingFindCurrentStatusResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseLong(dictionary, "room_id", ref target.room_id, ref stringBuilder);
		ParseInt(dictionary, "dungeon_id", ref target.dungeon_id, ref stringBuilder);
		ParseInt(dictionary, "is_open", ref target.is_open, ref stringBuilder);
		ParseString(dictionary, "actor_name", ref target.actor_name, ref stringBuilder);
		ParseString(dictionary, "quest_name", ref target.quest_name, ref stringBuilder);
		ParseLong(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "reload_time", ref target.reload_time, ref stringBuilder);
		ParseStruct_SSvQuestBonus(dictionary, "bonus", ref target.bonus, ref stringBuilder);
		yield return null;
		ParseInt(dictionary, "tower_lv", ref target.tower_lv, ref stringBuilder);
		ParseInt(dictionary, "stp", ref target.stp, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingFindCurrentStatusResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads room_ids as a long array, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_MatchingFindRoomResponse(Dictionary<string, object> dictionary, MatchingFindRoomResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseLongArray(dictionary, "room_ids", ref target.room_ids, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("MatchingFindRoomResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads reward_data_list, then yields once; same shape as RingChangeShopBuyResponse.
	/// </summary>
	public static IEnumerator ParseClass_NormalShopBuyResponse(Dictionary<string, object> dictionary, NormalShopBuyResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRewardData(dictionary, "reward_data_list", ref target.reward_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("NormalShopBuyResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads shop_data, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_NormalShopListResponse(Dictionary<string, object> dictionary, NormalShopListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvShopData(dictionary, "shop_data", ref target.shop_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("NormalShopListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads account_id as text in one step.
	/// </summary>
	public static IEnumerator ParseClass_RegistAccountResponse(Dictionary<string, object> dictionary, RegistAccountResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseString(dictionary, "account_id", ref target.account_id, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("RegistAccountResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Driven by RingChangeShopBuyResponse.ParseResponse: the first MoveNext fills reward_data_list
	/// and yields, and the second logs any warnings and ends. If the key is missing,
	/// reward_data_list stays null, as the constructor set it.
	/// </summary>
	public static IEnumerator ParseClass_RingChangeShopBuyResponse(Dictionary<string, object> dictionary, RingChangeShopBuyResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvRewardData(dictionary, "reward_data_list", ref target.reward_data_list, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("RingChangeShopBuyResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Driven by RingChangeShopListResponse.ParseResponse; a missing shop_data key leaves the field
	/// null and logs "RingChangeShopListResponse: convert error shop_data".
	/// </summary>
	public static IEnumerator ParseClass_RingChangeShopListResponse(Dictionary<string, object> dictionary, RingChangeShopListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvShopData(dictionary, "shop_data", ref target.shop_data, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("RingChangeShopListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in one step.
	/// </summary>
	public static IEnumerator ParseClass_SetMainDeckResponse(Dictionary<string, object> dictionary, SetMainDeckResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("SetMainDeckResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads the flags array, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_TutorialLoadResponse(Dictionary<string, object> dictionary, TutorialLoadResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvTutorialFlag(dictionary, "flags", ref target.flags, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("TutorialLoadResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; ends on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_TutorialSaveResponse(Dictionary<string, object> dictionary, TutorialSaveResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("TutorialSaveResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// No fields; ends on the first MoveNext.
	/// </summary>
	public static IEnumerator ParseClass_TutorialStepResponse(Dictionary<string, object> dictionary, TutorialStepResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("TutorialStepResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads player_basic with its tutorial steps and two factories, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_UserBasicDataResponse(Dictionary<string, object> dictionary, UserBasicDataResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStruct_SSvPlayerBasicData(dictionary, "player_basic", ref target.player_basic, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("UserBasicDataResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads equip_param through the SSvActionEquip array reader, then yields once.
	/// </summary>
	public static IEnumerator ParseClass_UserEquipListResponse(Dictionary<string, object> dictionary, UserEquipListResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseStructArray_SSvActionEquip(dictionary, "equip_param", ref target.equip_param, ref stringBuilder);
		yield return null;
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("UserEquipListResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in one step.
	/// </summary>
	public static IEnumerator ParseClass_UserRecoverApResponse(Dictionary<string, object> dictionary, UserRecoverApResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("UserRecoverApResponse: " + stringBuilder.ToString());
		}
		yield break;
	}

	/// <summary>
	/// Reads is_success in one step; a null value becomes 0 with no warning, the same as an
	/// explicit 0.
	/// </summary>
	public static IEnumerator ParseClass_UserRenameResponse(Dictionary<string, object> dictionary, UserRenameResponse target)
	{
		StringBuilder stringBuilder = new StringBuilder();
		ParseInt(dictionary, "is_success", ref target.is_success, ref stringBuilder);
		if (stringBuilder.Length > 0) {
			Debug.LogWarning("UserRenameResponse: " + stringBuilder.ToString());
		}
		yield break;
	}
}
