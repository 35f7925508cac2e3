using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// The CP purchase page (CpPurchase -> CpPurchaseMain, its product row's buy button) as the game runs it, with the game's
	// RequestManager against the game server stand-in and the store stand-in (InAppPurchase) left unpaid.
	public class PurchaseTests : IDisposable
	{
		const BindingFlags ANY = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
		GameServerHost host;
		LoopbackServer loopback;
		string serverAuthority;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "battle-tests-" + Guid.NewGuid().ToString("N"));
		readonly List<Exception> defaultErrors = new List<Exception>();
		readonly List<Exception> fatals = new List<Exception>();
		readonly RequestManager rm;

		public PurchaseTests()
		{
			GameProcess.Restart(dataDir);
			NetworkContext.authUser = string.Empty;
			NetworkContext.timeoutMsec = 30000;
			rm = RequestManager.GetInstance();
		}

		// The server layer as Boot builds it, pointed at root; the game asks for https where the servers here speak plain HTTP.
		void Connect(string root)
		{
			serverAuthority = new Uri(root).Authority;
			EngineHost.PlainHttpServers.Add(serverAuthority);
			new GameObject("ServerCommObject").AddComponent<ServerComm>();
			new GameObject("ServerWebInitializer").AddComponent<ServerWebAccessInitializer>();
			ServerComm.SetRootURL(root);
			ServerComm.SetDefaultErrorCallback(e => defaultErrors.Add(e), (e, isMax, isTimeout, retry) => fatals.Add(e));
			ServerComm.SetFatalErrorCallback(e => fatals.Add(e), null, null, e => fatals.Add(e));
		}

		// The menu scene's parts (a prefab instance: its parts are placeholders) with the page under the camera; the page opened as
		// the menu opens it, up to its product list.
		CpPurchaseMain OpenPage(System.Action ended)
		{
			GameObject ui = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI Root (2D)"));
			ui.name = "UI Root (2D)";
			Transform camera = ui.transform.Find("Camera");
			camera.Find("SystemPanel/Indicator");
			CpPurchaseMain page = camera.Find("CpPurchase").gameObject.AddComponent<CpPurchaseMain>();
			page.mScrollView = page.transform.Find("Scroll").GetComponent<UIScrollView>();
			page.transform.Find("BtnReturnFrame").gameObject.AddComponent<TweenPosition>();
			CpPurchase.StartPurchasingSomeCp(() => ended(), null);
			Wait(() => (bool)typeof(CpPurchaseMain).GetField("mIsProductLoadEnd", ANY).GetValue(page));
			return page;
		}

		static EventListener BuyButton(CpPurchaseMain page)
		{
			return Array.Find(page.mScrollView.GetComponentsInChildren<EventListener>(true), l => l.name == "BuyBtn" && l.gameObject.activeInHierarchy);
		}

		public void Dispose()
		{
			if (host != null) host.Stop();
			if (loopback != null) loopback.Dispose();
			EngineHost.PlainHttpServers.Remove(serverAuthority);
			CpPurchase.gCpPurchaseMain = null;
			CpPurchaseService.destroy();
			EngineHost.Reset();
			Singleton<UserStatus>.Reset();
			try { Directory.Delete(dataDir, true); } catch (Exception) { }
		}

		void Wait(Func<bool> done = null)
		{
			Stopwatch sw = Stopwatch.StartNew();
			EngineHost.RunFrame();
			while (rm.GetIsRequesting() || (done != null && !done())) {
				Assert.True(sw.ElapsedMilliseconds < 5000, "the request did not finish in time");
				Assert.Empty(fatals);
				EngineHost.RunFrame();
				Thread.Sleep(1);
			}
		}

		CpInfoResponse CpInfo()
		{
			CpInfoResponse info = null;
			ServerComm.Request<CpInfoResponse>(CpInfoRequest.Create(), r => info = r);
			Wait(() => info != null);
			return info;
		}

		[Fact]
		public void ServerRefusingThePurchaseGrantsNoCp()
		{
			int port = GameProcess.FreePort();
			host = GameServerHost.Start(port);
			Connect(host.BaseUrl);
			bool registered = false;
			rm.RegistAccount(() => registered = true, "");
			Wait(() => registered);
			ServerWebResponse loginError = new ServerWebResponse();
			rm.Login(e => loginError = e);
			Wait(() => loginError == null || loginError.exception != null);
			Assert.Null(loginError);
			rm.RequestPlayerBasic(true);
			rm.RequestPlayerState(true);
			Wait();
			int cpBefore = Singleton<UserStatus>.GetInstance().playerState.cp;
			CpInfoResponse before = CpInfo();

			bool ended = false;
			CpPurchaseMain page = OpenPage(() => ended = true);

			// The row the page builds for a listed product (the stand-in lists none), then a tap on its buy button.
			object list = typeof(CpPurchaseMain).GetField("mItemList", ANY).GetValue(page);
			SSvCpProduct product = new SSvCpProduct { product_id = "cp_100", item_name = "100 CP", price = 120, add_cp_buy = 100 };
			list.GetType().GetMethod("AddItem").Invoke(list, new object[] { 0, 0, product,
				Delegate.CreateDelegate(typeof(RequestManager.RequestCb), page, "ShowBuyLoading"), page });
			CpPurchaseService.setAge(1990, 1);   // the buyer's age, as the page's date input stores it
			BuyButton(page).SendMessage("OnClick");
			Wait();
			EngineHost.RunFrames(3);

			// The server refuses to open the purchase (GalletecPurchaseStart answers an error): the request's error path runs, so the
			// store is never asked for a payment, no balance refresh is armed and the page stays ready for another try.
			Assert.IsType<ServerWebResponseException>(Assert.Single(defaultErrors));
			Assert.Equal(string.Empty, typeof(CpPurchaseMain).GetField("galletec_uuid", ANY).GetValue(page));
			Assert.False((bool)typeof(CpPurchaseMain).GetField("mIsBuying", ANY).GetValue(page));
			Assert.False(ended);
			Assert.True(CpPurchase.GetIsActPurchasing());
			// No CP: the client's state and the server's account are as before.
			Assert.Equal(cpBefore, Singleton<UserStatus>.GetInstance().playerState.cp);
			CpInfoResponse after = CpInfo();
			Assert.Equal(0, after.buy);
			Assert.Equal(before.free, after.free);
		}

		[Fact]
		public void StoreCancelsThePaymentSoNoCpRefreshIsAsked()
		{
			// A server that lists one CP product (of 6000) and opens its purchase (the stand-in refuses every purchase start, so the
			// store's answer is reached only through these two scripted answers); every other call gets an empty answer of its kind.
			loopback = new LoopbackServer();
			loopback.Answer = (n, req) => {
				string name = req.Url.AbsolutePath.Substring(req.Url.AbsolutePath.LastIndexOf('/') + 1).Replace(".do", "");
				if (name == "IapCpProductList")
					return Tuple.Create(200, "{\"__type\":\"IapCpProductList\",\"res_code\":0,\"product_list\":[{\"product_id\":\"cp_100\","
						+ "\"item_name\":\"100 CP\",\"price\":6000,\"add_cp_buy\":100,\"add_cp_free\":0,\"group_id\":1,\"prizepack_present_list\":[]}]}");
				if (name == "GalletecPurchaseStart")
					return Tuple.Create(200, "{\"__type\":\"GalletecPurchaseStart\",\"res_code\":0,\"uniq_id\":\"u-1\"}");
				if (name == "GetBaseData")  // the page's navigator (fairy) data
					return Tuple.Create(200, "{\"__type\":\"GetBaseData\",\"res_code\":0,\"navi_chara_list\":[]}");
				return Tuple.Create(200, "{\"__type\":\"" + name + "\",\"res_code\":0}");
			};
			Connect(loopback.Root);
			Singleton<UserStatus>.GetInstance().playerBasic = new PlayerData.Basic { tutorialStep = 1 };
			Singleton<UserStatus>.GetInstance().playerState = new PlayerData.State { cp = 300 };
			CpPurchaseMain page = OpenPage(() => { });
			UILabel cpLabel = page.transform.Find("CurrCp/Lbl").GetComponent<UILabel>();
			Assert.Equal("300", cpLabel.text);

			// The purchase plug-in's check comes first: a buyer of 14 is refused (over the month's limit for that age), so the
			// server is not asked; an adult's purchase goes on.
			CpPurchaseService.setAge(DateTime.Now.Year - 14, 1);
			BuyButton(page).SendMessage("OnClick");
			Wait();
			lock (loopback.Requests) Assert.DoesNotContain(loopback.Requests, r => r.Url.AbsolutePath.EndsWith("GalletecPurchaseStart.do"));
			CpPurchaseService.setAge(DateTime.Now.Year - 30, 1);
			BuyButton(page).SendMessage("OnClick");
			Wait();
			EngineHost.RunFrames(3);

			// The purchase was opened (uuid kept for a refresh), the store answered unpaid: the not-purchased branch counts the
			// failure, the page is free again and no CP refresh is armed or sent.
			object item = ((IList)typeof(CpPurchaseMain).GetNestedType("ItemList", ANY).GetField("mItems", ANY)
				.GetValue(typeof(CpPurchaseMain).GetField("mItemList", ANY).GetValue(page)))[0];
			Assert.Equal(1, item.GetType().GetField("falseCount", ANY).GetValue(item));
			Assert.Equal("u-1", typeof(CpPurchaseMain).GetField("galletec_uuid", ANY).GetValue(page));
			Assert.False((bool)typeof(CpPurchaseMain).GetField("galletec_RefreshActive", ANY).GetValue(page));
			Assert.False((bool)typeof(CpPurchaseMain).GetField("mIsBuying", ANY).GetValue(page));
			lock (loopback.Requests) {
				Assert.Contains(loopback.Requests, r => r.Url.AbsolutePath.EndsWith("GalletecPurchaseStart.do"));
				Assert.DoesNotContain(loopback.Requests, r => r.Url.AbsolutePath.Contains("RefreshCP"));
			}
			Assert.Equal(300, Singleton<UserStatus>.GetInstance().playerState.cp);
			Assert.Equal("300", cpLabel.text);
			Assert.Empty(defaultErrors);
		}
	}
}
