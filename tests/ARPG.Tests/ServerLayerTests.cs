/*
 * Runs the game's HTTP server layer against a real local listener and checks both what goes over
 * the wire and which callback each kind of reply reaches. LoopbackServer answers every request
 * through its Answer function, keyed by the request's 1-based arrival number. The test constructor
 * wires ServerComm's default, retry, fatal and maintenance callbacks into lists that the tests
 * inspect. Replies are delivered only while engine frames run, so each test sends its requests and
 * then calls Pump until the expected list fills. The last group of tests skips HTTP and runs the
 * response classes' parsing directly on JSON text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// A game server on 127.0.0.1 (free port): Answer(n, rawUrl) gives the n-th request's (status, body), null = never answer.
	sealed class LoopbackServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly CancellationTokenSource stop = new CancellationTokenSource();
		/// <summary>
		/// The arrival counter is raised under the same lock as Requests, so the number passed to
		/// Answer is always the request's index in Requests plus one.
		/// </summary>
		int count;
		public readonly string Root;
		public readonly List<HttpListenerRequest> Requests = new List<HttpListenerRequest>();
		/// <summary>
		/// Each test sets this before it sends anything, because every incoming request calls it.
		/// </summary>
		public Func<int, HttpListenerRequest, Tuple<int, string>> Answer;

		public LoopbackServer()
		{
			int port = GameProcess.FreePort();
			Root = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Root);
			listener.Start();
			// Accepting runs on a background task, and each request is served on its own task, so
			// an unanswered request does not hold up the ones behind it. Once the listener stops,
			// GetContextAsync throws and the catch ends the loop.
			Task.Run(async () => {
				while (!stop.IsCancellationRequested) {
					HttpListenerContext ctx;
					try { ctx = await listener.GetContextAsync(); } catch { return; }
					_ = Task.Run(() => Serve(ctx));
				}
			});
		}

		void Serve(HttpListenerContext ctx)
		{
			int n;
			lock (Requests) { Requests.Add(ctx.Request); n = ++count; }
			Tuple<int, string> reply = Answer(n, ctx.Request);
			// Write failures are ignored, since the client may already have given up on this
			// request.
			try {
				// A null reply holds the connection open for up to ten seconds, or until Dispose
				// cancels, and then aborts it. The client therefore sees a server that never
				// answers and runs into its own timeout.
				if (reply == null) { stop.Token.WaitHandle.WaitOne(10000); ctx.Response.Abort(); return; }
				byte[] body = Encoding.UTF8.GetBytes(reply.Item2);
				ctx.Response.StatusCode = reply.Item1;
				ctx.Response.ContentType = "application/json; charset=utf-8";
				ctx.Response.OutputStream.Write(body, 0, body.Length);
				ctx.Response.Close();
			} catch (Exception) { }
		}

		public void Dispose()
		{
			// Cancelling first also releases any Serve call that is still waiting on a null reply.
			stop.Cancel();
			try { listener.Stop(); listener.Close(); } catch (Exception) { }
		}
	}

	// The server layer as Boot builds it (ServerComm + ServerWebAccessInitializer), talking HTTP to a loopback server.
	public class ServerLayerTests : IDisposable
	{
		readonly LoopbackServer server = new LoopbackServer();
		readonly List<Exception> defaultErrors = new List<Exception>();
		readonly List<Exception> fatals = new List<Exception>();
		readonly List<Exception> maintenances = new List<Exception>();
		readonly List<bool[]> retries = new List<bool[]>();
		System.Action lastRetry;

		public ServerLayerTests()
		{
			// The game process and the shared network settings are reset before the server objects
			// are built, so each test starts from the same state.
			GameProcess.Restart(null);
			NetworkContext.authUser = string.Empty;
			NetworkContext.timeoutMsec = 30000;

			new GameObject("ServerCommObject").AddComponent<ServerComm>();
			new GameObject("ServerWebInitializer").AddComponent<ServerWebAccessInitializer>();
			ServerComm.SetRootURL(server.Root);
			// The retry callback records its isMax and isTimeout flags as a pair and keeps the
			// retry action. A test can then choose when the resend happens by calling lastRetry.
			ServerComm.SetDefaultErrorCallback(e => defaultErrors.Add(e), (e, isMax, isTimeout, retry) => { retries.Add(new[] { isMax, isTimeout }); lastRetry = retry; });
			// The two null arguments leave those callback slots unset. Only the first fatal
			// callback and the maintenance callback are recorded.
			ServerComm.SetFatalErrorCallback(e => fatals.Add(e), null, null, e => maintenances.Add(e));
		}

		public void Dispose()
		{
			server.Dispose();
			// These statics are shared by every test, so any value a test changed is put back
			// here.
			NetworkContext.timeoutMsec = 30000;
			NetworkContext.authUser = string.Empty;
			ServerParamsUtil.EncryptKey = string.Empty;
			EngineHost.Reset();
		}

		static Tuple<int, string> Reply(int status, string body) { return Tuple.Create(status, body); }

		/// <summary>
		/// Callbacks arrive only while engine frames run, so this steps frames until the condition
		/// holds. It fails after 30 seconds rather than hanging, and the short sleep gives the HTTP
		/// threads time between frames.
		/// </summary>
		static void Pump(Func<bool> done)
		{
			Stopwatch sw = Stopwatch.StartNew();
			while (!done()) {
				Assert.True(sw.ElapsedMilliseconds < 30000, "the server layer did not finish in time");
				EngineHost.RunFrame();
				Thread.Sleep(2);
			}
		}

		[Fact]
		public void RequestGoesOverHttpEncryptedAndComesBackParsed()
		{
			// The account ID set here is the key that the request parameters are XORed with, as
			// the decoding below shows.
			ServerComm.SetAccountID("acc-42");
			NetworkContext.authUser = "tester";
			NetworkContext.authPassword = "pw";
			server.Answer = (n, req) => Reply(200, "{\"__type\":\"CardLock\",\"res_code\":0,\"is_success\":1}");
			CardLockResponse got = null;
			ServerComm.Request<CardLockResponse>(CardLockRequest.Create(77), r => got = r);
			Pump(() => got != null);

			Assert.Equal(1, got.is_success);
			Assert.Null(got.exception);
			HttpListenerRequest req = server.Requests[0];
			Assert.Equal("GET", req.HttpMethod);
			Assert.Equal("/socialsv/CardLock.do", req.Url.AbsolutePath);
			Assert.Equal("DORBETOR Web Client for Fortesia", req.Headers["User-Agent"]);
			Assert.Equal("Basic " + Convert.ToBase64String(Encoding.ASCII.GetBytes("tester:pw")), req.Headers["Authorization"]);
			// param = Base64(form text XOR account ID), URL-escaped
			string raw = req.RawUrl.Substring(req.RawUrl.IndexOf("?param=") + 7);
			byte[] data = Convert.FromBase64String(Uri.UnescapeDataString(raw));
			byte[] key = Encoding.UTF8.GetBytes("acc-42");
			// The key repeats over the data. "card_id=77" is 10 bytes and "acc-42" is 6, so bytes
			// 6 to 9 use key bytes 0 to 3 again.
			for (int i = 0; i < data.Length; i++) data[i] ^= key[i % key.Length];
			Assert.Equal("card_id=77", Encoding.UTF8.GetString(data));
			Assert.Empty(defaultErrors);
			Assert.Empty(fatals);
		}

		[Fact]
		public void ServerErrorGoesToTheRequestsHandlerElseTheDefaultOne()
		{
			// Replies depend on arrival order: the first request gets a state 1 error and the
			// second gets a state 2 error.
			server.Answer = (n, req) => Reply(200, n == 1
				? "{\"__type\":\"CardLock\",\"res_code\":12,\"exception\":{\"state\":1,\"message\":\"alert text\"}}"
				: "{\"__type\":\"CardLock\",\"res_code\":13,\"exception\":{\"state\":2,\"message\":\"fatal text\"}}");
			ServerWebResponse own = null;
			bool success = false;
			// The third argument is the request's own error handler. Returning true tells the
			// layer that the error has been dealt with.
			ServerComm.Request<CardLockResponse>(CardLockRequest.Create(1), r => success = true, r => { own = r; return true; });
			ServerComm.Request<CardLockResponse>(CardLockRequest.Create(2), r => success = true);
			// Waiting for both requests and the single default error makes sure both replies have
			// been handled before the checks run.
			Pump(() => server.Requests.Count == 2 && defaultErrors.Count == 1);

			// handled by the request's own ErrorMessageHandler: the default one is not called for it
			Assert.IsType<CardLockResponse>(own);
			Assert.Equal(12, own.res_code);
			ServerWebResponseException alert = Assert.IsType<ServerWebResponseException>(own.exception);
			Assert.Equal(1, alert.state);
			Assert.Equal("alert text", alert.Message);
			// no handler of its own: the default error handler gets it (state 2 too, not the fatal handler)
			ServerWebResponseException second = Assert.IsType<ServerWebResponseException>(defaultErrors[0]);
			Assert.Equal(2, second.state);
			Assert.Equal("fatal text", second.Message);
			Assert.False(success);
			Assert.Empty(fatals);
			Assert.Empty(retries);
		}

		[Fact]
		public void TimeoutAndRetryStateGoToTheRetryHandlerWhoseActionSendsAgain()
		{
			// At 300 ms the never-answered first request times out quickly.
			NetworkContext.timeoutMsec = 300;
			// Request 1 is never answered, request 2 gets a state 0 error and request 3 succeeds,
			// so this single call goes through two retries.
			server.Answer = (n, req) => n == 1 ? null : Reply(200, n == 2
				? "{\"__type\":\"CardLock\",\"res_code\":5,\"exception\":{\"state\":0,\"message\":\"busy\"}}"
				: "{\"__type\":\"CardLock\",\"res_code\":0,\"is_success\":1}");
			CardLockResponse got = null;
			ServerComm.Request<CardLockResponse>(CardLockRequest.Create(3), r => got = r);

			Pump(() => retries.Count == 1);
			Assert.Equal(new[] { false, true }, retries[0]);   // not at the retry limit, a timeout
			NetworkContext.timeoutMsec = 30000;   // the answered sends are not cut short on a slow machine
			lastRetry();
			Pump(() => retries.Count == 2);
			Assert.Equal(new[] { false, false }, retries[1]);  // server's state 0: a retry, not a timeout
			lastRetry();
			Pump(() => got != null);

			Assert.Equal(1, got.is_success);
			// Three server requests show that each retry action sent a new HTTP request.
			Assert.Equal(3, server.Requests.Count);
			Assert.Empty(defaultErrors);
			Assert.Empty(fatals);
		}

		[Fact]
		public void WrongTypeBadStatusAndNonJsonAreFatalAnd503IsMaintenance()
		{
			server.Answer = (n, req) => {
				switch (n) {
					case 1: return Reply(200, "{\"__type\":\"CardList\",\"res_code\":0,\"is_success\":1}");
					case 2: return Reply(500, "{}");
					case 3: return Reply(200, "<html>error</html>");
					default: return Reply(503, "{}");
				}
			};
			ServerWebResponse ownFatal = null;
			bool success = false;
			// After the success callback come the error handler, left null, and the request's own
			// fatal handler, which returns true to mark the error handled.
			ServerComm.Request<CardLockResponse>(CardLockRequest.Create(1), r => success = true, null, r => { ownFatal = r; return true; });
			for (int i = 2; i <= 4; i++) ServerComm.Request<CardLockResponse>(CardLockRequest.Create(i), r => success = true);
			Pump(() => maintenances.Count == 1);

			// wrong __type: the request's fatal handler, which handles it (the default fatal handler is not called for it)
			Assert.IsType<CardLockResponse>(ownFatal);
			Assert.NotNull(ownFatal.exception);
			// The two fatals come from the 500 status and from the HTML body that is not JSON.
			Assert.Equal(2, fatals.Count);
			Assert.Equal(HttpStatusCode.InternalServerError, Assert.IsType<StatusCodeException>(fatals[0]).StatusCode);
			Assert.IsNotType<StatusCodeException>(fatals[1]);  // the non-JSON body
			Assert.Equal(HttpStatusCode.ServiceUnavailable, Assert.IsType<StatusCodeException>(maintenances[0]).StatusCode);
			Assert.False(success);
			Assert.Empty(defaultErrors);
			Assert.Empty(retries);
		}

		// --- request/response classes: the game's JSON decoder, then the response's own ParseResponse run to its end

		static T Parse<T>(string json) where T : ServerWebResponse, new()
		{
			T res = new T();
			Dictionary<string, object> dictionary = new ServerSimpleJSON(json, false).parse();
			// The decoded object must pass the response's CheckType before its parsing is run.
			Assert.True(res.CheckType(dictionary));
			IEnumerator en = res.ParseResponse(dictionary);
			// ParseResponse is an enumerator, so draining it here runs the whole parse at once,
			// with no engine frames.
			while (en.MoveNext()) { }
			return res;
		}

		[Fact]
		public void ScalarResponseParses()
		{
			CardLockResponse res = Parse<CardLockResponse>("{\"__type\":\"CardLock\",\"res_code\":0,\"is_success\":1}");
			Assert.Equal(1, res.is_success);
			Assert.Null(res.exception);
		}

		[Fact]
		public void StructArrayResponseParsesAndABadFieldBecomesItsException()
		{
			// The first id, 123456789012, is above the int range, so this checks that long fields
			// are read as long.
			CardListResponse res = Parse<CardListResponse>("{\"__type\":\"CardList\",\"res_code\":0,\"card\":["
				+ "{\"id\":123456789012,\"std_id\":501,\"name\":\"Blade\",\"level\":7,\"attack_speed\":1.25,\"skills\":[3,4]},"
				+ "{\"id\":2,\"std_id\":502,\"name\":\"Shield\",\"level\":1,\"attack_speed\":0.5,\"skills\":[]}],"
				+ "\"equiped\":[{\"actor_id\":9,\"sid\":1,\"now\":1,\"sheet\":[]}]}");
			Assert.Null(res.exception);
			Assert.Equal(2, res.card.Length);
			Assert.Equal(123456789012L, res.card[0].id);
			Assert.Equal("Blade", res.card[0].name);
			Assert.Equal(7, res.card[0].level);
			Assert.Equal(1.25f, res.card[0].attack_speed);
			Assert.Equal(new[] { 3, 4 }, res.card[0].skills);
			Assert.Equal("Shield", res.card[1].name);
			Assert.Empty(res.card[1].skills);
			Assert.Single(res.equiped);
			Assert.Equal(9L, res.equiped[0].actor_id);
			Assert.Empty(res.equiped[0].sheet);

			// an array field that is not an array: ParseResponse ends and keeps the error (the manager then calls it fatal)
			CardListResponse bad = Parse<CardListResponse>("{\"__type\":\"CardList\",\"res_code\":0,\"card\":5,\"equiped\":[]}");
			Assert.NotNull(bad.exception);
		}

		[Fact]
		public void NestedStructResponseParses()
		{
			// server_time and stp_time are also above the int range and must come back as long
			// values.
			HomeResponse res = Parse<HomeResponse>("{\"__type\":\"Home\",\"res_code\":0,\"server_time\":1700000000123,\"server_speed\":3,"
				+ "\"state\":{\"level\":12,\"money\":3400,\"stp_time\":1700000000000,\"boost_title\":\"x2\",\"info_list\":[],\"banner\":[],\"balloon\":[]},"
				+ "\"home_badge_data\":{\"nb_present\":2,\"is_urgent\":1}}");
			Assert.Null(res.exception);
			Assert.Equal(1700000000123L, res.server_time);
			Assert.Equal(3, res.server_speed);
			Assert.Equal(12, res.state.level);
			Assert.Equal(3400, res.state.money);
			Assert.Equal(1700000000000L, res.state.stp_time);
			Assert.Equal("x2", res.state.boost_title);
			Assert.Empty(res.state.banner);
			Assert.Equal(2, res.home_badge_data.nb_present);
			Assert.Equal(1, res.home_badge_data.is_urgent);
			Assert.Equal(0, res.home_badge_data.nb_message);  // absent: left as made
		}
	}
}
