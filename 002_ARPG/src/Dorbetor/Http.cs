namespace Dorbetor {
	/// <summary>
	/// Entry of the old connection layer: base_url for relative paths and the connector factory set by
	/// Init. Send hands a handler to a new connector.
	/// </summary>
	public static class Http {
		public static string base_url = string.Empty;

		private static HttpConnector.Creater mCreater;

		public static void Init(HttpConnector.Creater creater) {
			mCreater = creater;
		}

		public static void Send(HttpHandler hdl) {
			if (mCreater == null) {
				Log.e("Http.Send before Http.Init: " + hdl.url);
				return;
			}
			if (hdl.url.IndexOf("://") < 0) {
				hdl.url = base_url + hdl.url;
			}
			mCreater(hdl).Begin(hdl);
		}
	}
}
