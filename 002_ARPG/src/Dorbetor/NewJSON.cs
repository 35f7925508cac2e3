using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Dorbetor {
	/// <summary>
	/// JSON text for plain data objects, through Newtonsoft.Json. An object is its instance fields (public and private, as the
	/// room data that Matching passes to joiners keeps its rates and levels in private fields); properties are left out
	/// (Vector3.normalized and the like are computed, and would loop).
	/// </summary>
	public static class NewJSON {
		class FieldsOnly : DefaultContractResolver {
			protected override List<MemberInfo> GetSerializableMembers(Type objectType) {
				List<MemberInfo> l = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized) l.Add(f);
				return l;
			}
			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization) {
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}
		}

		static readonly JsonSerializerSettings settings = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

		public static string JsonEncode(object obj) {
			return JsonConvert.SerializeObject(obj, settings);
		}

		public static T JsonDecode<T>(string json) {
			return JsonConvert.DeserializeObject<T>(json, settings);
		}
	}
}
