using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using GameServer;
using UnityEngine;
using Xunit;

namespace ARPG.Tests
{
	// The social jobs as the Player runs them: the game booted to Title against the game server stand-in on a free
	// loopback port, the player signed in by the title tap, a second player made on the stand-in in-process, then
	// the Friend scene loaded and driven by frames and clicks.
	public class SocialJobTests : IDisposable
	{
		readonly GameServerHost server;
		readonly string dataDir = Path.Combine(Path.GetTempPath(), "arpg-social-" + Guid.NewGuid().ToString("N"));
		string me;

		public SocialJobTests()
		{
			GameProcess.Restart(dataDir);
			server = GameProcess.StartServer();
			SceneTable.Register();
			Application.LoadLevel("Boot");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Title" && PlayerStart.Shown(PlayerStart.StartButton)), "no Title");
			UICamera.Click(GameObject.Find(PlayerStart.StartButton));
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Adventure"), "no sign-in");
			EngineHost.RunFrames(5);
			me = Boot.GetAccountID(false);
			Call("RegistActor", me, "name", "Alice", "gender", "0");
			// the player's state, which the Menu asks for before the Friend screen opens from it
			MonoSingleton<RequestManager>.GetInstance().RequestPlayerState(true);
			Assert.True(PlayerStart.RunUntil(() => Singleton<UserStatus>.GetInstance().playerState != null), "no player state");
		}

		public void Dispose()
		{
			server.Stop();
			EngineHost.Reset();
			try { Directory.Delete(dataDir, true); } catch (IOException) { }
		}

		// A handler of the stand-in called in-process for the given account.
		System.Text.Json.Nodes.JsonObject Call(string name, string account, params string[] kv)
		{
			Dictionary<string, string> f = new Dictionary<string, string>();
			for (int i = 0; i + 1 < kv.Length; i += 2) f[kv[i]] = kv[i + 1];
			lock (server.Endpoints) return server.Endpoints.Handle(name, f, account);
		}

		string NewPlayer(string name)
		{
			string id = (string)Call("RegistAccount", null, "uuid", Guid.NewGuid().ToString())["account_id"];
			Call("RegistActor", id, "name", name, "gender", "0");
			return id;
		}

		// The account's user id (by a Login on the stand-in; the player's own account is logged in last).
		int UserId(string account) { return (int)Call("Login", account, "account_id", account)["login"]["user_id"]; }

		// The stand-in's FriendList answer for an account: user id -> stat (3 friend, 2 offer sent, 1 offer received).
		Dictionary<int, int> ServerFriends(string account)
		{
			return Call("FriendList", account)["datas"].AsArray().ToDictionary(d => (int)d["id"], d => (int)d["stat"]);
		}

		void OpenFriends()
		{
			Application.LoadLevel("Friend");
			Assert.True(PlayerStart.RunUntil(() => Friends() != null && Friends().step == FriendController.STEP.FRIENDLIST), "no friend list");
			EngineHost.RunFrames(3);
		}

		void Tab(string button, FriendController.STEP step)
		{
			UICamera.Click(GameObject.Find(Panel + "FriendBg/Head/" + button));
			Assert.True(PlayerStart.RunUntil(() => Friends().step == step), "no tab " + step);
			EngineHost.RunFrames(5);
		}

		// A row's button (shown) on the page under `page` for the player named `name`, clicked; the confirm window (a yes/no
		// question) answered yes.
		void RowButton(string page, string button, string name, bool confirm)
		{
			EventListener b = null;
			Assert.True(PlayerStart.RunUntil(() => (b = GameObject.Find(Panel + page).GetComponentsInChildren<EventListener>().FirstOrDefault(l => l.name == button
				&& l.gameObject.activeInHierarchy && l.mObj is PlayerData.Friend && ((PlayerData.Friend)l.mObj).name == name)) != null), "no " + button + " for " + name);
			UICamera.Click(b.gameObject);
			if (confirm) Confirm(true);
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "request did not end");
			EngineHost.RunFrames(3);
		}

		static void Confirm(bool question = false)
		{
			CommonWindow w = MonoSingleton<CommonWindow>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => w.GetActive()), "no window");
			Assert.Equal(question, w.is2BtnMode);
			w.OnClickBtn1();
		}

		FriendController Friends() { return UnityEngine.Object.FindObjectOfType<FriendController>(); }
		static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }
		const string Panel = "FriendPanel/", NoMessage = "FriendPanel/FriendBg/NoMessage";

		// A text field selected by a tap and typed into: the text shows in its label.
		static void Type(string path, string text)
		{
			UICamera.Click(GameObject.Find(path));
			EngineHost.TypeText(text);
			EngineHost.RunFrame();
			Assert.Equal(text, GameObject.Find(path).GetComponent<UIInput>().label.text);
		}

		void Search(string id)
		{
			// the ID field tapped, what an earlier search left in it deleted, the ID typed
			StartJob.Retype(GameObject.Find(Panel + "SearchMain/m_SerchInput/InputFrame/InputID").GetComponent<UIInput>(), id);
			UICamera.Click(GameObject.Find(Panel + "SearchMain/m_SerchInput/InputFrame/SearchBtn"));
			Assert.True(PlayerStart.RunUntil(() => Friends().step == FriendController.STEP.SEARCH_RESULT && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), "no search result");
			EngineHost.RunFrames(3);
		}

		// J25: the Friend scene signs the player's list in, a search by an unknown ID shows the code's "not found"
		// message, a search by the other player's ID finds that player.
		[Fact]
		public void FriendsSearchByIdShowsNotFoundOrThePlayer()
		{
			int bobUser = UserId(NewPlayer("Bob"));
			UserId(me);   // the stand-in's last login is the player again
			OpenFriends();
			Tab("SearchBtn", FriendController.STEP.SEARCH_INPUT);
			Search("99999999");
			Assert.Empty(Singleton<UserStatus>.GetInstance().findFriends);
			Assert.True(PlayerStart.Shown(NoMessage));
			Assert.Contains("No player found.", Label(NoMessage + "/Label"));

			UICamera.Click(GameObject.Find(Panel + "SearchMain/m_SerchResult/ResearchBtn"));
			Assert.True(PlayerStart.RunUntil(() => Friends().step == FriendController.STEP.SEARCH_INPUT), "not back at the search fields");
			EngineHost.RunFrames(3);
			Search(bobUser.ToString());
			Assert.Equal("Bob", Assert.Single(Singleton<UserStatus>.GetInstance().findFriends).name);
			Assert.False(PlayerStart.Shown(NoMessage));
		}

		// J25: a request sent from the search result reaches the other player; a request received is approved on the
		// approval page (both become friends on the server); the friend's row shows its weapon's card; the friend's profile opens from its row; a friend is removed from the
		// friend list page.
		[Fact]
		public void FriendRequestApproveAndRemove()
		{
			string bob = NewPlayer("Bob"), carol = NewPlayer("Carol");
			int bobUser = UserId(bob), carolUser = UserId(carol), meUser = UserId(me);
			Call("FriendOffer", carol, "ids", meUser.ToString());
			OpenFriends();
			// the counters are counted as the scene opens: no friend yet ("0/max" and the "no entries" message), Carol's request
			Assert.Equal("0/" + Singleton<UserStatus>.GetInstance().playerState.friendMax, Label(Panel + "FriendNum/FriendNumLabel"));
			Assert.True(PlayerStart.Shown(NoMessage));
			Tab("ApprovalBtn", FriendController.STEP.APPROVAL);
			Assert.True(PlayerStart.RunUntil(() => Label(Panel + "FriendNum/FriendNumLabel") == "1" && !PlayerStart.Shown(NoMessage)), "approval count " + Label(Panel + "FriendNum/FriendNumLabel"));

			Tab("SearchBtn", FriendController.STEP.SEARCH_INPUT);
			Search(bobUser.ToString());
			RowButton("SearchMain", "RequestBtn", "Bob", true);
			Assert.Equal(1, ServerFriends(bob)[meUser]);
			Confirm();   // the "request sent" notice, whose close drops the row
			EngineHost.RunFrames(2);
			Assert.DoesNotContain(Singleton<UserStatus>.GetInstance().findFriends, f => f.name == "Bob");

			Tab("ApprovalBtn", FriendController.STEP.APPROVAL);
			RowButton("ApprovalMain", "YesBtn", "Carol", false);
			Assert.Equal(3, ServerFriends(carol)[meUser]);
			Assert.Contains(Singleton<UserStatus>.GetInstance().playerFriends, f => f.name == "Carol" && f.stat == PlayerData.FRIEND_STAT.FRIEND);

			Tab("FriendListBtn", FriendController.STEP.FRIENDLIST);
			// the row's last login (the list's time in ms): just now
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find(Panel + "FriendListMain").GetComponentsInChildren<UILabel>().Any(l => l.gameObject.activeInHierarchy && l.text == "Online now")), "no last login");
			// and its icon, the friend's weapon's card
			Assert.True(PlayerStart.RunUntil(() => GameObject.Find(Panel + "FriendListMain").GetComponentsInChildren<UITexture>().Any(t => t.gameObject.activeInHierarchy && t.mainTexture != null && t.mainTexture.name == "card_s_300001")), "no friend icon");
			// the friend's profile (J23) from the row's detail button: its name, a character that a drag turns
			UICamera.Click(GameObject.Find(Panel + "FriendListMain").GetComponentsInChildren<EventListener>().First(l => l.name == "DetailBtn" && l.gameObject.activeInHierarchy && carolUser.Equals(l.mObj)).gameObject);
			const string Profile = "UI Root (2D)/Camera/SystemPanel/MenuCommonUserStatus/Wrapper/";
			Assert.True(PlayerStart.RunUntil(() => MonoSingleton<CommonUserStatus>.GetInstance().isActive && Label(Profile + "PlayerStatus/PlayerNameField/Text") == "Carol"), "no profile");
			EngineHost.RunFrames(20);
			GameObject actor = GameObject.Find(Profile + "CharacterStatus/ActorBase");
			UICamera.Notify(actor, "OnDrag", new Vector2(30f, 0f));
			Assert.NotEqual(Quaternion.identity, actor.transform.Find("Target").localRotation);
			UICamera.Click(GameObject.Find(Profile + "CloseBtn"));
			Assert.True(PlayerStart.RunUntil(() => !MonoSingleton<CommonUserStatus>.GetInstance().isActive), "profile still open");
			RowButton("FriendListMain", "DeleteBtn", "Carol", true);
			Assert.False(ServerFriends(carol).ContainsKey(meUser));
			Assert.DoesNotContain(Singleton<UserStatus>.GetInstance().playerFriends, f => f.name == "Carol" && f.stat == PlayerData.FRIEND_STAT.FRIEND);

			// the slot count's expand button: paid with CP (asked, then told), five more slots on the server
			int max = (int)Call("Home", me)["state"]["friend_max"];
			UICamera.Click(GameObject.Find(Panel + "FriendListMain/FriendSlotExpandingBtn"));
			Confirm(true);
			Confirm();
			Assert.Equal(max + 5, (int)Call("Home", me)["state"]["friend_max"]);
		}

		// J26: a new group made on the group chat page (its button, the friend picked, submit, a name, OK) is created on the server
		// with the friend; the friend's message shows in its room, and the open room shows the friend's next post at its reload; a
		// message typed and sent there reaches the room on the server; the header's tabs are off in the room; back, tapped while that reload's posts are on their way, is
		// taken once they have come, and leaves the room, whose row shows that newest post; the room entered again sends too, and
		// leaving it for good (its quit button, beside a second room) takes it off the server's list, and the room list's tabs
		// work again; nothing throws.
		[Fact]
		public void GroupChatMakesARoomShowsItAndSendsAMessage()
		{
			string carol = NewPlayer("Carol");
			int carolUser = UserId(carol), meUser = UserId(me);
			Call("FriendOffer", carol, "ids", meUser.ToString());
			Call("FriendAccept", me, "ids", carolUser.ToString());
			OpenFriends();

			Tab("GroupChatBtn", FriendController.STEP.GROUPCHAT_GROUP);
			FriendGroupChatMain main = GameObject.Find(Panel + "GroupChatMain").GetComponent<FriendGroupChatMain>();
			FriendGroupSelect rooms = main.m_ChatRoomSel;
			Assert.True(PlayerStart.RunUntil(() => rooms.machineState == MonoBhvEx.MachineState.Activated), "no room list");
			UICamera.Click(GameObject.Find(Panel + "GroupChatMain/m_ChatRoomSel/NewGroupBtn"));
			EventListener pick = null;
			Assert.True(PlayerStart.RunUntil(() => main.m_FriendSelect.machineState == MonoBhvEx.MachineState.Activated && (pick = main.m_FriendSelect.GetComponentsInChildren<EventListener>()
				.FirstOrDefault(l => l.gameObject.activeInHierarchy && l.mObj is FriendGroupFriendSelect.FrndListDataObj && ((FriendGroupFriendSelect.FrndListDataObj)l.mObj).mFriendData.name == "Carol")) != null), "no Carol to pick");
			UICamera.Click(pick.gameObject);
			UIButton submit = GameObject.Find(Panel + "GroupChatMain/m_FriendSelect/SubmitBtn").GetComponent<UIButton>();
			Assert.True(PlayerStart.RunUntil(() => submit.gameObject.activeInHierarchy && submit.isEnabled), "no submit");
			UICamera.Click(submit.gameObject);
			Assert.True(PlayerStart.RunUntil(() => Friends().step == FriendController.STEP.GROUPCHAT_ROOM_NAME), "no room name");
			Type(Panel + "RoomName/Wrapper/Name/InputWrapper", "Tea");
			UICamera.Click(GameObject.Find(Panel + "RoomName/OKBtn"));
			System.Text.Json.Nodes.JsonNode made = null;
			Assert.True(PlayerStart.RunUntil(() => (made = Call("ChatGroupRoomList", carol)["chat_thread_list"].AsArray().FirstOrDefault(r => (string)r["title"] == "Tea")) != null), "no room on the server");
			long room = (long)made["threadId"];
			Call("Chat", carol, "thread_id", room.ToString(), "message", "hello from Carol", "time", "0");
			Call("ChatGroupRoomCreate", carol, "title", "Cake", "member_ids", meUser.ToString());
			List<string> thrown = new List<string>();
			Application.RegisterLogCallback((c, st, t) => { if (t == LogType.Exception) thrown.Add(c + st); });

			// the room row, tapped once the room list has come back (it is reloaded after a room is made)
			EventListener row = null;
			Assert.True(PlayerStart.RunUntil(() => rooms.machineState == MonoBhvEx.MachineState.Activated && Singleton<UserStatus>.GetInstance().mChatRooms != null && (row = rooms.GetComponentsInChildren<EventListener>()
				.FirstOrDefault(l => l.gameObject.activeInHierarchy && l.mObj is FriendGroupSelect.RoomDataObj && ((FriendGroupSelect.RoomDataObj)l.mObj).mRoom.title == "Tea")) != null), "no room row");
			UICamera.Click(row.gameObject);
			const string Chat = Panel + "GroupChatMain/GroupChat/";
			Func<string, bool> shown = text => PlayerStart.RunUntil(() => GameObject.Find(Chat + "MsgScroller").GetComponentsInChildren<UILabel>()
				.Any(l => l.gameObject.activeInHierarchy && l.text.Contains(text)));
			Assert.True(shown("hello from Carol"), "no message from Carol");
			// its poster's icon: her weapon's card (the starting sword)
			Assert.Equal("card_s_300001", GameObject.Find(Chat + "MsgScroller").GetComponentsInChildren<UITexture>().Single(t => t.name == "IconS").mainTexture?.name);
			Call("Chat", carol, "thread_id", room.ToString(), "message", "still there?", "time", "0");
			Assert.True(shown("still there?"), "the open room not refreshed");
			// the header's tabs are switched off in the room (its gamepad view): a tap on one changes nothing
			UICamera.Click(GameObject.Find(Panel + "FriendBg/Head/FriendListBtn"));
			EngineHost.RunFrames(10);
			Assert.Equal(FriendController.STEP.GROUPCHAT_CHATTING, Friends().step);

			Action<string> send = text =>
			{
				Type(Chat + "Input", text);
				UICamera.Click(GameObject.Find(Chat + "SendBtn"));
				Assert.True(PlayerStart.RunUntil(() => Call("Chat", carol, "thread_id", room.ToString(), "time", "0")["chat_record_list"].AsArray()
					.Any(m => (string)m["comment"] == text && (int)m["user_id"] == meUser)), text + ": message not on the server");
			};
			send("hi Carol");
			GameObject back = GameObject.Find(Panel + "FriendBg/BtnReturnFrame/ReturnBtn");
			RequestManager rm = MonoSingleton<RequestManager>.GetInstance();
			Assert.True(PlayerStart.RunUntil(() => rm.IsUpdatingChatPosts(true)), "no reload of the open room");
			UICamera.Click(back);
			int frame = 0;
			Assert.True(PlayerStart.RunUntil(() => { if (++frame % 30 == 0) UICamera.Click(back); return Friends().step == FriendController.STEP.GROUPCHAT_GROUP; }), "room not left");
			Assert.True(PlayerStart.RunUntil(() => rooms.machineState == MonoBhvEx.MachineState.Activated && row.gameObject.activeInHierarchy
				&& row.transform.Find("LabelComment").GetComponent<UILabel>().text == "hi Carol"), "no room list with the newest post");
			UICamera.Click(row.gameObject);
			Assert.True(PlayerStart.RunUntil(() => Friends().step == FriendController.STEP.GROUPCHAT_CHATTING) && shown("hi Carol"), "room not entered again");
			EngineHost.RunFrames(90);   // a send is taken 3 s after the last one
			send("bye");
			UICamera.Click(GameObject.Find(Chat + "QuitBtn"));
			Confirm(true);
			Assert.True(PlayerStart.RunUntil(() => Friends().step == FriendController.STEP.GROUPCHAT_GROUP && rm.mRequestChatListCb == null && !rm.IsUpdatingChatPosts(true)
				&& rooms.machineState == MonoBhvEx.MachineState.Activated), "room not quit");
			Assert.DoesNotContain(Call("ChatGroupRoomList", me)["chat_thread_list"].AsArray(), r => (string)r["title"] == "Tea");
			// back on the room list, its tabs are on again
			Tab("FriendListBtn", FriendController.STEP.FRIENDLIST);
			Assert.Empty(thrown);
		}
	}

	// The social jobs' ways in from the Menu's home (MenuStart): the friend button to the Friend scene and back (J25, J26),
	// and the sub-menu's chat phrase settings (J18).
	public class SocialMenuJobTests : IClassFixture<MenuStart>
	{
		readonly MenuStart start;
		public SocialMenuJobTests(MenuStart start) { this.start = start; }

		static void Click(string path)
		{
			GameObject go = null;
			Assert.True(PlayerStart.RunUntil(() => (go = GameObject.Find(path)) != null && go.activeInHierarchy && !MonoSingleton<RequestManager>.GetInstance().GetIsRequesting()), path + " not shown");
			UICamera.Click(go);
			EngineHost.RunFrames(2);
		}

		static FriendController Friends() { return UnityEngine.Object.FindObjectOfType<FriendController>(); }

		// J25/J26: the home's friend button opens the friend list; its group chat tab shows the rooms; "back" goes home. The home's
		// group chat banner opens the rooms straight away.
		[Fact]
		public void HomeFriendButtonOpensFriendsAndGroupChatThenBack()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnFriend");
			Assert.True(PlayerStart.RunUntil(() => Application.loadedLevelName == "Friend" && Friends() != null && Friends().step == FriendController.STEP.FRIENDLIST), "no friend list: " + Application.loadedLevelName);
			Click("FriendPanel/FriendBg/Head/GroupChatBtn");
			BackHomeFromGroupChat();
			MenuHomeBannerCursor banner = null;
			Assert.True(PlayerStart.RunUntil(() => (banner = GameObject.Find("MenuPanel/m_homeMain/m_btnBannerAnim/MenuHomeBanner/ScrollView").GetComponentsInChildren<MenuHomeBannerCursor>()
				.FirstOrDefault(c => c.m_tex.gameObject.activeSelf && c.m_tex.mainTexture.name == "banner_group_chat")) != null), "no group chat banner");
			UICamera.Click(banner.gameObject);
			BackHomeFromGroupChat();
		}

		static void BackHomeFromGroupChat()
		{
			Assert.True(PlayerStart.RunUntil(() => Friends() != null && Friends().step == FriendController.STEP.GROUPCHAT_GROUP), "no group chat page: " + Application.loadedLevelName);
			// "back" is taken only once the page has finished opening; until the scene changes the player taps it again
			GameObject back = GameObject.Find("FriendPanel/FriendBg/BtnReturnFrame/ReturnBtn");
			int frame = 0;
			Assert.True(PlayerStart.RunUntil(() =>
			{
				if (Application.loadedLevelName == "Menu") return true;
				if (++frame % 30 == 0 && Friends() != null && Friends().step == FriendController.STEP.GROUPCHAT_GROUP) UICamera.Click(back);
				return false;
			}), "not back in Menu");
			Assert.True(MenuJobTests.AtHome(), "not home");
		}

		// J18: the settings show the account's phrases and auto-words (with their events and switches) from the stand-in; a phrase
		// typed (whole, with its comma) and an auto-word switched on are saved there when the panel is left with "back" (after the equipment screen too).
		[Fact]
		public void MsgSettingShowsAndSavesPhrasesAndAutoWords()
		{
			Assert.True(MenuJobTests.AtHome(), "not home");
			Account a = start.Account();
			lock (start.server.Endpoints) { a.Presets = new[] { "", "Thanks!" }; a.AutoWords[6] = "Heal me"; a.AutoWordsOn.Add(6); }
			// (the equipment screen seen first: its view, the return button in it, is switched off when it is left)
			Click("MenuPanel/m_homeMain/Contents/Content" + (int)GameData.SEQ_TUTORIAL_CONTENT.EQUIP + "/Open/Btn");
			Click("MenuPanel/m_homeMain/SubMenuHouseBase/BtnEquip");
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.EQUIP), "no equipment screen");
			Click("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
			Assert.True(MenuJobTests.AtHome(), "not home");
			Click("MenuPanel/m_homeMain/RightAnchor/FunctionBtnBase/BtnMenu");
			Click("MenuPanel/m_homeMain/SubMenuListBase/BtnMsgSetting");
			MenuMsgSetting panel = MenuJobTests.Controller().m_menuMsgSetting;
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.MSG_SETTING && panel.IsReturnable()), "no settings: " + MenuJobTests.Controller().Step);
			Assert.Equal("Thanks!", panel.m_presetInputs[1].value);
			Assert.Equal("Heal me", panel.m_autoWordInputs[6].value);
			Assert.True(panel.m_autoWordToggles[6].GetState());
			Assert.False(panel.m_autoWordToggles[2].GetState());
			Assert.Equal("HP 50%", MenuJobTests.Label("MenuPanel/m_menuMsgSetting/AutoWords/AutoWord6/Title"));   // the event the word is sent on

			Click("MenuPanel/m_menuMsgSetting/Presets/Preset0");   // selected by a tap, typed into
			EngineHost.TypeText("Go, team!");   // (a comma kept in its phrase)
			EngineHost.RunFrame();
			Click("MenuPanel/m_menuMsgSetting/AutoWords/AutoWord2/Toggle");
			Click("MenuPanel/MenuBg/BtnReturnFrame/ReturnBtn");
			Assert.True(PlayerStart.RunUntil(() => MenuJobTests.Controller().Step == MenuController.STEP.HOME_MAIN), "not home: " + MenuJobTests.Controller().Step);
			lock (start.server.Endpoints)
			{
				Assert.Equal(new[] { "Go, team!", "Thanks!" }, a.Presets.Take(2));
				Assert.Equal(new[] { 2, 6 }, a.AutoWordsOn.OrderBy(i => i));
				Assert.Equal("Heal me", a.AutoWords[6]);
			}
		}
	}
}
