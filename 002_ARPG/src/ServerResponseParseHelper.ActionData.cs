/*
 * Converts already-decoded server data, held as nested Dictionary<string, object> and List<object>
 * values, into SSv* records. For each record type, a private _Core method copies named keys into
 * fields through per-field parsers. Public wrappers look up one key in a parent dictionary and
 * feed the _Core method a single object, a flat list, or a list of lists. Nested records chain
 * through these wrappers: combos pull in attack arrays and enemy attacks pull in effect arrays.
 * Every call shares one StringBuilder, which gets a "convert error" line for each key a wrapper
 * cannot find, while a present key whose value has the wrong shape makes the casts throw
 * InvalidCastException.
 */
using System.Collections.Generic;
using System.Text;

public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Builds a one-dimensional SSvLoadingTip array from the list stored under stName, delegating
	/// each element to ParseStruct_SSvLoadingTip_Core; same pattern as the other ParseStructArray_
	/// methods below.
	/// </summary>
	public static void ParseStructArray_SSvLoadingTip(Dictionary<string, object> dictionary, string stName, ref SSvLoadingTip[] target, ref StringBuilder stringBuilder)
	{
		// Only the presence of the key is checked; a key mapped to null passes this test, casts to
		// a null list, and then fails on Count.
		if (dictionary.ContainsKey(stName))
		{
            // The value must be a List<object>, otherwise the cast throws InvalidCastException and
            // nothing is written to target.
            List<object> stArrayList = (List<object>)dictionary[stName];
            // The array is sized from the list, so an empty list yields a zero-length array rather
            // than null, and no error line is logged for it.
            target = new SSvLoadingTip[stArrayList.Count];
            // idx runs beside the foreach so each parsed element lands at the same position it had
            // in the list; a list of three dictionaries fills slots 0, 1 and 2.
            int idx = 0;
            foreach (var item in stArrayList)
            {
                // A fresh instance goes into the slot before the core parser runs, because the
                // core method writes through a ref to this exact slot.
                target[idx] = new SSvLoadingTip();
                // Each list element must itself be a dictionary of field name to value; any other
                // element type throws here, leaving earlier slots filled and later ones at their
                // defaults.
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Passing ref target[idx] lets the core parser write directly into the array
                // element, and the shared builder collects whatever the field parsers report.
                ParseStruct_SSvLoadingTip_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			// A missing key leaves target exactly as the caller passed it, possibly null, and only
			// records the key name in the log.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Builds a jagged SSvLoadingTip array from a list of lists; each inner list may have its own
	/// length, so [[a,b],[c]] gives target[0] of length 2 and target[1] of length 1.
	/// </summary>
	public static void ParseStructArrayArray_SSvLoadingTip(Dictionary<string, object> dictionary, string stName, ref SSvLoadingTip[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            // Only the outer dimension is allocated here; each row is created inside the loop once
            // its inner list's Count is known.
            target = new SSvLoadingTip[stArrayArrayList.Count][];
            int idx0 = 0;
            // The foreach variable type forces a cast of every outer element to List<object>, so a
            // non-list row throws InvalidCastException mid-way with earlier rows already built.
            foreach (List<object> item0 in stArrayArrayList)
            {
                // An empty inner list produces a zero-length row, not a null one.
                target[idx0] = new SSvLoadingTip[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvLoadingTip();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    // Same per-element path as the flat array version, with the ref pointing into
                    // row idx0 at column idx1.
                    ParseStruct_SSvLoadingTip_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                // idx1 starts again at 0 for each row, while idx0 advances once per inner list.
                idx0++;
            }
		}
		else
		{
			// As with the other wrappers, a missing key is logged and target keeps its previous
			// value.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills an SSvPlayerCombo from its dictionary; callers must pass the object's own dictionary,
	/// not the parent that contains it.
	/// </summary>
	private static void ParseStruct_SSvPlayerCombo_Core(Dictionary<string, object> dictionary, ref SSvPlayerCombo target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		// The combo sequence is an array of SSvPlayerAttack records, parsed through the attack
		// array wrapper defined further down, so a missing "combo" key lands in the same log.
		ParseStructArray_SSvPlayerAttack(dictionary, "combo", ref target.combo, ref stringBuilder);
		ParseStringArray(dictionary, "common", ref target.common, ref stringBuilder);
	}

	/// <summary>
	/// Resolves stName in the parent dictionary and parses that nested dictionary as one
	/// SSvPlayerCombo.
	/// </summary>
	public static void ParseStruct_SSvPlayerCombo(Dictionary<string, object> dictionary, string stName, ref SSvPlayerCombo target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            // target is replaced before parsing, so no field values from whatever target held on
            // entry carry into the result.
            target = new SSvPlayerCombo();
            // The value under stName must be a dictionary; a list or scalar here throws
            // InvalidCastException after target has already been replaced.
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvPlayerCombo_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Flat-array wrapper for combos; each list element is one combo dictionary, parsed in list
	/// order.
	/// </summary>
	public static void ParseStructArray_SSvPlayerCombo(Dictionary<string, object> dictionary, string stName, ref SSvPlayerCombo[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            target = new SSvPlayerCombo[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvPlayerCombo();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Each combo's own "combo" attack list is parsed recursively at this point, so
                // errors from nested attacks appear in the log interleaved with the outer ones.
                ParseStruct_SSvPlayerCombo_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged-array wrapper for combos, following the same row-by-row allocation as the loading tip
	/// version.
	/// </summary>
	public static void ParseStructArrayArray_SSvPlayerCombo(Dictionary<string, object> dictionary, string stName, ref SSvPlayerCombo[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvPlayerCombo[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                target[idx0] = new SSvPlayerCombo[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    // Each cell gets a new combo before its fields, including the nested attack
                    // array, are filled.
                    target[idx0][idx1] = new SSvPlayerCombo();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvPlayerCombo_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Copies one attack step's animation name, power values, collision, hit timing list and timing
	/// spans; field order here is only call order and does not depend on key order in the
	/// dictionary.
	/// </summary>
	private static void ParseStruct_SSvPlayerAttack_Core(Dictionary<string, object> dictionary, ref SSvPlayerAttack target, ref StringBuilder stringBuilder)
	{
		ParseString(dictionary, "anim", ref target.anim, ref stringBuilder);
		ParseFloat(dictionary, "power", ref target.power, ref stringBuilder);
		ParseFloat(dictionary, "just_power", ref target.just_power, ref stringBuilder);
		ParseInt(dictionary, "collision", ref target.collision, ref stringBuilder);
		// hit_time is a float array, so one attack can carry several timing values instead of a
		// single scalar.
		ParseFloatArray(dictionary, "hit_time", ref target.hit_time, ref stringBuilder);
		ParseFloat(dictionary, "blend_time", ref target.blend_time, ref stringBuilder);
		ParseFloat(dictionary, "just_time", ref target.just_time, ref stringBuilder);
		ParseFloat(dictionary, "just_span", ref target.just_span, ref stringBuilder);
		ParseFloat(dictionary, "combo_span", ref target.combo_span, ref stringBuilder);
	}

	/// <summary>
	/// Single-object wrapper for SSvPlayerAttack; unlike the array wrapper, it expects the key to
	/// map straight to one attack dictionary.
	/// </summary>
	public static void ParseStruct_SSvPlayerAttack(Dictionary<string, object> dictionary, string stName, ref SSvPlayerAttack target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            // Fresh instance first, so the result comes only from this dictionary.
            target = new SSvPlayerAttack();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvPlayerAttack_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Called from the combo core parser with key "combo", as well as directly; a combo with an
	/// empty list ends up with a zero-length attack array.
	/// </summary>
	public static void ParseStructArray_SSvPlayerAttack(Dictionary<string, object> dictionary, string stName, ref SSvPlayerAttack[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            // Length matches the source list exactly; no capacity is reserved for later steps.
            target = new SSvPlayerAttack[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvPlayerAttack();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Each attack dictionary goes through the same core method as the single-object
                // wrapper, so both paths read identical keys.
                ParseStruct_SSvPlayerAttack_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged attack wrapper: the outer list holds rows and each row holds attack dictionaries.
	/// </summary>
	public static void ParseStructArrayArray_SSvPlayerAttack(Dictionary<string, object> dictionary, string stName, ref SSvPlayerAttack[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvPlayerAttack[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                // Row length comes from item0.Count, so rows may differ in size.
                target[idx0] = new SSvPlayerAttack[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvPlayerAttack();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvPlayerAttack_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills an SSvEnemy from a flat set of keys, mostly ints, floats and animation-name strings,
	/// plus one nested vector; each key is handled independently by its field parser.
	/// </summary>
	private static void ParseStruct_SSvEnemy_Core(Dictionary<string, object> dictionary, ref SSvEnemy target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseString(dictionary, "data", ref target.data, ref stringBuilder);
		ParseFloat(dictionary, "scale", ref target.scale, ref stringBuilder);
		ParseInt(dictionary, "ai", ref target.ai, ref stringBuilder);
		ParseInt(dictionary, "attack_select", ref target.attack_select, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseFloat(dictionary, "counter", ref target.counter, ref stringBuilder);
		ParseFloat(dictionary, "move", ref target.move, ref stringBuilder);
		ParseFloat(dictionary, "turn", ref target.turn, ref stringBuilder);
		ParseInt(dictionary, "guard_lv", ref target.guard_lv, ref stringBuilder);
		ParseInt(dictionary, "fire_lv", ref target.fire_lv, ref stringBuilder);
		ParseInt(dictionary, "def", ref target.def, ref stringBuilder);
		ParseInt(dictionary, "mdef", ref target.mdef, ref stringBuilder);
		ParseFloat(dictionary, "shield", ref target.shield, ref stringBuilder);
		ParseFloat(dictionary, "mshield", ref target.mshield, ref stringBuilder);
		ParseFloat(dictionary, "distance", ref target.distance, ref stringBuilder);
		ParseFloat(dictionary, "start_dist", ref target.start_dist, ref stringBuilder);
		ParseInt(dictionary, "yoroke", ref target.yoroke, ref stringBuilder);
		ParseInt(dictionary, "hate", ref target.hate, ref stringBuilder);
		ParseInt(dictionary, "down_damage", ref target.down_damage, ref stringBuilder);
		ParseFloat(dictionary, "down_time", ref target.down_time, ref stringBuilder);
		ParseFloat(dictionary, "damage_time", ref target.damage_time, ref stringBuilder);
		ParseInt(dictionary, "attw", ref target.attw, ref stringBuilder);
		ParseInt(dictionary, "atts", ref target.atts, ref stringBuilder);
		ParseFloat(dictionary, "attnc", ref target.attnc, ref stringBuilder);
		ParseFloat(dictionary, "attwc", ref target.attwc, ref stringBuilder);
		ParseFloat(dictionary, "attsc", ref target.attsc, ref stringBuilder);
		ParseFloat(dictionary, "stiff_rate", ref target.stiff_rate, ref stringBuilder);
		ParseFloat(dictionary, "stiff_time", ref target.stiff_time, ref stringBuilder);
		ParseFloat(dictionary, "poison_rate", ref target.poison_rate, ref stringBuilder);
		ParseFloat(dictionary, "poison_time", ref target.poison_time, ref stringBuilder);
		// The animation-name strings are read one per state, with no check here that they are
		// non-empty.
		ParseString(dictionary, "anim_walk", ref target.anim_walk, ref stringBuilder);
		ParseString(dictionary, "anim_guard", ref target.anim_guard, ref stringBuilder);
		ParseString(dictionary, "anim_damaged", ref target.anim_damaged, ref stringBuilder);
		ParseString(dictionary, "anim_dead", ref target.anim_dead, ref stringBuilder);
		// collider_size is the only nested record in the enemy; it goes through the SSvVec3
		// single-object wrapper, so the key must map to a dictionary, and if it is missing a
		// "convert error collider_size" line is logged and the field keeps the value of the fresh
		// enemy.
		ParseStruct_SSvVec3(dictionary, "collider_size", ref target.collider_size, ref stringBuilder);
		ParseFloat(dictionary, "collider_center_z", ref target.collider_center_z, ref stringBuilder);
		ParseFloat(dictionary, "model_offset_y", ref target.model_offset_y, ref stringBuilder);
		ParseFloat(dictionary, "skill_down_rate", ref target.skill_down_rate, ref stringBuilder);
		ParseFloat(dictionary, "move_anim_distance", ref target.move_anim_distance, ref stringBuilder);
		ParseInt(dictionary, "boss", ref target.boss, ref stringBuilder);
		ParseFloat(dictionary, "wander", ref target.wander, ref stringBuilder);
		ParseInt(dictionary, "find_angle", ref target.find_angle, ref stringBuilder);
		ParseFloat(dictionary, "miss_time", ref target.miss_time, ref stringBuilder);
		// Keys with leading underscores, such as "__de" and "__ai", are read exactly as spelled;
		// the key string has to match the server payload character for character.
		ParseInt(dictionary, "__de", ref target.__de, ref stringBuilder);
		ParseInt(dictionary, "counter_prob", ref target.counter_prob, ref stringBuilder);
		ParseString(dictionary, "anim_idle", ref target.anim_idle, ref stringBuilder);
		ParseString(dictionary, "anim_find", ref target.anim_find, ref stringBuilder);
		ParseString(dictionary, "anim_down", ref target.anim_down, ref stringBuilder);
		ParseString(dictionary, "anim_stiff", ref target.anim_stiff, ref stringBuilder);
		ParseInt(dictionary, "__ai", ref target.__ai, ref stringBuilder);
		ParseFloat(dictionary, "hpb_vpos", ref target.hpb_vpos, ref stringBuilder);
		ParseInt(dictionary, "attr", ref target.attr, ref stringBuilder);
		// The three def_ values are separate floats per weapon kind, each read under its own key.
		ParseFloat(dictionary, "def_sword", ref target.def_sword, ref stringBuilder);
		ParseFloat(dictionary, "def_hammer", ref target.def_hammer, ref stringBuilder);
		ParseFloat(dictionary, "def_stick", ref target.def_stick, ref stringBuilder);
	}

	/// <summary>
	/// Single-enemy wrapper; the nested dictionary under stName is parsed into a newly created
	/// SSvEnemy.
	/// </summary>
	public static void ParseStruct_SSvEnemy(Dictionary<string, object> dictionary, string stName, ref SSvEnemy target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            // Replacing target first means a failed cast on the next line still leaves target as a
            // fresh, unparsed enemy rather than the caller's old one.
            target = new SSvEnemy();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvEnemy_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Enemy list wrapper; each element is a full enemy dictionary, so a long list repeats the
	/// whole enemy core parse for each entry.
	/// </summary>
	public static void ParseStructArray_SSvEnemy(Dictionary<string, object> dictionary, string stName, ref SSvEnemy[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            // An element count of zero gives an empty enemy array and no log entry, which differs
            // from the missing-key case.
            List<object> stArrayList = (List<object>)dictionary[stName];
            target = new SSvEnemy[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvEnemy();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Errors inside one enemy do not stop the loop; later enemies are still parsed and
                // their messages follow in the same builder.
                ParseStruct_SSvEnemy_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged enemy wrapper, grouping enemy dictionaries into rows by the nesting of the source
	/// lists.
	/// </summary>
	public static void ParseStructArrayArray_SSvEnemy(Dictionary<string, object> dictionary, string stName, ref SSvEnemy[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvEnemy[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                // The row is allocated before any of its enemies are parsed, so an exception
                // part-way leaves the remaining cells in the row at their defaults.
                target[idx0] = new SSvEnemy[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvEnemy();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvEnemy_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills an SSvEnemyAttack: ids, animation names, timings, power and status values, projectile
	/// settings with the b_ prefix, and a nested list of effects.
	/// </summary>
	private static void ParseStruct_SSvEnemyAttack_Core(Dictionary<string, object> dictionary, ref SSvEnemyAttack target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		// next_id is stored as a plain int; nothing in this parser links it to another attack or
		// checks that it exists.
		ParseInt(dictionary, "next_id", ref target.next_id, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseInt(dictionary, "style", ref target.style, ref stringBuilder);
		ParseInt(dictionary, "nocoli", ref target.nocoli, ref stringBuilder);
		ParseString(dictionary, "anime", ref target.anime, ref stringBuilder);
		ParseString(dictionary, "pre_anim", ref target.pre_anim, ref stringBuilder);
		ParseFloat(dictionary, "pre_time", ref target.pre_time, ref stringBuilder);
		ParseString(dictionary, "stiff_anim", ref target.stiff_anim, ref stringBuilder);
		ParseFloat(dictionary, "stiff_time", ref target.stiff_time, ref stringBuilder);
		ParseFloat(dictionary, "interval", ref target.interval, ref stringBuilder);
		ParseFloat(dictionary, "distance", ref target.distance, ref stringBuilder);
		ParseFloat(dictionary, "dist_near", ref target.dist_near, ref stringBuilder);
		ParseInt(dictionary, "power", ref target.power, ref stringBuilder);
		ParseInt(dictionary, "mpower", ref target.mpower, ref stringBuilder);
		ParseInt(dictionary, "status", ref target.status, ref stringBuilder);
		ParseInt(dictionary, "stat_rate", ref target.stat_rate, ref stringBuilder);
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "attribute", ref target.attribute, ref stringBuilder);
		// "__effect" is parsed through the effect array wrapper below, so a missing key logs
		// "convert error __effect" and leaves the field at the fresh attack's default.
		ParseStructArray_SSvEnemyAttackEffect(dictionary, "__effect", ref target.__effect, ref stringBuilder);
		// time and collision are read as arrays, so they can hold several entries where other
		// fields hold one scalar.
		ParseFloatArray(dictionary, "time", ref target.time, ref stringBuilder);
		ParseIntArray(dictionary, "collision", ref target.collision, ref stringBuilder);
		ParseFloat(dictionary, "b_speed", ref target.b_speed, ref stringBuilder);
		ParseFloat(dictionary, "b_homing", ref target.b_homing, ref stringBuilder);
		ParseFloat(dictionary, "b_vy", ref target.b_vy, ref stringBuilder);
		ParseFloat(dictionary, "b_ay", ref target.b_ay, ref stringBuilder);
		// Projectile count and angle are ints while speed, homing and vertical motion are floats;
		// each uses the parser matching its field type.
		ParseInt(dictionary, "b_num", ref target.b_num, ref stringBuilder);
		ParseInt(dictionary, "b_ang", ref target.b_ang, ref stringBuilder);
		ParseInt(dictionary, "__g", ref target.__g, ref stringBuilder);
		ParseInt(dictionary, "penetrable", ref target.penetrable, ref stringBuilder);
	}

	/// <summary>
	/// Single enemy-attack wrapper; builds a new SSvEnemyAttack and fills it from the dictionary
	/// under stName.
	/// </summary>
	public static void ParseStruct_SSvEnemyAttack(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttack target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            target = new SSvEnemyAttack();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvEnemyAttack_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Enemy-attack list wrapper; each attack's own effect list is parsed inside the core call for
	/// that element.
	/// </summary>
	public static void ParseStructArray_SSvEnemyAttack(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttack[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            target = new SSvEnemyAttack[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvEnemyAttack();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // The nested "__effect" array is rebuilt for every attack, so two attacks never
                // share an effect array built here.
                ParseStruct_SSvEnemyAttack_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged enemy-attack wrapper, following the same row-then-cell allocation as the other jagged
	/// parsers.
	/// </summary>
	public static void ParseStructArrayArray_SSvEnemyAttack(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttack[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvEnemyAttack[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                target[idx0] = new SSvEnemyAttack[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    // Cell is replaced with a new attack before its fields and effects are parsed
                    // into it.
                    target[idx0][idx1] = new SSvEnemyAttack();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvEnemyAttack_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills one SSvEnemyAttackEffect from three keys: a float delay, a string origin, and an int
	/// under "__e".
	/// </summary>
	private static void ParseStruct_SSvEnemyAttackEffect_Core(Dictionary<string, object> dictionary, ref SSvEnemyAttackEffect target, ref StringBuilder stringBuilder)
	{
		ParseFloat(dictionary, "delay", ref target.delay, ref stringBuilder);
		ParseString(dictionary, "origin", ref target.origin, ref stringBuilder);
		ParseInt(dictionary, "__e", ref target.__e, ref stringBuilder);
	}

	/// <summary>
	/// Single-effect wrapper; the ParseStruct_SSvEnemyAttack_Core path uses the array wrapper
	/// instead.
	/// </summary>
	public static void ParseStruct_SSvEnemyAttackEffect(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttackEffect target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            target = new SSvEnemyAttackEffect();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvEnemyAttackEffect_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Used by the enemy attack core parser under "__effect"; each element must be a dictionary
	/// with the three effect keys.
	/// </summary>
	public static void ParseStructArray_SSvEnemyAttackEffect(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttackEffect[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            // Effect count equals the list length; an attack with no effects gets an empty array
            // when the key is present.
            target = new SSvEnemyAttackEffect[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvEnemyAttackEffect();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // The ref into the array slot lets the effect core write delay, origin and "__e"
                // straight into the element.
                ParseStruct_SSvEnemyAttackEffect_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged effect wrapper, for payloads that group effects into a list of lists.
	/// </summary>
	public static void ParseStructArrayArray_SSvEnemyAttackEffect(Dictionary<string, object> dictionary, string stName, ref SSvEnemyAttackEffect[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvEnemyAttackEffect[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                // Each row is sized from its own inner list.
                target[idx0] = new SSvEnemyAttackEffect[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvEnemyAttackEffect();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvEnemyAttackEffect_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills SSvActorParts with one string array of initial models and four int arrays for face and
	/// hair choices split by male and female.
	/// </summary>
	private static void ParseStruct_SSvActorParts_Core(Dictionary<string, object> dictionary, ref SSvActorParts target, ref StringBuilder stringBuilder)
	{
		// The model list is a string array while the face and hair lists are int arrays; each key
		// is read by the parser matching that element type.
		ParseStringArray(dictionary, "init_model", ref target.init_model, ref stringBuilder);
		ParseIntArray(dictionary, "male_face", ref target.male_face, ref stringBuilder);
		ParseIntArray(dictionary, "female_face", ref target.female_face, ref stringBuilder);
		ParseIntArray(dictionary, "male_hair", ref target.male_hair, ref stringBuilder);
		ParseIntArray(dictionary, "female_hair", ref target.female_hair, ref stringBuilder);
	}

	/// <summary>
	/// Single-object wrapper for actor parts, creating a new record before reading the nested
	/// dictionary.
	/// </summary>
	public static void ParseStruct_SSvActorParts(Dictionary<string, object> dictionary, string stName, ref SSvActorParts target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            target = new SSvActorParts();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvActorParts_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Actor-parts list wrapper; each element is parsed independently and stored at its list
	/// position.
	/// </summary>
	public static void ParseStructArray_SSvActorParts(Dictionary<string, object> dictionary, string stName, ref SSvActorParts[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            target = new SSvActorParts[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvActorParts();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Each element's five arrays are built by the core method, so the arrays in one
                // element are never those of another element.
                ParseStruct_SSvActorParts_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged actor-parts wrapper with rows allocated from each inner list's count.
	/// </summary>
	public static void ParseStructArrayArray_SSvActorParts(Dictionary<string, object> dictionary, string stName, ref SSvActorParts[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvActorParts[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                target[idx0] = new SSvActorParts[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvActorParts();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvActorParts_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills an SSvRewardData: type, name, standard id and count, one nested item, a card list,
	/// flag ints, and two model and texture name pairs.
	/// </summary>
	private static void ParseStruct_SSvRewardData_Core(Dictionary<string, object> dictionary, ref SSvRewardData target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		// "item" is a single nested object parsed by the SSvItemData wrapper, so the key must map
		// to a dictionary; if it is missing only that field is skipped and a line is logged.
		ParseStruct_SSvItemData(dictionary, "item", ref target.item, ref stringBuilder);
		// "card_list" goes through the SSvCardData array wrapper, which expects a list under that
		// key.
		ParseStructArray_SSvCardData(dictionary, "card_list", ref target.card_list, ref stringBuilder);
		// is_new, is_in_present_box and model_flag are read as ints rather than bools, so callers
		// compare them numerically.
		ParseInt(dictionary, "is_new", ref target.is_new, ref stringBuilder);
		ParseInt(dictionary, "is_in_present_box", ref target.is_in_present_box, ref stringBuilder);
		ParseInt(dictionary, "model_flag", ref target.model_flag, ref stringBuilder);
		ParseString(dictionary, "model1", ref target.model1, ref stringBuilder);
		ParseString(dictionary, "tex1", ref target.tex1, ref stringBuilder);
		ParseString(dictionary, "model2", ref target.model2, ref stringBuilder);
		ParseString(dictionary, "tex2", ref target.tex2, ref stringBuilder);
	}

	/// <summary>
	/// Single reward wrapper; replaces target with a new reward and parses the dictionary under
	/// stName into it.
	/// </summary>
	public static void ParseStruct_SSvRewardData(Dictionary<string, object> dictionary, string stName, ref SSvRewardData target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            target = new SSvRewardData();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvRewardData_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Reward list wrapper; each element carries its own nested item and card list, which are
	/// parsed as part of that element.
	/// </summary>
	public static void ParseStructArray_SSvRewardData(Dictionary<string, object> dictionary, string stName, ref SSvRewardData[] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayList = (List<object>)dictionary[stName];
            target = new SSvRewardData[stArrayList.Count];
            int idx = 0;
            foreach (var item in stArrayList)
            {
                target[idx] = new SSvRewardData();
                Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item;
                // Nested item and card parsing for this reward happen inside this call, before the
                // loop moves to the next reward.
                ParseStruct_SSvRewardData_Core(tempDictionary, ref target[idx], ref stringBuilder);
                idx++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Jagged reward wrapper, grouping reward dictionaries into rows that follow the source list
	/// nesting.
	/// </summary>
	public static void ParseStructArrayArray_SSvRewardData(Dictionary<string, object> dictionary, string stName, ref SSvRewardData[][] target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            List<object> stArrayArrayList = (List<object>)dictionary[stName];
            target = new SSvRewardData[stArrayArrayList.Count][];
            int idx0 = 0;
            foreach (List<object> item0 in stArrayArrayList)
            {
                // Row length is taken from the inner list, so rows may hold different numbers of
                // rewards.
                target[idx0] = new SSvRewardData[item0.Count];
                int idx1 = 0;
                foreach (var item1 in item0)
                {
                    target[idx0][idx1] = new SSvRewardData();
                    Dictionary<string, object> tempDictionary = (Dictionary<string, object>)item1;
                    ParseStruct_SSvRewardData_Core(tempDictionary, ref target[idx0][idx1], ref stringBuilder);
                    idx1++;
                }
                idx0++;
            }
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	

	/// <summary>
	/// Fills an SSvTrainGrowFunc from an int type and three int arrays named rate, exp and price;
	/// this parser does not check that the three arrays have matching lengths.
	/// </summary>
	private static void ParseStruct_SSvTrainGrowFunc_Core(Dictionary<string, object> dictionary, ref SSvTrainGrowFunc target, ref StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseIntArray(dictionary, "rate", ref target.rate, ref stringBuilder);
		ParseIntArray(dictionary, "exp", ref target.exp, ref stringBuilder);
		ParseIntArray(dictionary, "price", ref target.price, ref stringBuilder);
	}

	/// <summary>
	/// Single-object wrapper for SSvTrainGrowFunc; like the others, it logs and returns on a
	/// missing key, leaving target untouched.
	/// </summary>
	public static void ParseStruct_SSvTrainGrowFunc(Dictionary<string, object> dictionary, string stName, ref SSvTrainGrowFunc target, ref StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName))
		{
            // The record is rebuilt from scratch, so nothing from the previous value of target
            // survives the parse.
            target = new SSvTrainGrowFunc();
            Dictionary<string, object> tempDictionary = (Dictionary<string, object>)dictionary[stName];
            ParseStruct_SSvTrainGrowFunc_Core(tempDictionary, ref target, ref stringBuilder);
		}
		else
		{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
}
