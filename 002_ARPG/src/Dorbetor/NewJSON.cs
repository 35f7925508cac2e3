using Newtonsoft.Json;

namespace Dorbetor {
	/// <summary>
	/// JSON text for plain data objects (public fields and properties), through Newtonsoft.Json.
	/// </summary>
	public static class NewJSON {
		public static string JsonEncode(object obj) {
			return JsonConvert.SerializeObject(obj);
		}

		public static T JsonDecode<T>(string json) {
			return JsonConvert.DeserializeObject<T>(json);
		}
	}
}
