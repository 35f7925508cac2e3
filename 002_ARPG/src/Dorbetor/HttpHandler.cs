using System;
using System.Collections.Generic;
using UnityEngine;

namespace Dorbetor {
	/// <summary>
	/// One HTTP exchange of the old connection layer: what to send (url, optional form, headers) and,
	/// once isDone, what came back. A url without a scheme is taken relative to Http.base_url.
	/// </summary>
	public class HttpHandler {
		public string url;
		public WWWForm form;
		public Dictionary<string, string> headers = new Dictionary<string, string>();
		public Action<HttpHandler> onFinished;

		public bool isDone;
		public int status;
		public byte[] bytes;
		public string text;
		public Exception error;

		public HttpHandler(string url, WWWForm form = null, Action<HttpHandler> onFinished = null) {
			this.url = url;
			this.form = form;
			this.onFinished = onFinished;
		}
	}
}
