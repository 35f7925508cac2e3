using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

// The Friend scene's data: FriendController's inspector references (fairy, home info/call, tutorial) and the
// inspector fields of the panels that FriendController.Awake finds under FriendPanel, each made as a blank child
// named after the field (one shared object per game class, as a scene holds one of each panel).
public static partial class SceneTable
{
	static partial void Friend(GameObject[] roots)
	{
		GameObject controllerGo = Array.Find(roots, r => r.name == "FriendController");
		GameObject panel = Array.Find(roots, r => r.name == "FriendPanel");
		FriendController controller = controllerGo.GetComponent<FriendController>();
		Dictionary<Type, Component> shared = new Dictionary<Type, Component>();
		shared[typeof(FriendController)] = controller;
		SocialWire(controller, panel, shared, 0);
		GameObject uiRoot = Array.Find(roots, r => r.name == "UI Root (2D)");
		Child(uiRoot, "Camera/Indicator/IndConnect");
		AddCommonWindowUnder(uiRoot.transform.Find("Camera").gameObject);   // the confirm windows of requests and removals
		UserStatusPanel(uiRoot.transform.Find("Camera").gameObject);   // the profile of a player tapped in a list (its character view and comment)
		CpPurchaseAgeCheck(CpPurchasePage(uiRoot.transform.Find("Camera").gameObject));   // the CP shop, when CP is short for more friend slots
		controller.m_homeInfo.Init();   // the header's info strip is shown by the controller without initialising it
		controller.m_homeCall.gameObject.SetActive(false);   // the co-op call window opens when a call comes
		HomeCall(controller.m_homeCall);
		// the friend counter opens by scaling up from a flat line (leaving waits until it is flat again)
		TweenScale count = Child(panel, "FriendNum").GetComponent<TweenScale>();
		count.from = new Vector3(1f, 0f, 1f);
		count.to = Vector3.one;
		count.duration = 0.2f;
		// the header tabs: FriendController.ChangeModeOnClickID(1 list, 2 chat, 3 approval, 4 requests, 5 search)
		string[] tabs = { "FriendListBtn", "GroupChatBtn", "ApprovalBtn", "RequestBtn", "SearchBtn" };
		for (int i = 0; i < tabs.Length; i++)
		{
			BtnMessageOnClickID tab = Child(panel, "FriendBg/Head/" + tabs[i]).AddComponent<BtnMessageOnClickID>();
			tab.ID = i + 1;
			tab.OnClickNotify = controllerGo;
			tab.FunctionName = "ChangeModeOnClickID";
		}
		foreach (string p in new[] { "FriendListMain", "GroupChatMain", "ApprovalMain", "RequestMain", "SearchMain" })
		{
			Transform t = panel.transform.Find(p);
			Type type = EngineHost.FindType(p.StartsWith("Friend") ? p : p == "GroupChatMain" ? "FriendGroupChatMain" : "Friend" + p);
			Component c = t.GetComponent(type);
			shared[type] = c;
			// each list page has its own player list; the search result its own list base and row
			FieldInfo list = type.GetField("m_FriendList");
			if (list != null) list.SetValue(c, ScrollRows(Child(t.gameObject, "m_FriendList"), "FriendListBase", "FriendListPos/FriendList/FriendListFrame").GetComponent<FriendList>());
			// the slot count's expand button (a ticket, CP, or the CP shop when short)
			if (c is FriendListMain) Child(t.gameObject, "FriendSlotExpandingBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)c, "RequestFriendExpandingBtn"));
			if (c is FriendSearchMain)
			{
				FriendSearchResult result = Child(t.gameObject, "m_SerchResult").GetComponent<FriendSearchResult>();
				((FriendSearchMain)c).m_SerchResult = result;
				FriendSearchInput input = Child(t.gameObject, "m_SerchInput").GetComponent<FriendSearchInput>();
				((FriendSearchMain)c).m_SerchInput = input;
				// the ID search field is the one shown (text fields selected by a tap, showing their text); the search button asks the panel to search
				input.m_InputName = TextField(Child(input.gameObject, "InputFrame/InputName", false));
				input.m_InputLevel = TextField(Child(input.gameObject, "InputFrame/InputLevel", false));
				input.m_InputID = TextField(Child(input.gameObject, "InputFrame/InputID"));
				Child(input.gameObject, "InputFrame/SearchBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)c, "OnClickSerchBtn"));
				SocialWire(input, input.gameObject, shared, 1);
				result.m_FriendListBase = ScrollRows(result.gameObject, "FriendListBase", "FriendListPos/FriendList/FriendListFrame").transform.Find("FriendListBase").gameObject;
				SocialWire(result, result.gameObject, shared, 1);
				// the result's "search again" button goes back to the search fields
				Child(result.gameObject, "ResearchBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate((MonoBehaviour)c, "OnclickReserchBtn"));
			}
			if (c is FriendGroupChatMain)
			{
				FriendGroupChatMain chat = (FriendGroupChatMain)c;
				chat.m_ChatRoomSel = ScrollRows(Child(t.gameObject, "m_ChatRoomSel"), "GroupListBase", "GroupListPos/GroupList/GroupListFrame").GetComponent<FriendGroupSelect>();
				chat.m_FriendSelect = ScrollRows(Child(t.gameObject, "m_FriendSelect"), "FriendListBase", "GroupFriendListFrame").GetComponent<FriendGroupFriendSelect>();
				chat.m_FriendSelect.m_FriendListBase = chat.m_FriendSelect.transform.Find("FriendListBase").gameObject;
				SocialWire(chat.m_FriendSelect, chat.m_FriendSelect.gameObject, shared, 1);   // its count label
				// its list slides up from below the screen (its tween's from: hidden, to: shown)
				TweenPosition slide = Child(chat.m_FriendSelect.gameObject, "FriendListBase/GroupFriendListPos").GetComponent<TweenPosition>();
				slide.from = new Vector3(0f, -700f, 0f);
				slide.to = Vector3.zero;
				// the room list's new-group button (friends to invite are picked next) and the picker's submit button (the room name next)
				Child(chat.m_ChatRoomSel.gameObject, "NewGroupBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(chat, "OnClickNewGroupBtn"));
				Child(chat.m_FriendSelect.gameObject, "SubmitBtn").GetComponent<UIButton>().onClick.Add(new EventDelegate(chat, "OnClickSubmitBtn"));
				ScrollRows(Child(t.gameObject, "GroupChatMemberslist"), "Bg/UserScroller", "ItemWrapper");
				ScrollRows(Child(t.gameObject, "GroupChatParticipant"), "Bg/UserScroller", "ItemWrapper");
				ScrollRows(Child(t.gameObject, "GroupChat"), "MsgScroller", "MsgMine/Bubble");
				Child(t.gameObject, "GroupChat/MsgScroller/MsgOther/Bubble").GetComponent<UISprite>().height = 60;
				// the new group's name field and the room's message field: text fields selected by a tap, showing their text in a label
				TextField(Child(panel, "RoomName/Wrapper/Name/InputWrapper"));
				UIInputLostFocusSubmit msg = Child(t.gameObject, "GroupChat/Input").GetComponent<UIInputLostFocusSubmit>();
				msg.label = Child(msg.gameObject, "Label").GetComponent<UILabel>();
				msg.gameObject.GetComponent<BoxCollider>();
			}
			SocialWire(c, t.gameObject, shared, 0);
		}
	}

	// A scroll list as InfiniteScrollView measures it: the scroll view's clipping panel and a first row of fixed size.
	static GameObject ScrollRows(GameObject owner, string scroller, string row)
	{
		GameObject sv = Child(owner, scroller);
		UIPanel pane = sv.GetComponent<UIPanel>();
		pane.clipping = UIPanel.Clipping.SoftClip;
		pane.baseClipRegion = new Vector4(0f, 0f, 640f, 600f);
		sv.GetComponent<UIScrollView>();
		UISprite frame = Child(sv, row).GetComponent<UISprite>();
		frame.width = 600;
		frame.height = 140;
		return owner;
	}

	// Fills the null inspector fields of a scene component: GameObject/Transform fields get a child named after the
	// field, arrays and lists an empty one, game components one shared object per class (wired in turn), other
	// components (labels, sprites, tweens) a child of their own.
	static void SocialWire(Component c, GameObject under, Dictionary<Type, Component> shared, int depth)
	{
		for (Type t = c.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (f.GetValue(c) != null) continue;
				Type ft = f.FieldType;
				if (ft.Name.EndsWith("Controller") || ft == typeof(MenuHomeMain)) continue;   // the Menu scene's screens are not part of this one
				if (ft == typeof(GameObject)) f.SetValue(c, Child(under, f.Name));
				else if (ft == typeof(Transform)) f.SetValue(c, Child(under, f.Name).transform);
				else if (ft.IsArray && ft.GetElementType() == typeof(UITweener))
				{
					// a panel's show/hide tweens: one short fade, whose end the panels wait for
					TweenAlpha fade = Child(under, f.Name).AddComponent<TweenAlpha>();
					fade.duration = 0.2f;
					fade.enabled = false;
					f.SetValue(c, new UITweener[] { fade });
				}
				else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
				else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract)
				{
					bool game = ft.Assembly != typeof(GameObject).Assembly;
					Component v;
					if (!game || !shared.TryGetValue(ft, out v))
					{
						v = Child(under, f.Name).GetComponent(ft);
						if (game)
						{
							shared[ft] = v;
							if (depth < 6) SocialWire(v, v.gameObject, shared, depth + 1);
						}
					}
					f.SetValue(c, v);
				}
			}
	}
}
