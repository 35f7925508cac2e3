// Part of the game server's plain stand-in: the HTTP listener on 127.0.0.1, the wire format (param= Base64, XOR with the
// account id) and the response shapes (data/schema.json, read from the client's parse code; missing keys get defaults).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
	public class GameServerHost
	{
		HttpListener listener;
		Thread thread;
		public string BaseUrl { get; private set; }
		public int Port { get; private set; }
		public Endpoints Endpoints { get; private set; }
		JsonObject endpointTable;
		JsonObject schema;

		public static GameServerHost Start(int port)
		{
			GameServerHost h = new GameServerHost();
			h.Port = port;
			h.BaseUrl = "http://127.0.0.1:" + port + "/";
			string dir = Path.Combine(AppContext.BaseDirectory, "data");
			h.endpointTable = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "endpoints.json"))).AsObject();
			h.schema = JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "schema.json"))).AsObject();
			h.Endpoints = new Endpoints(h, dir);
			h.listener = new HttpListener();
			h.listener.Prefixes.Add(h.BaseUrl);
			h.listener.Start();
			h.thread = new Thread(h.Loop) { IsBackground = true, Name = "GameServer" };
			h.thread.Start();
			return h;
		}

		public void Stop()
		{
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
		}

		void Loop()
		{
			while (listener.IsListening) {
				HttpListenerContext ctx;
				try { ctx = listener.GetContext(); } catch (Exception) { return; }
				try { Serve(ctx); } catch (Exception e) {
					Console.Error.WriteLine("GameServer: " + e);
					try { ctx.Response.StatusCode = 500; ctx.Response.Close(); } catch (Exception) { }
				}
			}
		}

		void Serve(HttpListenerContext ctx)
		{
			string path = ctx.Request.Url.AbsolutePath;
			string body;
			string contentType = "application/json; charset=utf-8";
			if (path.EndsWith(".do")) {
				string name = path.Substring(path.LastIndexOf('/') + 1);
				name = name.Substring(0, name.Length - 3);
				string query = ctx.Request.Url.Query.TrimStart('?');
				if (ctx.Request.HttpMethod == "POST") {
					using (StreamReader r = new StreamReader(ctx.Request.InputStream, Encoding.UTF8)) { string b = r.ReadToEnd(); if (b.Length > 0) query = b; }
				}
				Cookie session = ctx.Request.Cookies["account_id"];
				string accountId = session != null ? session.Value : null;
				Dictionary<string, string> form = DecodeForm(query, ref accountId);
				JsonObject res;
				string newAccount;
				// (the session is read under the lock: a call answered meanwhile for another account would hand this client its cookie)
				lock (Endpoints) { res = Answer(name, form, accountId); newAccount = Endpoints.ResolvedAccount; }
				if (newAccount != null) ctx.Response.AppendCookie(new Cookie("account_id", newAccount, "/"));
				body = res.ToJsonString();
			} else if (path.Length > 1 && path.EndsWith("/")) {
				// The web views' pages (notices, help, the serial code page, ...): a plain blank page.
				body = "<!DOCTYPE html><html><head><title>ARPG</title></head><body></body></html>";
				contentType = "text/html; charset=utf-8";
			} else {
				// Asset bundles are served as blank placeholders: an empty list for list/json paths, empty bytes otherwise.
				body = path.EndsWith("/AssetBundleList") ? Endpoints.AssetBundleList().ToJsonString() : (path.EndsWith(".json") || path.ToLowerInvariant().Contains("list")) ? "[]" : "";
				if (body.Length == 0) contentType = "application/octet-stream";
			}
			byte[] bytes = Encoding.UTF8.GetBytes(body);
			ctx.Response.StatusCode = 200;
			ctx.Response.ContentType = contentType;
			ctx.Response.ContentLength64 = bytes.Length;
			ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
			ctx.Response.Close();
		}

		JsonObject Answer(string name, Dictionary<string, string> form, string accountId)
		{
			JsonNode ep = endpointTable[name];
			if (ep == null) return new JsonObject { ["__type"] = name, ["res_code"] = 404, ["exception"] = new JsonObject { ["state"] = 2, ["message"] = "Unknown call " + name } };
			string type = (string)ep["type"];
			string resp = (string)ep["response"];
			JsonObject fields;
			try {
				fields = Endpoints.Handle(name, form, accountId);
			} catch (GameError error) {
				GameError e = Endpoints.ErrorAnswer(name, error);
				return new JsonObject { ["__type"] = type, ["res_code"] = e.Code, ["exception"] = new JsonObject { ["state"] = e.State, ["message"] = e.Message } };
			}
			JsonObject body = (JsonObject)Complete(fields ?? new JsonObject(), resp, 0);
			JsonObject res = new JsonObject { ["__type"] = type, ["res_code"] = 0 };
			foreach (KeyValuePair<string, JsonNode> kv in body.ToList()) { body.Remove(kv.Key); res[kv.Key] = kv.Value; }
			return res;
		}

		/// <summary>Decodes the query: "param=" Base64 (XORed with an account id for session calls) or plain form text.
		/// The session's account (accountId on entry) is tried as the key first: another id can also give form text.</summary>
		public Dictionary<string, string> DecodeForm(string query, ref string accountId)
		{
			Dictionary<string, string> q = ParseForm(query);
			if (!q.ContainsKey("param")) return q;
			byte[] raw;
			try { raw = Convert.FromBase64String(q["param"].Replace(' ', '+')); } catch (FormatException) { return q; }
			string text = Encoding.UTF8.GetString(raw);
			if (IsFormText(text)) return ParseForm(text);
			string session = accountId;
			foreach (string id in new[] { session }.Concat(Endpoints.AccountIds().Where(a => a != session))) {
				if (id == null) continue;
				byte[] key = Encoding.UTF8.GetBytes(id);
				if (key.Length == 0) continue;
				byte[] x = new byte[raw.Length];
				for (int i = 0; i < raw.Length; i++) x[i] = (byte)(raw[i] ^ key[i % key.Length]);
				string t = Encoding.UTF8.GetString(x);
				if (IsFormText(t)) { accountId = id; return ParseForm(t); }
			}
			return new Dictionary<string, string>();
		}

		static bool IsFormText(string t)
		{
			if (t.Length == 0) return true;
			foreach (char c in t) if (c < 0x20 || c > 0x7e) return false;
			foreach (string part in t.Split('&')) { int eq = part.IndexOf('='); if (eq <= 0) return false; }
			return true;
		}

		static Dictionary<string, string> ParseForm(string text)
		{
			Dictionary<string, string> d = new Dictionary<string, string>();
			if (string.IsNullOrEmpty(text)) return d;
			foreach (string part in text.Split('&')) {
				if (part.Length == 0) continue;
				int eq = part.IndexOf('=');
				string k = eq < 0 ? part : part.Substring(0, eq);
				string v = eq < 0 ? "" : part.Substring(eq + 1);
				k = WebUtility.UrlDecode(k); v = WebUtility.UrlDecode(v);
				// A repeated field (an array sent as name=a&name=b) keeps each value whole, joined by Endpoints.Repeated.
				d[k] = d.ContainsKey(k) ? d[k] + Endpoints.Repeated + v : v;
			}
			return d;
		}

		/// <summary>Fills every key the client's parser reads for a type with its default (0, "", [], default struct).</summary>
		public JsonNode Complete(JsonNode value, string type, int depth)
		{
			JsonArray fields = schema[type] as JsonArray;
			JsonObject o = value as JsonObject ?? new JsonObject();
			if (fields == null || depth > 6) return o;
			foreach (JsonNode f in fields) {
				string key = (string)f[0], kind = (string)f[1];
				JsonNode v = o[key];
				// A struct a handler sets to null explicitly is left out (the client then keeps it null, e.g. SSvBaseInfo's unused parts).
				if (v == null && o.ContainsKey(key) && kind.StartsWith("struct")) { o.Remove(key); continue; }
				// So is a string: an absent value (a quest bonus that a party does not have).
				if (v == null && o.ContainsKey(key) && kind == "string") { o.Remove(key); continue; }
				if (kind.StartsWith("struct[][]:")) { if (v == null) o[key] = new JsonArray(); }
				else if (kind.StartsWith("struct[]:")) {
					if (v == null) o[key] = new JsonArray();
					else foreach (JsonNode e in (JsonArray)v) Complete(e, kind.Substring(9), depth + 1);
				} else if (kind.StartsWith("struct:")) o[key] = Complete(v, kind.Substring(7), depth + 1);
				else if (v == null) o[key] = kind.EndsWith("[]") ? new JsonArray() : kind == "string" ? (JsonNode)"" : kind == "float" ? JsonValue.Create(0.0) : (JsonNode)0;
			}
			return o;
		}
	}
}
