// Stand-in for HTTP.Request (UniWeb HTTP client, asset-store library): a real HTTP request sent with System.Net.Http on a background task.
// Send() returns at once; isDone turns true when the response (or the exception) is there, so a coroutine can poll it.
// Cookies go through the shared static container (sent with matching requests, filled from Set-Cookie).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace HTTP
{
	public class Request
	{
		public static CookieContainer cookies = new CookieContainer();

		public string method = "GET";
		public Uri uri;
		public byte[] bytes;
		public Headers headers = new Headers();
		public bool enableKeepAlive = true;
		// Milliseconds allowed for making the connection (0: the system default).
		public int connectTimeout;

		volatile bool done;
		volatile Exception error;
		volatile Response result;
		CancellationTokenSource cancel;

		public Request(string method, string uri)
		{
			this.method = method;
			this.uri = new Uri(uri);
		}

		// A POST of the form's data, with the form's headers (its Content-Type).
		public Request(string uri, WWWForm form) : this("POST", uri)
		{
			bytes = form.data;
			foreach (DictionaryEntry h in form.headers) headers.Set(h.Key.ToString(), h.Value.ToString());
		}

		public bool isDone { get { return done; } }
		public Exception exception { get { return error; } }
		public Response response { get { return result; } }

		public void Send()
		{
			done = false;
			error = null;
			result = null;
			cancel = new CancellationTokenSource();
			HttpRequestMessage message = BuildMessage();
			CancellationToken token = cancel.Token;
			int timeout = connectTimeout;
			Task.Run(async () =>
			{
				SocketsHttpHandler handler = new SocketsHttpHandler
				{
					CookieContainer = cookies,
					UseCookies = true,
					AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
				};
				if (timeout > 0) handler.ConnectTimeout = TimeSpan.FromMilliseconds(timeout);
				try
				{
					using (HttpClient client = new HttpClient(handler))
					using (HttpResponseMessage answer = await client.SendAsync(message, token))
					{
						byte[] body = await answer.Content.ReadAsByteArrayAsync(token);
						Headers received = new Headers();
						foreach (KeyValuePair<string, IEnumerable<string>> h in answer.Headers)
							foreach (string v in h.Value) received.Add(h.Key, v);
						foreach (KeyValuePair<string, IEnumerable<string>> h in answer.Content.Headers)
							foreach (string v in h.Value) received.Add(h.Key, v);
						result = new Response((int)answer.StatusCode, answer.ReasonPhrase, received, body);
					}
				}
				catch (Exception e)
				{
					error = e;
				}
				finally
				{
					message.Dispose();
					done = true;
				}
			});
		}

		public void Abort()
		{
			if (cancel != null) cancel.Cancel();
		}

		HttpRequestMessage BuildMessage()
		{
			Uri target = uri;
			// A server that the host names as plain HTTP (the game server stand-in has no TLS) gets the https requests over http.
			if (target.Scheme == Uri.UriSchemeHttps && EngineHost.PlainHttpServers.Contains(target.Authority))
				target = new UriBuilder(target) { Scheme = Uri.UriSchemeHttp, Port = target.Port }.Uri;
			HttpRequestMessage message = new HttpRequestMessage(new HttpMethod(method), target);
			if (bytes != null && method != "GET" && method != "HEAD") message.Content = new ByteArrayContent(bytes);
			foreach (KeyValuePair<string, List<string>> h in headers.All())
			{
				if (message.Headers.TryAddWithoutValidation(h.Key, h.Value)) continue;
				if (message.Content != null) message.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
			}
			if (!enableKeepAlive) message.Headers.ConnectionClose = true;
			return message;
		}
	}
}
