using System.Collections;
using Newtonsoft.Json.Linq;

namespace Server
{
	/// <summary>
	/// Base of the old (Dcs) server reads such as StageList: connect() sends a GET of path (relative
	/// to Dorbetor.Http.base_url) through Server.Connection; the JSON answer {"err":code} or
	/// {"data":...} arrives in onLoaded as a Dcs.Rpc whose objects are Hashtable / ArrayList /
	/// double / string / bool, and a failed exchange in onError with the HTTP status (0 = no answer).
	/// The security modes are kept as given; this layer sends no parameters.
	/// </summary>
	public class Access
	{
		protected string mPath;
		protected int mTimeout;
		protected Dcs.Security.Mode mSendMode;
		protected Dcs.Security.Mode mRecvMode;

		public Access(string path, int timeout, Dcs.Security.Mode sendMode, Dcs.Security.Mode recvMode)
		{
			mPath = path;
			mTimeout = timeout;
			mSendMode = sendMode;
			mRecvMode = recvMode;
		}

		protected void connect()
		{
			Connection.start(new Dorbetor.HttpHandler(mPath, null, finished));
		}

		protected void reconnect()
		{
			connect();
		}

		protected virtual void onLoaded(Dcs.Rpc rpc)
		{
		}

		protected virtual void onError(int error_code)
		{
		}

		private void finished(Dorbetor.HttpHandler hdl)
		{
			if (hdl.error != null || hdl.status != 200) {
				onError(hdl.status);
				return;
			}
			Dcs.Rpc rpc = new Dcs.Rpc();
			try {
				Hashtable h = toObject(JToken.Parse(hdl.text)) as Hashtable;
				if (h != null) {
					rpc.err = h["err"];
					rpc.data = h["data"];
				}
			} catch (System.Exception e) {
				Dorbetor.Log.e("Access: " + mPath + " " + e.Message);
				onError(hdl.status);
				return;
			}
			onLoaded(rpc);
		}

		private static object toObject(JToken token)
		{
			switch (token.Type) {
				case JTokenType.Object:
					Hashtable h = new Hashtable();
					foreach (JProperty p in ((JObject)token).Properties()) {
						h[p.Name] = toObject(p.Value);
					}
					return h;
				case JTokenType.Array:
					ArrayList a = new ArrayList();
					foreach (JToken t in (JArray)token) {
						a.Add(toObject(t));
					}
					return a;
				case JTokenType.Integer:
				case JTokenType.Float:
					return token.Value<double>();
				case JTokenType.Boolean:
					return token.Value<bool>();
				case JTokenType.Null:
					return null;
				default:
					return token.ToString();
			}
		}
	}
} // namespace Server
