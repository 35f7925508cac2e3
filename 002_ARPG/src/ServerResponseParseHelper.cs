public partial class ServerResponseParseHelper
{
	/// <summary>
	/// Replaces target with a new array holding one SSvChatNewMessage per entry of the list stored
	/// under stName, and fills each entry through ParseStruct_SSvChatNewMessage_Core. If the key is
	/// missing, it writes a line to the log and the caller's previous array stays in place.
	/// Example: a list of three message dictionaries yields a three-element array in the same order
	/// as the list.
	/// </summary>
	public static void ParseStructArray_SSvChatNewMessage(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvChatNewMessage[] target, ref System.Text.StringBuilder stringBuilder)
	{
		// ContainsKey is the only guard. A present key whose value is not a List<object> still
		// reaches the cast below and throws InvalidCastException instead of being logged.
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			// The array is sized from Count before the loop, so index can never run past the end.
			// An empty list gives a zero-length array and, unlike a missing key, writes nothing to
			// the log.
			target = new SSvChatNewMessage[olist.Count];
			
			// index is kept by hand because foreach over a List gives no position. It moves on
			// only after the current slot has been filled.
			int index = 0;
			foreach (object o in olist) {
				// Each slot gets its own fresh instance so the core parser writes into that
				// element alone and starts from the type's defaults.
				target[index] = new SSvChatNewMessage();
				// Each list entry must itself be a dictionary of fields. An entry of any other
				// non-null type throws here, aborts the rest of the loop and leaves target partly
				// filled, because target was already replaced above.
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				// Passing ref target[index] lets the core write straight into the array slot.
				// Every element shares the one stringBuilder, so errors from all elements land in
				// a single log with no element index attached.
				ParseStruct_SSvChatNewMessage_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			// Only the bare key name is logged, not the path of parents above it, so the same name
			// under different parents produces identical lines.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Builds a jagged array from a list of lists: the outer list sets the row count and each inner
	/// list sets the length of its own row. Example: [[m1, m2], [], [m3]] gives three rows of
	/// length 2, 0 and 1.
	/// </summary>
	public static void ParseStructArrayArray_SSvChatNewMessage(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvChatNewMessage[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			// Only the outer dimension is known at this point. Each row is allocated inside the
			// loop once its inner list is seen, which is what lets rows differ in length.
			target = new SSvChatNewMessage[olist.Count][];
			
			int index = 0;
			// The typed foreach casts every outer entry to List<object>. An entry of another type
			// throws InvalidCastException rather than being skipped, and rows already built stay
			// in target.
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvChatNewMessage[olistList.Count];
				
				// subIndex restarts at zero for every row, while index moves on only after the
				// whole row is filled.
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvChatNewMessage();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					// Uses the same core parser as the one-dimensional form, so an element is
					// filled the same way in either shape.
					ParseStruct_SSvChatNewMessage_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			// When the key is missing, neither dimension is reallocated, and target keeps whatever
			// jagged array or null the caller passed in.
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads the three coordinates under the fixed keys x, y and z with one ParseFloat call each,
	/// all writing into the same target and log. Example: {x: 1.5, y: 0, z: -2} is read in that
	/// order into target.x, target.y and target.z. An exception in one call stops the calls after
	/// it.
	/// </summary>
	private static void ParseStruct_SSvVec3_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvVec3 target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseFloat(dictionary, "x", ref target.x, ref stringBuilder);
		ParseFloat(dictionary, "y", ref target.y, ref stringBuilder);
		ParseFloat(dictionary, "z", ref target.z, ref stringBuilder);
	}

	/// <summary>
	/// Wrapper for a single nested value: it checks the key in the parent, resets target, casts the
	/// value to a dictionary and hands it to the core reader. The core does all the field work.
	/// </summary>
	public static void ParseStruct_SSvVec3(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvVec3 target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			// target is reset before reading, so any field the core leaves unassigned holds the
			// type's default rather than a value carried over from the target the caller passed
			// in.
			target = new SSvVec3();
			// The value under stName must be a Dictionary<string, object>. Any other type throws
			// InvalidCastException after target has already been reset.
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvVec3_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// List form for SSvVec3: each entry becomes one element in list order. Example: two coordinate
	/// dictionaries produce a two-element array.
	/// </summary>
	public static void ParseStructArray_SSvVec3(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvVec3[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvVec3[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvVec3();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvVec3_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvVec3. Example: [[p1, p2, p3], [p4]] gives target[0] with three elements
	/// and target[1] with one, each row in the order of its inner list.
	/// </summary>
	public static void ParseStructArrayArray_SSvVec3(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvVec3[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvVec3[olist.Count][];
			
			int index = 0;
			// Each outer entry must be a list. A dictionary placed directly in the outer list
			// throws here instead of being read as a single-element row.
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvVec3[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvVec3();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvVec3_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills two string arrays from the keys male and female with separate ParseStringArray calls.
	/// The two arrays are read independently, and nothing here checks that their sizes match.
	/// </summary>
	private static void ParseStruct_SSvDefaultName_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvDefaultName target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseStringArray(dictionary, "male", ref target.male, ref stringBuilder);
		ParseStringArray(dictionary, "female", ref target.female, ref stringBuilder);
	}

	/// <summary>
	/// Same wrapper shape as the SSvVec3 one: key check, reset, cast, then the core reader.
	/// </summary>
	public static void ParseStruct_SSvDefaultName(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDefaultName target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvDefaultName();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvDefaultName_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Produces one SSvDefaultName per list entry. Each entry carries its own male and female
	/// arrays.
	/// </summary>
	public static void ParseStructArray_SSvDefaultName(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDefaultName[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDefaultName[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvDefaultName();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvDefaultName_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvDefaultName. Row lengths follow the inner lists, and a missing key leaves
	/// target untouched.
	/// </summary>
	public static void ParseStructArrayArray_SSvDefaultName(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDefaultName[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDefaultName[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvDefaultName[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvDefaultName();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvDefaultName_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads eight keys in a fixed order and mixes scalar readers with one nested struct. The
	/// nested recipe goes through a wrapper that does its own key check, so a missing
	/// up_grade_recipe adds a line to the same log and the remaining keys are still read.
	/// </summary>
	private static void ParseStruct_SSvPlayerDataFactory_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvPlayerDataFactory target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "type", ref target.type, ref stringBuilder);
		ParseInt(dictionary, "lv", ref target.lv, ref stringBuilder);
		ParseInt(dictionary, "can_up_grade", ref target.can_up_grade, ref stringBuilder);
		ParseString(dictionary, "create_name", ref target.create_name, ref stringBuilder);
		ParseInt(dictionary, "create_num", ref target.create_num, ref stringBuilder);
		// create_end_time uses ParseLong, unlike the int fields around it. Because the value is
		// passed by ref, the field type must match the reader exactly.
		ParseLong(dictionary, "create_end_time", ref target.create_end_time, ref stringBuilder);
		// The parent dictionary is passed with a key name here, not a sub-dictionary, because the
		// called wrapper does the lookup, the reset and the cast itself.
		ParseStruct_SSvGameDataRecipeData(dictionary, "up_grade_recipe", ref target.up_grade_recipe, ref stringBuilder);
		// std_id is read after the nested recipe. If the recipe value fails its dictionary cast,
		// the exception escapes before std_id is read.
		ParseInt(dictionary, "std_id", ref target.std_id, ref stringBuilder);
	}

	/// <summary>
	/// Single-value wrapper for SSvPlayerDataFactory. The reset here also resets the nested recipe
	/// before the core reads it.
	/// </summary>
	public static void ParseStruct_SSvPlayerDataFactory(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataFactory target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvPlayerDataFactory();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvPlayerDataFactory_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Produces one SSvPlayerDataFactory per list entry. Each entry runs the full core, including
	/// its nested recipe lookup.
	/// </summary>
	public static void ParseStructArray_SSvPlayerDataFactory(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataFactory[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvPlayerDataFactory[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvPlayerDataFactory();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvPlayerDataFactory_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvPlayerDataFactory. A nested recipe error in any element is logged under
	/// the bare key up_grade_recipe, with no row or column attached.
	/// </summary>
	public static void ParseStructArrayArray_SSvPlayerDataFactory(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvPlayerDataFactory[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvPlayerDataFactory[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvPlayerDataFactory[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvPlayerDataFactory();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvPlayerDataFactory_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads two ints and two int arrays. mat_ids and mat_nums are filled by separate ParseIntArray
	/// calls, so nothing here ties position i in one to position i in the other or checks that
	/// their lengths agree.
	/// </summary>
	private static void ParseStruct_SSvGameDataRecipeData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvGameDataRecipeData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "create_time", ref target.create_time, ref stringBuilder);
		ParseInt(dictionary, "price", ref target.price, ref stringBuilder);
		ParseIntArray(dictionary, "mat_ids", ref target.mat_ids, ref stringBuilder);
		ParseIntArray(dictionary, "mat_nums", ref target.mat_nums, ref stringBuilder);
	}

	/// <summary>
	/// The factory core also calls this wrapper for its up_grade_recipe field, so any change to its
	/// missing-key handling changes factory parsing as well.
	/// </summary>
	public static void ParseStruct_SSvGameDataRecipeData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvGameDataRecipeData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvGameDataRecipeData();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvGameDataRecipeData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// List form for SSvGameDataRecipeData. It follows the same sizing and casting rules as the
	/// other list parsers in this class.
	/// </summary>
	public static void ParseStructArray_SSvGameDataRecipeData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvGameDataRecipeData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvGameDataRecipeData[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvGameDataRecipeData();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvGameDataRecipeData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvGameDataRecipeData. Each inner list becomes one row whose length matches
	/// that list.
	/// </summary>
	public static void ParseStructArrayArray_SSvGameDataRecipeData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvGameDataRecipeData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvGameDataRecipeData[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvGameDataRecipeData[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvGameDataRecipeData();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvGameDataRecipeData_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// The core body reads no keys, so a parsed SSvDeckList is just a newly constructed instance.
	/// Whatever the sub-dictionary holds is ignored, although the wrappers still cast it and throw
	/// if it is not a dictionary.
	/// </summary>
	private static void ParseStruct_SSvDeckList_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvDeckList target, ref System.Text.StringBuilder stringBuilder)
	{
	}

	/// <summary>
	/// Because the core is empty, a present key yields a fresh SSvDeckList. A missing key yields a
	/// log line and the caller's old value.
	/// </summary>
	public static void ParseStruct_SSvDeckList(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckList target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvDeckList();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvDeckList_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Yields one fresh SSvDeckList per list entry. Only the entry count and the success of each
	/// dictionary cast affect the result.
	/// </summary>
	public static void ParseStructArray_SSvDeckList(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckList[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDeckList[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvDeckList();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvDeckList_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvDeckList. Only the list shapes matter, since each element is left as a
	/// fresh instance.
	/// </summary>
	public static void ParseStructArrayArray_SSvDeckList(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckList[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDeckList[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvDeckList[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvDeckList();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvDeckList_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads id, num and name for a single entry. Lists of these reach here through
	/// ParseStructArray_SSvDeckItem, which the action-equip core calls for its items key.
	/// </summary>
	private static void ParseStruct_SSvDeckItem_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvDeckItem target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "id", ref target.id, ref stringBuilder);
		ParseInt(dictionary, "num", ref target.num, ref stringBuilder);
		ParseString(dictionary, "name", ref target.name, ref stringBuilder);
	}

	/// <summary>
	/// Single-value wrapper for SSvDeckItem. It follows the same pattern of key check, reset, cast
	/// and core call.
	/// </summary>
	public static void ParseStruct_SSvDeckItem(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckItem target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvDeckItem();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvDeckItem_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Produces one SSvDeckItem per list entry in list order. Example: two item dictionaries yield
	/// target[0] and target[1] in that order.
	/// </summary>
	public static void ParseStructArray_SSvDeckItem(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckItem[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDeckItem[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvDeckItem();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvDeckItem_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvDeckItem. A row that comes from an empty inner list is a zero-length
	/// array, not null.
	/// </summary>
	public static void ParseStructArrayArray_SSvDeckItem(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvDeckItem[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvDeckItem[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvDeckItem[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvDeckItem();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvDeckItem_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Fills scalar stats through ParseInt and ParseFloat, some arrays through ParseFloatArray and
	/// ParseIntArray, and two nested lists through ParseStructArray_SSvSpDungeon and
	/// ParseStructArray_SSvDeckItem. The calls run top to bottom with one shared log. A missing
	/// nested list key adds a line and parsing carries on, but a failed cast inside a nested list
	/// stops every later key, including items.
	/// </summary>
	private static void ParseStruct_SSvActionEquip_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvActionEquip target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "user_id", ref target.user_id, ref stringBuilder);
		ParseInt(dictionary, "is_npc", ref target.is_npc, ref stringBuilder);
		ParseInt(dictionary, "hp", ref target.hp, ref stringBuilder);
		ParseFloat(dictionary, "atk", ref target.atk, ref stringBuilder);
		ParseFloat(dictionary, "def", ref target.def, ref stringBuilder);
		ParseFloat(dictionary, "matk", ref target.matk, ref stringBuilder);
		ParseFloat(dictionary, "mdef", ref target.mdef, ref stringBuilder);
		ParseFloat(dictionary, "tatk", ref target.tatk, ref stringBuilder);
		// pr_atk and pr_def are read as arrays rather than single floats, so their fields must be
		// float arrays for the ref arguments to compile.
		ParseFloatArray(dictionary, "pr_atk", ref target.pr_atk, ref stringBuilder);
		ParseFloatArray(dictionary, "pr_def", ref target.pr_def, ref stringBuilder);
		ParseFloat(dictionary, "critical", ref target.critical, ref stringBuilder);
		ParseFloat(dictionary, "critical_val", ref target.critical_val, ref stringBuilder);
		ParseFloat(dictionary, "shield", ref target.shield, ref stringBuilder);
		ParseFloat(dictionary, "c3", ref target.c3, ref stringBuilder);
		ParseFloat(dictionary, "c4", ref target.c4, ref stringBuilder);
		// skill is read as an int array. Its length comes from the data, and no fixed size is
		// checked here.
		ParseIntArray(dictionary, "skill", ref target.skill, ref stringBuilder);
		ParseInt(dictionary, "w_std_id", ref target.w_std_id, ref stringBuilder);
		ParseInt(dictionary, "w_sub_type", ref target.w_sub_type, ref stringBuilder);
		ParseInt(dictionary, "w_rarity", ref target.w_rarity, ref stringBuilder);
		ParseInt(dictionary, "w_attribute", ref target.w_attribute, ref stringBuilder);
		ParseInt(dictionary, "teq_effect", ref target.teq_effect, ref stringBuilder);
		// sp_duns is a nested list: each entry goes through the SSvSpDungeon core, which reads
		// dungeon_id and power, in list order. A missing key here is logged simply as sp_duns.
		ParseStructArray_SSvSpDungeon(dictionary, "sp_duns", ref target.sp_duns, ref stringBuilder);
		ParseFloat(dictionary, "auto_guard", ref target.auto_guard, ref stringBuilder);
		ParseFloat(dictionary, "t_recover", ref target.t_recover, ref stringBuilder);
		ParseFloat(dictionary, "stiff_rate", ref target.stiff_rate, ref stringBuilder);
		ParseFloat(dictionary, "poison_rate", ref target.poison_rate, ref stringBuilder);
		ParseFloat(dictionary, "stiff_resist", ref target.stiff_resist, ref stringBuilder);
		ParseFloat(dictionary, "poison_resist", ref target.poison_resist, ref stringBuilder);
		ParseFloat(dictionary, "weak_resist", ref target.weak_resist, ref stringBuilder);
		ParseFloat(dictionary, "angry_resist", ref target.angry_resist, ref stringBuilder);
		ParseFloat(dictionary, "confuse_resist", ref target.confuse_resist, ref stringBuilder);
		ParseFloat(dictionary, "add_hp", ref target.add_hp, ref stringBuilder);
		ParseFloat(dictionary, "add_skill", ref target.add_skill, ref stringBuilder);
		ParseFloat(dictionary, "add_fire", ref target.add_fire, ref stringBuilder);
		ParseFloat(dictionary, "add_water", ref target.add_water, ref stringBuilder);
		ParseFloat(dictionary, "add_storm", ref target.add_storm, ref stringBuilder);
		ParseFloat(dictionary, "add_holy", ref target.add_holy, ref stringBuilder);
		ParseFloat(dictionary, "add_dark", ref target.add_dark, ref stringBuilder);
		ParseFloat(dictionary, "add_boost", ref target.add_boost, ref stringBuilder);
		ParseFloat(dictionary, "add_potion", ref target.add_potion, ref stringBuilder);
		// evade_death is read with ParseInt, unlike the add_* fields around it, which use
		// ParseFloat.
		ParseInt(dictionary, "evade_death", ref target.evade_death, ref stringBuilder);
		ParseFloat(dictionary, "add_critical", ref target.add_critical, ref stringBuilder);
		ParseFloat(dictionary, "add_buff", ref target.add_buff, ref stringBuilder);
		ParseFloat(dictionary, "add_heal", ref target.add_heal, ref stringBuilder);
		// items is read last, so an exception in any earlier nested read leaves it unparsed.
		ParseStructArray_SSvDeckItem(dictionary, "items", ref target.items, ref stringBuilder);
	}

	/// <summary>
	/// Single-value wrapper for SSvActionEquip. The reset means every stat the core does not assign
	/// starts from the type's default.
	/// </summary>
	public static void ParseStruct_SSvActionEquip(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvActionEquip target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvActionEquip();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvActionEquip_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Produces one SSvActionEquip per list entry. Each element gets its own nested sp_duns and
	/// items arrays.
	/// </summary>
	public static void ParseStructArray_SSvActionEquip(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvActionEquip[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvActionEquip[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvActionEquip();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvActionEquip_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvActionEquip. Nested-list errors from every element go into the one shared
	/// log without positions.
	/// </summary>
	public static void ParseStructArrayArray_SSvActionEquip(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvActionEquip[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvActionEquip[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvActionEquip[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvActionEquip();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvActionEquip_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// Reads two fields per entry: an int dungeon_id and a float power.
	/// </summary>
	private static void ParseStruct_SSvSpDungeon_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvSpDungeon target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseInt(dictionary, "dungeon_id", ref target.dungeon_id, ref stringBuilder);
		ParseFloat(dictionary, "power", ref target.power, ref stringBuilder);
	}

	/// <summary>
	/// Single-value wrapper for SSvSpDungeon, built the same way as the other single-value
	/// wrappers.
	/// </summary>
	public static void ParseStruct_SSvSpDungeon(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvSpDungeon target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvSpDungeon();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvSpDungeon_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// The action-equip core calls this with the key sp_duns. A missing key logs only that key
	/// name, without naming the enclosing equip.
	/// </summary>
	public static void ParseStructArray_SSvSpDungeon(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvSpDungeon[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvSpDungeon[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvSpDungeon();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvSpDungeon_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvSpDungeon. The outer list sets the row count and each inner list sets its
	/// row's length.
	/// </summary>
	public static void ParseStructArrayArray_SSvSpDungeon(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvSpDungeon[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvSpDungeon[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvSpDungeon[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvSpDungeon();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvSpDungeon_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

	/// <summary>
	/// actor_id is read as a long while sid and now are read as ints. sheet is a list of nested
	/// structs handed to ParseStructArray_SSvEquipSetSheet, which writes to the same log.
	/// </summary>
	private static void ParseStruct_SSvEquipData_Core(System.Collections.Generic.Dictionary<string, object> dictionary, ref SSvEquipData target, ref System.Text.StringBuilder stringBuilder)
	{
		ParseLong(dictionary, "actor_id", ref target.actor_id, ref stringBuilder);
		ParseInt(dictionary, "sid", ref target.sid, ref stringBuilder);
		ParseInt(dictionary, "now", ref target.now, ref stringBuilder);
		// sheet is read last here, so any exception thrown inside the sheet list ends this core
		// after the three scalar fields have already been set.
		ParseStructArray_SSvEquipSetSheet(dictionary, "sheet", ref target.sheet, ref stringBuilder);
	}

	/// <summary>
	/// Single-value wrapper for SSvEquipData. The reset runs before the sheet list is rebuilt
	/// inside the core.
	/// </summary>
	public static void ParseStruct_SSvEquipData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvEquipData target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			target = new SSvEquipData();
			System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)dictionary[stName];
			ParseStruct_SSvEquipData_Core(subDictionary, ref target, ref stringBuilder);
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Produces one SSvEquipData per list entry, each with its own sheet array.
	/// </summary>
	public static void ParseStructArray_SSvEquipData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvEquipData[] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvEquipData[olist.Count];
			
			int index = 0;
			foreach (object o in olist) {
				target[index] = new SSvEquipData();
				System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
				ParseStruct_SSvEquipData_Core(subDictionary, ref target[index], ref stringBuilder);
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}
	
	/// <summary>
	/// Jagged form for SSvEquipData. Example: [[e1], [e2, e3]] gives rows of length 1 and 2, each
	/// element parsed through the same core.
	/// </summary>
	public static void ParseStructArrayArray_SSvEquipData(System.Collections.Generic.Dictionary<string, object> dictionary, string stName, ref SSvEquipData[][] target, ref System.Text.StringBuilder stringBuilder)
	{
		if (dictionary.ContainsKey(stName)) {
			System.Collections.Generic.List<System.Object> olist = (System.Collections.Generic.List<System.Object>)dictionary[stName];
			target = new SSvEquipData[olist.Count][];
			
			int index = 0;
			foreach (System.Collections.Generic.List<System.Object> olistList in olist) {
				target[index] = new SSvEquipData[olistList.Count];
				
				int subIndex = 0;
				foreach (object o in olistList) {
					target[index][subIndex] = new SSvEquipData();
					System.Collections.Generic.Dictionary<string, object> subDictionary = (System.Collections.Generic.Dictionary<string, object>)o;
					ParseStruct_SSvEquipData_Core(subDictionary, ref target[index][subIndex], ref stringBuilder);
					subIndex++;
				}
				
				index++;
			}
		}else{
			stringBuilder.AppendLine("convert error " + stName);
		}
	}

}
