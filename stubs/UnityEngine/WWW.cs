// Stand-in for UnityEngine.WWW (Unity engine, not available here): a real HTTP (or file:) request run on a background task; a coroutine yielding it waits until isDone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using System.Web;

namespace UnityEngine
{
	/// <summary>
	/// The request starts in the constructor on a background task, and isDone turns true in its
	/// finally block. Until then error, bytes, text and responseHeaders stay empty or null.
	/// </summary>
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly string requestUrl;
		volatile bool done;
		string err;
		byte[] body;
		Dictionary<string, string> respHeaders = new Dictionary<string, string>();
		Texture2D tex;
		AssetBundle bundle;

		public WWW(string url) { requestUrl = url; Start(null, null); }
		public WWW(string url, WWWForm form)
		{
			requestUrl = url;
			Dictionary<string, string> h = new Dictionary<string, string>();
			foreach (DictionaryEntry e in form.headers) h[(string)e.Key] = (string)e.Value;
			Start(form.data, h);
		}
		public WWW(string url, byte[] postData) { requestUrl = url; Start(postData ?? new byte[0], null); }
		public WWW(string url, byte[] postData, Hashtable headers)
		{
			requestUrl = url;
			Dictionary<string, string> h = new Dictionary<string, string>();
			if (headers != null) foreach (DictionaryEntry e in headers) h[e.Key.ToString()] = e.Value.ToString();
			Start(postData ?? new byte[0], h);
		}
		public WWW(string url, byte[] postData, Dictionary<string, string> headers) { requestUrl = url; Start(postData ?? new byte[0], headers); }

		/// <summary>
		/// Unity caches the bundle by version and checks the crc; here both are ignored and every
		/// call downloads again.
		/// </summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url); }
		public static WWW LoadFromCacheOrDownload(string url, int version, uint crc) { return new WWW(url); }

		public string url { get { return requestUrl; } }
		public bool isDone { get { return done; } }
		/// <summary>
		/// Unity reports progress during the transfer; here progress and uploadProgress jump from 0
		/// to 1 on completion.
		/// </summary>
		public float progress { get { return done ? 1f : 0f; } }
		public float uploadProgress { get { return done ? 1f : 0f; } }
		public string error { get { return done ? err : null; } }
		public byte[] bytes { get { return done && body != null ? body : new byte[0]; } }
		public string text { get { return done && body != null ? Encoding.UTF8.GetString(body) : ""; } }
		public Dictionary<string, string> responseHeaders { get { return done ? respHeaders : new Dictionary<string, string>(); } }
		/// <summary>
		/// Unity fills the texture from the downloaded image; here it is always a blank 2x2
		/// texture, and the body goes unused.
		/// </summary>
		public Texture2D texture { get { if (tex == null) tex = new Texture2D(2, 2); return tex; } }
		public AssetBundle assetBundle
		{
			get
			{
				if (!done || err != null) return null;
				if (bundle == null)
				{
					string path = requestUrl.Split('?')[0].Replace('\\', '/');
					string file = path.Substring(path.LastIndexOf('/') + 1);
					bundle = new AssetBundle(file);
				}
				return bundle;
			}
		}
		public void Dispose() { }

		public static string EscapeURL(string s) { return EscapeURL(s, Encoding.UTF8); }
		public static string EscapeURL(string s, Encoding e) { return s == null ? null : HttpUtility.UrlEncode(s, e); }
		public static string UnEscapeURL(string s) { return UnEscapeURL(s, Encoding.UTF8); }
		public static string UnEscapeURL(string s, Encoding e) { return s == null ? null : HttpUtility.UrlDecode(s, e); }

		void Start(byte[] postData, Dictionary<string, string> headers)
		{
			Task.Run(async () =>
			{
				try
				{
					if (requestUrl.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
					{
						string path = requestUrl.Substring(5).TrimStart('/', '\\');
						if (!Path.IsPathRooted(path) && Path.IsPathRooted("/" + path)) path = "/" + path;
						if (File.Exists(path)) body = File.ReadAllBytes(path);
						else err = "Couldn't open file " + path;
						return;
					}
					using (HttpRequestMessage req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, requestUrl))
					{
						string contentType = "application/x-www-form-urlencoded";
						if (postData != null) req.Content = new ByteArrayContent(postData);
						if (headers != null)
							foreach (KeyValuePair<string, string> h in headers)
							{
								if (h.Key.Equals("Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = h.Value;
								else req.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
						if (req.Content != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
						using (HttpResponseMessage resp = await client.SendAsync(req))
						{
							body = await resp.Content.ReadAsByteArrayAsync();
							Dictionary<string, string> rh = new Dictionary<string, string>();
							rh["STATUS"] = "HTTP/" + resp.Version + " " + (int)resp.StatusCode + " " + resp.ReasonPhrase;
							foreach (var h in resp.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
							foreach (var h in resp.Content.Headers) rh[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
							respHeaders = rh;
							if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
						}
					}
				}
				catch (Exception e) { err = e.InnerException != null ? e.InnerException.Message : e.Message; }
				finally { done = true; }
			});
		}
	}
}
