/*
 * Runs the game's request layer end to end against a GameServerHost on a free loopback port, with
 * a new server, data folder and engine state for each test. Each RequestManager call is finished
 * by Wait, which pumps frames until nothing is outstanding. Wait fails at once on a fatal error,
 * or after five seconds. Ordinary refusals collect in defaultErrors, so a test that expects one
 * waits for a count of one. NewPlayer runs the title chain and returns the account id; Login with
 * an id first moves to another device's session.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// The game's RequestManager and server layer (ServerComm over HTTP) against the game server stand-in on a free loopback port.
	public class GameServerTests : IDisposable
	{
		readonly GameServerHost host;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "gsrv-tests-" + Guid.NewGuid().ToString("N"));
		readonly List<Exception> defaultErrors = new List<Exception>();
		readonly List<Exception> fatals = new List<Exception>();
		RequestManager rm;
		/// <summary>
		/// Fetched on every use, so after OtherDevice resets UserStatus the tests read the new
		/// instance, not the old player's.
		/// </summary>
		UserStatus us { get { return Singleton<UserStatus>.GetInstance(); } }

		public GameServerTests()
		{
			GameProcess.Restart(dataDir);
			NetworkContext.authUser = string.Empty;
			NetworkContext.timeoutMsec = 30000;

			int port = GameProcess.FreePort();
			host = GameServerHost.Start(port);

			new GameObject("ServerCommObject").AddComponent<ServerComm>();
			new GameObject("ServerWebInitializer").AddComponent<ServerWebAccessInitializer>();
			ServerComm.SetRootURL(host.BaseUrl);
			ServerComm.SetChatURL(host.BaseUrl);   // Boot takes it from CommonGetUrl's chat_url
			// Default errors are kept for assertions. The four-argument handler and every fatal
			// handler feed fatals, which Wait turns into a test failure.
			ServerComm.SetDefaultErrorCallback(e => defaultErrors.Add(e), (e, isMax, isTimeout, retry) => fatals.Add(e));
			ServerComm.SetFatalErrorCallback(e => fatals.Add(e), null, null, e => fatals.Add(e));
			rm = RequestManager.GetInstance();
		}

		public void Dispose()
		{
			host.Stop();
			EngineHost.Reset();
			Singleton<UserStatus>.Reset();
			try { Directory.Delete(dataDir, true); } catch (Exception) { }
		}

		// Runs frames until the RequestManager has no request outstanding (and the extra condition holds).
		void Wait(Func<bool> done = null)
		{
			// Fatals are checked on every pass of the loop, so a fatal error stops the test right
			// away rather than at the 5-second limit.
			Stopwatch sw = Stopwatch.StartNew();
			EngineHost.RunFrame();
			while (rm.GetIsRequesting() || (done != null && !done())) {
				Assert.True(sw.ElapsedMilliseconds < 5000, "the request did not finish in time: " + Pending());
				Assert.Empty(fatals);
				EngineHost.RunFrame();
				Thread.Sleep(1);
			}
		}

		/// <summary>
		/// Reads RequestManager's private mRequestChecker and mOrderChecker by reflection to list
		/// the keys still open in the timeout message. If either field is renamed, GetField returns
		/// null and this throws a NullReferenceException.
		/// </summary>
		string Pending()
		{
			List<string> keys = new List<string>();
			foreach (string f in new[] { "mRequestChecker", "mOrderChecker" })
				keys.AddRange(((Dictionary<string, bool>)typeof(RequestManager).GetField(f, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rm)).Keys);
			return string.Join(",", keys) + " errors: " + string.Join(" | ", defaultErrors.Select(e => e.Message));
		}

		// The title chain through the game's RequestManager: RegistAccount, Login, master data, a character, its cards and items, the home state.
		string NewPlayer(string name)
		{
			// After this chain, us holds the new player's user id, actor, card and item stock, and
			// player state.
			bool registered = false;
			rm.RegistAccount(() => registered = true, "");
			Wait(() => registered);
			Login();
			rm.RequestMasterData();
			Wait();
			// RegistActorRequest goes to https (first commit, ServerRequestClasses.cs); the stand-in serves plain HTTP, so the
			// character is made by a direct call here (plain form text: the server takes the logged-in account).
			using (System.Net.Http.HttpClient http = new System.Net.Http.HttpClient())
				Assert.Contains("\"res_code\":0", http.GetStringAsync(host.BaseUrl + "socialsv/RegistActor.do?name=" + name + "&gender=0").Result);
			rm.RequestCurrentActor(true);
			Wait();
			rm.RequestCardStock(true);
			rm.RequestItemStock(true);
			rm.RequestPlayerState(true);
			Wait();
			// as MenuController.RequestItemBase does: the base data of the standard items the player has none of
			rm.RequestItemBase(StdId.baseItemTbl.Where(id => us.StdIdNum(id) == 0).ToList());
			Wait();
			return Boot.GetAccountID();
		}

		// Another account plays on another device: its own session cookies and server-layer objects, no local chat time.
		void OtherDevice(string account)
		{
			// Both server-layer classes keep their instances in a private static field named
			// instanceDic. Clearing it and replacing HTTP.Request.cookies drops the previous
			// account's objects and session before the new initializer is added.
			foreach (Type t in new[] { typeof(ServerWebAccessControl), typeof(ServerWebAccessManager) })
				((IDictionary)t.GetField("instanceDic", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
			HTTP.Request.cookies = new CookieContainer();
			new GameObject("ServerWebInitializer").AddComponent<ServerWebAccessInitializer>();
			Boot.SetAccountID(account);
			Singleton<UserStatus>.Reset();
			Singleton<LocalSaveData>.GetInstance().chatTime = 0;
		}

		void Login(string account = null)
		{
			if (account != null) OtherDevice(account);
			// The placeholder is non-null, so the wait cannot end before the callback runs unless
			// the placeholder itself carries an exception. The callback leaves null on success,
			// and Assert.Null demands exactly that.
			ServerWebResponse loginError = new ServerWebResponse();
			rm.Login(e => loginError = e);
			Wait(() => loginError == null || loginError.exception != null);
			Assert.Null(loginError);
			rm.RequestPlayerBasic(true);
			rm.RequestCurrentActor(true);
			Wait();
		}

		[Fact]
		public void RegistAccountAndLoginGiveAUserAndItsHomeState()
		{
			string account = NewPlayer("Alice");
			Assert.False(string.IsNullOrEmpty(account));
			Assert.NotEqual(0, us.userId);
			Assert.Equal("Alice", us.playerActor.name);
			Assert.NotEmpty(us.cardStock);
			Assert.True(us.playerState.money > 0);
			Assert.Empty(defaultErrors);

			// an unknown account is refused at login (the caller's handler gets it)
			Boot.SetAccountID("nosuchaccount");
			ServerWebResponse err = null;
			rm.Login(e => err = e);
			Wait(() => err != null);
			Assert.NotNull(err.exception);
		}

		/// <summary>
		/// Fetches the player state again before reading money, so the value reflects every sale or
		/// purchase made so far.
		/// </summary>
		int Money() { rm.RequestPlayerState(true); Wait(); return us.playerState.money; }

		[Fact]
		public void HomeDailyLoginBonusGoesToThePresentBoxAndIsReceivedOnce()
		{
			NewPlayer("Bea");
			Assert.True(us.playerHomeBatch.nbPresent > 0);
			rm.RequestLoginBonus();
			Wait();
			Assert.NotNull(us.playerLoginBonus);
			rm.RequestPresentBox();
			Wait();
			// The bonus is taken to be the newest present, the last one in the list. Accepting it
			// adds its itemNum, and after a refresh the stock must show the same count with one
			// present fewer, so the gift is credited once.
			PlayerData.PresentData bonus = us.mPresentDatas.Last();
			int had = us.ItemNum(bonus.stdId), count = us.mPresentDatas.Count;

			bool got = false;
			rm.AcceptAPresent(() => got = true, bonus);
			Wait(() => got);
			Assert.Equal(had + bonus.itemNum, us.ItemNum(bonus.stdId));
			rm.RequestItemStock(true);
			rm.RequestPresentBox();
			Wait();
			Assert.Equal(had + bonus.itemNum, us.ItemNum(bonus.stdId));
			Assert.Equal(count - 1, us.mPresentDatas.Count);
			Assert.DoesNotContain(us.mPresentDatas, p => p.pid == bonus.pid);

			// a second claim the same day brings no new bonus
			Singleton<UserStatus>.GetInstance().loginBonusDate = 0;
			us.playerLoginBonus = null;
			rm.RequestLoginBonus();
			Wait();
			Assert.Null(us.playerLoginBonus);

			rm.RetrieveMissionList();
			Wait();
			Assert.NotEmpty(us.playerMissions.mission);
			Assert.Empty(defaultErrors);
		}

		/// <summary>
		/// Selling a locked card brings exactly one default error, and the card stays in the stock,
		/// still locked. A second toggle unlocks it, and then the sale goes through. Assert.Single
		/// at the end shows that the locked sale was the only refusal.
		/// </summary>
		[Fact]
		public void SoldCardsAndItemsLeaveTheListsButALockedCardIsNotSold()
		{
			NewPlayer("Cid");
			CardData card = us.cardStock[0];
			bool locked = false;
			rm.ToggleEqLock(() => locked = true, card);
			Wait(() => locked);
			Assert.True(card.isLock);

			rm.RequestOrderSellCard(new List<long> { card.id });
			Wait(() => defaultErrors.Count == 1);
			rm.RequestCardStock(true);
			Wait();
			Assert.Contains(us.cardStock, c => c.id == card.id && c.isLock);

			// Taken again from the refreshed stock, so the toggle starts from the lock flag the
			// server reported.
			card = us.GetCard(card.id);
			locked = false;
			rm.ToggleEqLock(() => locked = true, card);
			Wait(() => locked);
			rm.RequestOrderSellCard(new List<long> { card.id });
			Wait();
			int afterSale = us.playerState.money;
			rm.RequestCardStock(true);
			Wait();
			Assert.DoesNotContain(us.cardStock, c => c.id == card.id);
			Assert.Equal(Money(), afterSale);   // the reply's total is the player's money

			int potions = us.ItemNum(200002), before = us.playerState.money;
			rm.RequestOrderSellItem(200002, 2);
			Wait();
			rm.RequestItemStock(true);
			Wait();
			Assert.Equal(potions - 2, us.ItemNum(200002));
			Assert.True(Money() > before);
			Assert.Single(defaultErrors);
		}

		[Fact]
		public void GachaDrawAddsTheDrawnCardToTheCardList()
		{
			NewPlayer("Dan");
			int cards = us.cardStock.Count;
			rm.RequestGachaBanner();
			Wait();
			// The first banner's num is how many cards one draw adds, so the stock must grow by
			// exactly that many.
			GachaData.Banner banner = us.gachaBanner[0];
			rm.RequestOrderGachaResult(banner, null);
			Wait(() => us.gachaResult != null);
			rm.RequestCardStock(true);
			Wait();
			Assert.Equal(cards + banner.num, us.cardStock.Count);
			Assert.Empty(defaultErrors);
		}

		[Fact]
		public void NormalShopBuyTakesMoneyAndGivesTheGoods()
		{
			NewPlayer("Eve");
			int money = us.playerState.money, potions = us.ItemNum(200002);
			// Worked values from the asserts: shop product 1 costs 25 money and gives 3 of item
			// 200002.
			rm.RequestOrderBuyNormalShop(1);
			Wait(() => us.buyItemShop != null);
			Assert.Single(us.buyItemShop);
			Assert.Equal(money - 25, Money());
			rm.RequestItemStock(true);
			Wait();
			Assert.Equal(potions + 3, us.ItemNum(200002));
			Assert.Empty(defaultErrors);
		}

		/// <summary>
		/// Completing before the item is ready brings one default error and no callback. Spending
		/// spirit finishes it for spiritCp CP, after which completion empties the slot and adds one
		/// potion.
		/// </summary>
		[Fact]
		public void CraftIsReceivedOnlyWhenDone()
		{
			NewPlayer("Fay");
			rm.RequestGameFactoryItems(0, true);
			Wait();
			GameData.FactoryItem potion = us.gameFactoryItems[0].First(x => x.stdId == 200002);
			int potions = us.ItemNum(200002);
			rm.RequestOrderFactoryCreate(0, 200002, 1, potion.recipe);
			Wait();
			Assert.Equal(1, us.playerFactories[0].createNum);

			bool received = false;
			rm.RequestOrderFactoryComplete(0, () => received = true);
			Wait(() => defaultErrors.Count == 1);   // not finished yet
			int cp = us.playerState.cp;
			rm.RequestOrderFactoryUseSpirit(0, 0, null);   // finish now for the CP price the client shows
			Wait();
			rm.RequestPlayerState(true);
			Wait();
			Assert.Equal(cp - us.playerHomePub.spiritCp, us.playerState.cp);
			rm.RequestOrderFactoryComplete(0, () => received = true);
			Wait(() => received);
			Assert.Equal(0, us.playerFactories[0].createNum);
			rm.RequestItemStock(true);
			Wait();
			Assert.Equal(potions + 1, us.ItemNum(200002));
		}

		[Fact]
		public void FriendSearchOfferAndAcceptBetweenTwoAccounts()
		{
			string alice = NewPlayer("Alice");
			int aliceId = us.userId;
			// From here us describes Bob, the player logged in now, who sends the friend request;
			// Login(alice) later switches to Alice's session.
			NewPlayer("Bob");
			int bobId = us.userId;

			// an unknown id: an empty result, which the search screen shows as "not found"
			rm.RequestFindFriendsById("999999999");
			Wait();
			Assert.Empty(us.findFriends);
			rm.RequestFindFriendsById(aliceId.ToString());
			Wait();
			Assert.Equal("Alice", Assert.Single(us.findFriends).name);

			rm.RequestOrderFriendReq(new List<long> { aliceId });
			Wait(() => us.orderFriendReq != null);
			Assert.Equal(OrderData.FRIEND_RESULT.SUCCESS, Assert.Single(us.orderFriendReq));

			Login(alice);
			rm.RequestPlayerFriends();   // the friend screen's list: Bob's offer waits to be accepted
			Wait();
			// ACCEPT on Alice's side marks an offer she has not yet admitted; once she admits it,
			// Bob is listed with FRIEND.
			Assert.Equal(PlayerData.FRIEND_STAT.ACCEPT, Assert.Single(us.playerFriends).stat);
			rm.RequestOrderFriendAdmit(new List<long> { bobId });
			Wait(() => us.orderFriendAdmit != null);
			Assert.True(Assert.Single(us.orderFriendAdmit));
			rm.RequestPlayerFriends();
			Wait();
			Assert.Contains(us.playerFriends, f => f.id == bobId && f.stat == PlayerData.FRIEND_STAT.FRIEND);
			Assert.Empty(defaultErrors);
		}

		[Fact]
		public void ChatPostReachesTheOtherMemberAsANewMessage()
		{
			string alice = NewPlayer("Alice");
			string bob = NewPlayer("Bob");
			int bobId = us.userId;
			Login(alice);
			bool created = false;
			rm.CreateChatRoom(() => created = true, null, "Party", new List<int> { bobId });
			Wait(() => created);
			// The room just created is the first one in the list, as the title check confirms. Its
			// one post must be Alice's own, stamped from 60 seconds before now up to 1 second
			// after.
			GameData.ChatThread room = us.mChatRooms[0];
			Assert.Equal("Party", room.title);
			List<GameData.ChatRecord> posts = null;
			rm.PostToChatRoom(p => posts = p, room, "hello");
			Wait(() => posts != null);
			GameData.ChatRecord mine = Assert.Single(posts);
			Assert.Equal("hello", mine.comment);
			Assert.True(mine.isMine);
			Assert.InRange(mine.time, DateTimeOffset.UtcNow.ToUnixTimeSeconds() - 60, DateTimeOffset.UtcNow.ToUnixTimeSeconds() + 1);

			Login(bob);
			rm.RequestChatPopup();
			Wait(() => us.chatPopup != null);
			Assert.Equal("hello", us.chatPopup.msg);
			Assert.Equal(room.threadId, us.chatPopup.tid);
			Assert.True(us.chatPopup.reloadTime > 0);
			Assert.Empty(defaultErrors);
		}

		[Fact]
		public void QuestListsAndAStartWithTooLittleStaminaIsRefused()
		{
			NewPlayer("Gus");
			rm.RequestPlayerWorlds();
			rm.RequestPlayerDungeons(1, 101, 0);
			Wait();
			Assert.Equal(2, us.playerWorlds.Count);
			Assert.Equal(4, us.playerDungeons[101].Count);

			// the game starts a dungeon through a matching room: QuestStart's ticket is the room id
			MatchingCreateRoomResponse room = null;
			ServerComm.Request<MatchingCreateRoomResponse>(MatchingCreateRoomRequest.Create(20101, 0), r => room = r);
			Wait(() => room != null);
			// The loop keeps starting the dungeon until it is refused. With stamina 30 and cost 6
			// it makes 5 starts, and the sixth is refused with state 1. The assert inside the loop
			// stops it if more starts succeed than stamina / cost allows.
			int stamina = us.playerState.stpVal, cost = 6, starts = 0;
			ServerWebResponse refused = null;
			while (refused == null) {
				bool done = false;
				rm.RequestOrderBeginDungeon(room.room.room_id, Matching.ConnectType.SINGLE, null, r => { refused = r; done = true; });
				Wait(() => done);
				if (refused == null) starts++;
				Assert.True(starts <= stamina / cost);
			}
			Assert.Equal(stamina / cost, starts);
			Assert.Equal(1, Assert.IsType<ServerWebResponseException>(refused.exception).state);
			Assert.Empty(defaultErrors);
		}

		/// <summary>
		/// Starting the purchase succeeds. Completing it brings one default error, skips the
		/// completed callback, leaves no request open, and leaves CP unchanged.
		/// </summary>
		[Fact]
		public void CpPurchaseCompletesUnpaid()
		{
			NewPlayer("Hal");
			int cp = us.playerState.cp;
			bool started = false;
			rm.RequestStartIapPurchaseGoogle(() => started = true, 0, 1, 1, "bundle", "cp_100");
			Wait(() => started);
			bool completed = false;
			rm.RequestCompleteIapPurchaseGoogle(() => completed = true, 0, 1, 1, "bundle", "tx1", "receipt", 0);
			Wait(() => defaultErrors.Count == 1);
			Assert.False(completed);
			Assert.False(rm.GetIsRequesting());
			rm.RequestPlayerState(true);
			Wait();
			Assert.Equal(cp, us.playerState.cp);
		}
	}
}
