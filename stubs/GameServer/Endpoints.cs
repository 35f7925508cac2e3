// Part of the game server's plain stand-in: the answers to the client's "*.do" calls, computed from the request's fields,
// the accounts' in-memory state and the master data in data/*.json. Calls without a case here get the well-formed default shape.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Endpoints
	{
		GameServerHost host;
		JsonArray items, cards, gacha, missions, craft;
		JsonObject start, shop, loginBonus, quest, baseData;
		JsonObject adv;   // the story scripts (data/adv.json)
		JsonObject events;   // the ranking events (data/event.json)
		JsonObject home;   // the home's banners (data/home.json)
		Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		// the CPU helpers (data/helpers.json) by their user id: accounts of their own that no one logs in to, with a character and its cards
		Dictionary<long, Account> npcs = new Dictionary<long, Account>();
		Dictionary<long, JsonObject> chatRooms = new Dictionary<long, JsonObject>();
		Dictionary<long, Tuple<int, int>> matchingRooms = new Dictionary<long, Tuple<int, int>>();
		// the rooms made open (MatchingCreateRoom is_open 1), which others may find or join from their join list, with their creation time (ms)
		Dictionary<long, long> openRooms = new Dictionary<long, long>();
		// the players each room's master invites (MatchingUpdateRoom invite_ids), whom the room calls at home
		Dictionary<long, List<long>> roomInvites = new Dictionary<long, List<long>>();
		// the locked reward boxes of each user's last cleared run (item std ids), which OpenLockedTresureBox opens one at a time
		Dictionary<int, List<int>> lockedBoxes = new Dictionary<int, List<int>>();
		// the typed chat of the battle rooms (MeetingFreeChat), by room id
		Dictionary<long, List<JsonObject>> roomChats = new Dictionary<long, List<JsonObject>>();
		Dictionary<string, int> trades = new Dictionary<string, int>();
		long nextId = 1000;
		int nextUser = 100001;
		string lastLogin;
		public string ResolvedAccount;

		public Endpoints(GameServerHost host, string dir)
		{
			this.host = host;
			Func<string, JsonNode> load = f => JsonNode.Parse(File.ReadAllText(Path.Combine(dir, f)));
			items = load("items.json").AsArray(); cards = load("cards.json").AsArray(); gacha = load("gacha.json").AsArray();
			// a card's exp as a training material (train_exp; CardCompose and the client add its level's share) is 60 per star of its rarity
			foreach (JsonNode c in cards) c["train_exp"] = 60 * (int)c["rarity"];
			missions = load("missions.json").AsArray(); craft = load("craft.json").AsArray();
			start = load("start.json").AsObject(); shop = load("shop.json").AsObject(); loginBonus = load("loginbonus.json").AsObject();
			quest = load("quest.json").AsObject(); baseData = load("basedata.json").AsObject();
			// the effect table's ids run on with no gap up to the highest (the effect viewer steps through 0 .. count - 1, and the code's own ids,
			// the treasure boxes' 117 .. 120 among them, lie far up it): an id that the data leaves out is the blank effect
			JsonArray effects = baseData["effect_list"].AsArray();
			for (int id = 0, top = effects.Max(e => (int)e["id"]); id < top; id++)
				if (!effects.Any(e => (int)e["id"] == id)) effects.Add(new JsonObject { ["id"] = id, ["name"] = "none", ["file"] = "eff_none", ["time"] = 0.5, ["type"] = 1 });
			// GetBaseData's text_list and common_window_list (data/texts.json), with this server's address for "[server]" (its web pages)
			foreach (KeyValuePair<string, JsonNode> kv in JsonNode.Parse(File.ReadAllText(Path.Combine(dir, "texts.json")).Replace("[server]", host.BaseUrl)).AsObject().ToList()) baseData[kv.Key] = Clone(kv.Value);
			adv = load("adv.json").AsObject();
			events = load("event.json").AsObject();
			home = load("home.json").AsObject();
			foreach (JsonNode h in load("helpers.json").AsArray()) {
				Account n = new Account { Id = "npc" + (int)h["id"], UserId = (int)h["id"], Name = (string)h["name"], Level = (int)h["level"], Comment = (string)h["message"] };
				JsonObject actor = new JsonObject { ["id"] = nextId++, ["user_id"] = n.UserId, ["name"] = n.Name };
				foreach (string k in new[] { "gender", "hair_style", "hair_color", "face_style", "skin_color", "eye_color" }) actor[k] = (int)h[k];
				foreach (JsonNode c in h["cards"].AsArray()) AddCard(n, (int)c);
				actor["weapon_stdid"] = (int)h["cards"][0];
				n.Actors.Add(actor); n.CurrentActor = (long)actor["id"];
				n.EquipSets.Add(new JsonObject { ["actor_id"] = n.CurrentActor, ["sid"] = 0, ["now"] = 0, ["sheet"] = Sheets(n.Cards.Keys) });
				npcs[n.UserId] = n;
			}
		}

		public IEnumerable<string> AccountIds() { return accounts.Keys.ToList(); }

		static long Now() { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); }
		static long NowMs() { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		static string S(Dictionary<string, string> f, string k) { string v; return f.TryGetValue(k, out v) ? v : ""; }
		static long L(Dictionary<string, string> f, string k) { long v; return long.TryParse(S(f, k), out v) ? v : 0; }
		static int I(Dictionary<string, string> f, string k) { return (int)L(f, k); }
		// the mark between the values of a repeated form field (ASCII's unit separator, which no text typed in the game holds); a number
		// list may also come as one field "1,2"
		public const char Repeated = '\u001f';
		static List<long> Ls(Dictionary<string, string> f, string k) { return S(f, k).Split(new[] { ',', Repeated }, StringSplitOptions.RemoveEmptyEntries).Select(long.Parse).ToList(); }
		static JsonNode Clone(JsonNode n) { return n == null ? null : JsonNode.Parse(n.ToJsonString()); }
		static JsonArray Arr(IEnumerable<JsonNode> e) { JsonArray a = new JsonArray(); foreach (JsonNode n in e) a.Add(n); return a; }
		// An actor's equipment sets: the three sheets that the set switch (UserStatus.SwitchToNextEqSet) cycles through and the title
		// numbers "Set 1" to "Set 3", each sid its index, each holding the given cards until the equipment screen changes the set in use.
		static JsonArray Sheets(IEnumerable<long> eq) { return Arr(Enumerable.Range(0, 3).Select(i => (JsonNode)new JsonObject { ["sid"] = i, ["eq"] = Arr(eq.Select(k => (JsonNode)k)), ["it"] = new JsonArray(), ["unset"] = new JsonArray() })); }

		JsonObject ItemMaster(int std) { return items.Select(n => n.AsObject()).FirstOrDefault(n => (int)n["std_id"] == std); }
		JsonObject CardMaster(int std) { return cards.Select(n => n.AsObject()).FirstOrDefault(n => (int)n["std_id"] == std); }

		Account NewAccount(string uuid)
		{
			Account a = new Account { Id = Guid.NewGuid().ToString("N"), Uuid = uuid, UserId = nextUser++ };
			a.SecureId = a.Id.Substring(0, 16);
			a.Money = (int)start["money"]; a.Cp = (int)start["cp"]; a.GachaPoint = (int)start["gacha_point"]; a.Stp = (int)start["stp_val"];
			a.WareHouseSize = (int)start["ware_house_size"]; a.EquipMax = (int)start["equip_max"]; a.FriendMax = (int)start["friend_max"];
			foreach (JsonNode i in start["items"].AsArray()) a.Items[(int)i["std_id"]] = (int)i["num"];
			foreach (JsonNode c in start["cards"].AsArray()) AddCard(a, (int)c);
			foreach (JsonNode p in start["presents"].AsArray()) AddPresent(a, (int)p["item_stdid"], (int)p["item_num"], (string)p["description"]);
			accounts[a.Id] = a;
			return a;
		}

		JsonObject AddCard(Account a, int std)
		{
			JsonObject c = (JsonObject)Clone(CardMaster(std));
			c.Remove("evolve_to");
			c["id"] = nextId++; c["level"] = 1; c["is_lock"] = 0; c["exp"] = 0;
			a.Cards[(long)c["id"]] = c;
			return c;
		}

		void AddPresent(Account a, int std, int num, string desc)
		{
			JsonObject m = ItemMaster(std);
			a.Presents.Add(new JsonObject { ["uid"] = nextId++, ["item_stdid"] = std, ["item_num"] = num, ["item_name"] = m == null ? "" : (string)m["name"], ["description"] = desc, ["time"] = NowMs(), ["type"] = 1 });
		}

		JsonObject ItemData(int std, int num)
		{
			JsonObject m = (JsonObject)Clone(ItemMaster(std)) ?? new JsonObject { ["std_id"] = std };
			m["num"] = num;
			return m;
		}

		JsonObject ItemReward(int std, int num)
		{
			JsonObject m = ItemMaster(std);
			return new JsonObject { ["type"] = 1, ["name"] = m == null ? "" : (string)m["name"], ["std_id"] = std, ["num"] = num, ["item"] = ItemData(std, num) };
		}

		// a card (one) or an item into the stock, and its reward as the client reads it
		JsonObject Grant(Account a, int std, int num)
		{
			if (CardMaster(std) == null) { GiveItem(a, std, num); return ItemReward(std, num); }
			JsonObject c = AddCard(a, std);
			return new JsonObject { ["type"] = 0, ["name"] = (string)c["name"], ["std_id"] = std, ["num"] = 1, ["card_list"] = new JsonArray(Clone(c)) };
		}

		void GiveItem(Account a, int std, int num)
		{
			int have; a.Items.TryGetValue(std, out have);
			if (a.Items.Count >= a.WareHouseSize && have == 0) throw new GameError(301, "Your warehouse is full.");
			a.Items[std] = have + num;
		}

		void Pay(Account a, string kind, int value)
		{
			if (kind == "cp") { if (a.Cp < value) throw new GameError(201, "Not enough stones."); a.Cp -= value; }
			else if (kind == "gacha_point") { if (a.GachaPoint < value) throw new GameError(202, "Not enough gacha points."); a.GachaPoint -= value; }
			else { if (a.Money < value) throw new GameError(200, "Not enough money."); a.Money -= value; }
		}

		void UseItem(Account a, int std)
		{
			int have; a.Items.TryGetValue(std, out have);
			if (have <= 0) throw new GameError(1201, "You have no item for that.");
			if (have == 1) a.Items.Remove(std); else a.Items[std] = have - 1;
		}

		// The CP prices of instant actions (the client's CpImmediate table, from GetBaseData's cp_immediate_list; 0 when absent, as the client reads it).
		int CpCost(int type) { JsonNode c = baseData["cp_immediate_list"]?.AsArray().FirstOrDefault(x => (int)x["type"] == type); return c == null ? 0 : (int)c["value"]; }
		// A game parameter (GetBaseData game_param_list; 0 when absent, as GameParam reads it).
		double Param(int key) { JsonNode p = baseData["game_param_list"].AsArray().FirstOrDefault(x => (int)x["key"] == key); return p == null ? 0 : (double)p["value"]; }

		// Stamina comes back one point per sv_def stp_heal_sec up to the rank's maximum (player_rank_list stp). StpTime is when the
		// next point started (s); the client counts stp_time (ms) as the moment stamina was zero: StpTime less Stp points' time.
		long StpHealSec() { return (long)baseData["sv_def"]["stp_heal_sec"]; }
		void Regen(Account a)
		{
			JsonNode rank = baseData["player_rank_list"].AsArray().LastOrDefault(r => (int)r["rank"] <= a.Level);
			int max = rank == null ? 30 : (int)rank["stp"];
			long n = a.StpTime == 0 ? 0 : (Now() - a.StpTime) / StpHealSec();
			if (a.Stp >= max || a.Stp + n >= max) { a.Stp = Math.Max(a.Stp, max); a.StpTime = Now(); return; }
			a.Stp += (int)n; a.StpTime = a.StpTime == 0 ? Now() : a.StpTime + n * StpHealSec();
		}

		JsonObject State(Account a)
		{
			return new JsonObject { ["level"] = a.Level, ["exp"] = a.Exp, ["stp_val"] = a.Stp, ["stp_time"] = (a.StpTime - a.Stp * StpHealSec()) * 1000, ["money"] = a.Money, ["cp"] = a.Cp, ["gacha_point"] = a.GachaPoint,
				["ware_house_size"] = a.WareHouseSize, ["equip_max"] = a.EquipMax, ["friend_num"] = a.Friends.Count, ["friend_max"] = a.FriendMax, ["current_single_world_id"] = 1,
				["is_ev_change"] = EventShop(2), ["is_ev_reward"] = EventShop(3) };
		}

		// 1 while the data has an event (event.json) and goods in the shop of that eTradeShopType (2 event exchange, 3 event reward): the
		// home's exchange menu (MenuHomeSubExchange) shows the event's entries then
		int EventShop(int type) { return events["events"].AsArray().Count > 0 && shop["goods"].AsArray().Any(g => (int)g["shop"] == type) ? 1 : 0; }

		// The result's level gauge (player_before/after_exp_per): the level * 100 plus the percent of the way to the next rank
		// (player_rank_list exp: the exp a rank starts at); rest: the exp still wanted for it (0 at the last rank).
		int LevelGauge(Account a, out int rest)
		{
			JsonArray ranks = baseData["player_rank_list"].AsArray();
			JsonNode now = ranks.FirstOrDefault(r => (int)r["rank"] == a.Level), next = ranks.FirstOrDefault(r => (int)r["rank"] == a.Level + 1);
			int from = now == null ? 0 : (int)now["exp"];
			rest = next == null ? 0 : Math.Max(0, (int)next["exp"] - a.Exp);
			return a.Level * 100 + (next == null ? 0 : Math.Clamp((a.Exp - from) * 100 / Math.Max(1, (int)next["exp"] - from), 0, 99));
		}

		JsonObject Friend(Account a, int stat)
		{
			return new JsonObject { ["id"] = a.UserId, ["actor_score"] = Score(a), ["name"] = a.Name, ["level"] = a.Level, ["message"] = a.Comment, ["stat"] = stat, ["time"] = NowMs(),
				// its icon: the weapon worn (PlayerData's own icon is its weapon's card)
				["icon_stdid"] = WeaponIcon(a) };
		}

		// A player's icon: the std_id of the first weapon card of the sheet in use (0 without one).
		int WeaponIcon(Account u) { return SheetCards(u).Where(c => (int)c["type"] == 0).Select(c => (int)c["std_id"]).FirstOrDefault(); }

		// The strength shown for a player as the client counts its own (UserStatus): attack, magic attack, defence and magic defence of the equipment in use.
		int Score(Account u) { JsonNode st = ActionEquip(u); return (int)((double)st["atk"] + (double)st["matk"] + (double)st["def"] + (double)st["mdef"]); }

		static int FriendStat(Account a, Account x) { return a.Friends.Contains(x.UserId) ? 3 : a.OffersSent.Contains(x.UserId) ? 2 : x.OffersSent.Contains(a.UserId) ? 1 : 0; }

		Account ByUser(long userId) { return accounts.Values.FirstOrDefault(x => x.UserId == userId); }
		// the user a request names: a CPU helper's id when it says is_npc (the client's flag for a helper of FRIEND_STAT.NPC)
		Account ByUser(long userId, bool npc) { Account n; return npc ? (npcs.TryGetValue(userId, out n) ? n : null) : ByUser(userId); }

		JsonObject Factory(Account a, int type)
		{
			JsonObject f;
			if (!a.Craft.TryGetValue(type, out f)) a.Craft[type] = f = new JsonObject { ["type"] = type, ["lv"] = 1 };
			return f;
		}

		public JsonObject Handle(string name, Dictionary<string, string> f, string accountId)
		{
			Account a = null;
			if (accountId != null) accounts.TryGetValue(accountId, out a);
			if (a == null && lastLogin != null) accounts.TryGetValue(lastLogin, out a);
			ResolvedAccount = a == null ? null : a.Id;
			if (a != null) Regen(a);
			switch (name) {
			// ---- boot / title / login
			case "CommonGetUrl":
				return new JsonObject { ["base_data_url"] = host.BaseUrl, ["asset_bundle_url"] = host.BaseUrl + "assetbundle/", ["chat_url"] = host.BaseUrl,
					["notice_url"] = host.BaseUrl + "notice/", ["help_url"] = host.BaseUrl + "help/", ["asset_bundle_ver"] = "0", ["matching_key"] = "local" };
			case "ConfirmGalletecAccount": {
				// 1 = no account linked yet (first time), 3 = an account is linked: both go on with the transfer call.
				bool linked = accounts.Values.Any(x => x.GalletecId == S(f, "galletec_id"));
				return new JsonObject { ["account_id"] = S(f, "account_id"), ["galletec_id"] = S(f, "galletec_id"), ["res_state"] = linked ? 3 : 1 };
			}
			case "GalletecAccountTransfer": {
				Account linked = accounts.Values.FirstOrDefault(x => x.GalletecId == S(f, "galletec_id"));
				return new JsonObject { ["account_id"] = linked != null && linked.Id != S(f, "account_id") ? linked.Id : "" };
			}
			case "RegistGalletecAccount": if (a != null) a.GalletecId = S(f, "galletec_id"); return null;
			case "ConfirmLineAccount": return new JsonObject { ["account_id"] = S(f, "account_id"), ["line_account_id"] = S(f, "line_account_id"), ["res_state"] = 1 };
			case "LineAccountTransfer": return new JsonObject { ["account_id"] = "" };
			case "RegistAccount": { Account n = NewAccount(S(f, "uuid")); return new JsonObject { ["account_id"] = n.Id }; }
			case "Login": {
				Account n;
				if (!accounts.TryGetValue(S(f, "account_id"), out n)) throw new GameError(101, "Unknown account.", 2);
				lastLogin = n.Id; ResolvedAccount = n.Id; n.Uuid = S(f, "uuid");
				return new JsonObject { ["login"] = new JsonObject { ["user_id"] = n.UserId, ["server_time"] = NowMs(), ["server_rev"] = "1" } };
			}
			case "CommonAccountTransfer": {
				Account n = accounts.Values.FirstOrDefault(x => x.TransferId != null && x.TransferId == S(f, "transfer_id"));
				if (n == null || n.TransferPassword != S(f, "password") || n.TransferLimit < Now()) throw new GameError(102, "The transfer ID or password is wrong.");
				n.Uuid = S(f, "uuid"); n.TransferId = null;
				return new JsonObject { ["account_id"] = n.Id };
			}
			case "IapCompleteIapPurchaseApple": case "IapCompleteIapPurchaseGoogle": case "GalletecPurchaseStart":
				throw new GameError(901, "The purchase was not completed.");
			case "IapCpBuyCheck": return new JsonObject { ["is_cp_buy"] = 0 };
			// The CP packs on sale (shop.json cp_products); what a purchase grants is only ever what the server books after payment.
			case "IapCpProductList": return new JsonObject { ["product_list"] = Clone(shop["cp_products"]) };
			case "GetBaseData": return (JsonObject)Clone(baseData);
			}
			if (a == null) {
				if (name.StartsWith("Iap") || name.StartsWith("Galletec")) return null;
				throw new GameError(100, "Please log in again.", 2);
			}
			switch (name) {
			// The account's transfer ID is issued with the first look (the client shows it before a password is set); the limit is in ms.
			case "CommonGetAccountTransferInfo":
				if (a.TransferId == null) a.TransferId = a.UserId.ToString("D9");
				return new JsonObject { ["transfer_id"] = a.TransferId, ["limit_time"] = a.TransferLimit * 1000 };
			case "CommonAccountTransferPasswordRegist":
				if (a.TransferId == null) a.TransferId = a.UserId.ToString("D9");
				a.TransferPassword = S(f, "password"); a.TransferLimit = Now() + 7 * 86400;
				return new JsonObject { ["limit_time"] = a.TransferLimit * 1000 };
			case "CpInfo": return new JsonObject { ["buy"] = 0, ["free"] = a.Cp };
			case "UserBasicData": {
				JsonArray steps = Arr(a.TutorialFlags.Select(p => (JsonNode)new JsonObject { ["tag"] = p.Item1, ["step"] = p.Item2 }));
				return new JsonObject { ["player_basic"] = new JsonObject { ["searchId"] = a.UserId.ToString(), ["tutorialSteps"] = steps, ["serverTime"] = (int)Now(),
					["factory_chemist"] = Clone(Factory(a, 0)), ["factory_magic"] = Clone(Factory(a, 1)), ["tutorial_step"] = a.TutorialStep, ["key_mission_step"] = a.KeyMissionStep,
					// the last single dungeon cleared (worlds below 90), which the client's tutorial reads as every lower id cleared
					["clear_single_dungeon"] = a.DungeonClears.Keys.Where(id => Dungeons().Any(d => (int)d["dungeon_id"] == id && (int)d["world_id"] < 90)).DefaultIfEmpty(0).Max() } };
			}
			case "TutorialLoad": return new JsonObject { ["flags"] = Arr(a.TutorialFlags.Select(p => (JsonNode)new JsonObject { ["tag"] = p.Item1, ["val"] = p.Item2 })) };
			case "TutorialSave": a.TutorialFlags.Add((I(f, "tag"), I(f, "val"))); return null;
			case "TutorialStep": a.TutorialStep = I(f, "step"); return null;
			// The home's banners (home.json: file (the picture's path), rotation time, GameData.BANNER_ACTION and its value), shown from a day ago to a day ahead (ms).
			case "Home": {
				JsonObject st = State(a);
				st["banner"] = Arr(home["banners"].AsArray().Select(b => { JsonObject o = (JsonObject)Clone(b); o["from"] = (Now() - 86400) * 1000; o["to"] = (Now() + 86400) * 1000; return (JsonNode)o; }));
				return new JsonObject { ["state"] = st, ["home_badge_data"] = new JsonObject { ["nb_present"] = a.Presents.Count, ["is_mission"] = missions.Count(m => !a.ReceivedMissions.Contains((int)m["id"])) > 0 ? 1 : 0,
					["is_frined"] = accounts.Values.Count(x => x.OffersSent.Contains(a.UserId)) > 0 ? 1 : 0 }, ["server_time"] = NowMs(), ["server_speed"] = 1 };
			}
			case "CardList": return new JsonObject { ["card"] = Arr(a.Cards.Values.Select(Clone)), ["equiped"] = Clone(a.EquipSets) };
			case "ItemList": return new JsonObject { ["list"] = Arr(a.Items.Where(p => p.Value > 0).Select(p => (JsonNode)ItemData(p.Key, p.Value))) };
			case "RegistActor": case "EditActor": {
				// An edit costs the server's chara_edit_flora (the client takes the same sum off its own money).
				if (name == "EditActor") Pay(a, "money", (int)baseData["sv_def"]["chara_edit_flora"]);
				JsonObject actor = new JsonObject { ["id"] = a.Actors.Count == 0 || name == "RegistActor" ? nextId++ : a.CurrentActor, ["user_id"] = a.UserId, ["name"] = S(f, "name"), ["gender"] = I(f, "gender"),
					["weapon_stdid"] = (int)start["cards"][0], ["hair_style"] = I(f, "hairStyle"), ["hair_color"] = I(f, "hairColor"), ["face_style"] = I(f, "faceType"), ["skin_color"] = I(f, "bodyColor"), ["eye_color"] = I(f, "eyeColor") };
				a.Actors.RemoveAll(x => (long)x["id"] == (long)actor["id"]); a.Actors.Add(actor); a.CurrentActor = (long)actor["id"]; a.Name = S(f, "name");
				JsonObject equip = new JsonObject { ["actor_id"] = a.CurrentActor, ["sid"] = 0, ["now"] = 0, ["sheet"] = Sheets(a.Cards.Keys.Take(3)) };
				// The first actor gets the account's starting gear as card rewards (the client, still at tutorial step 2 or below,
				// rebuilds its card stock from them: the tutorial gacha shows the equipped weapon among them).
				JsonArray gear = a.EquipSets.Count == 0 ? Arr(a.Cards.Values.Select(c => (JsonNode)new JsonObject { ["type"] = 0, ["name"] = (string)c["name"], ["std_id"] = (int)c["std_id"], ["num"] = 1, ["card_list"] = new JsonArray(Clone(c)) })) : new JsonArray();
				if (a.EquipSets.Count == 0) a.EquipSets.Add(Clone(equip));
				return name == "RegistActor" ? new JsonObject { ["new_actor"] = new JsonObject { ["actor"] = Clone(actor), ["equip"] = equip, ["reward"] = gear } }
					: new JsonObject { ["edit_actor"] = new JsonObject { ["actor"] = Clone(actor), ["equip"] = equip, ["money"] = a.Money } };
			}
			case "ActorList": return new JsonObject { ["actor_list"] = Arr(a.Actors.Select(x => (JsonNode)new JsonObject { ["id"] = (long)x["id"], ["weapon_stdid"] = (int)x["weapon_stdid"], ["name"] = (string)x["name"] })) };
			case "CurrentActor": { JsonObject c = a.Actors.FirstOrDefault(x => (long)x["id"] == a.CurrentActor); return new JsonObject { ["current_actor"] = Clone(c) }; }
			case "UserRename": a.Name = S(f, "name"); a.Comment = S(f, "comment"); return new JsonObject { ["is_success"] = 1 };
			// ---- login bonus, missions, presents
			case "LoginBonus": case "LoginBonusView": {
				JsonArray days = loginBonus["days"].AsArray();
				bool granted = false;
				if (name == "LoginBonus" && a.LastBonusDay != DateTime.UtcNow.Date) {
					granted = true;
					a.LastBonusDay = DateTime.UtcNow.Date;
					JsonNode d = days[a.LoginDays % days.Count]; a.LoginDays++;
					AddPresent(a, (int)d["stdid"], (int)d["num"], "Login bonus day " + a.LoginDays);
				}
				JsonNode today = days[Math.Max(0, a.LoginDays - 1) % days.Count];
				return new JsonObject { ["login_bonus_data"] = new JsonObject { ["month"] = DateTime.UtcNow.Month, ["login_num"] = a.LoginDays, ["message"] = (string)loginBonus["message"],
					// the month's calendar of 25 days (MenuLoginBonus.LOGIN_BONUS_MAX), the ladder repeated
					["item_list"] = Arr(Enumerable.Range(0, 25).Select(i => (JsonNode)new JsonObject { ["stdid"] = (int)days[i % days.Count]["stdid"], ["num"] = (int)days[i % days.Count]["num"], ["is_mark"] = i < a.LoginDays ? 1 : 0 })),
					["reward_stdid"] = name == "LoginBonus" && !granted ? 0 : (int)today["stdid"], ["reward_num"] = name == "LoginBonus" && !granted ? 0 : (int)today["num"] } };
			}
			case "MissionState": {
				ClearMissions(a);
				return new JsonObject { ["clear_mission"] = new JsonObject { ["ids"] = Arr(a.ClearedMissions.Where(i => !a.ReceivedMissions.Contains(i)).Select(i => (JsonNode)i)) } };
			}
			case "MissionList": ClearMissions(a); return new JsonObject { ["list"] = Arr(Offered(a).Select(m => MissionView(a, m))) };
			case "MissionComplete": {
				int mid = I(f, "mid");
				JsonNode m = missions.FirstOrDefault(x => (int)x["id"] == mid);
				if (m == null || !a.ClearedMissions.Contains(mid) || a.ReceivedMissions.Contains(mid)) throw new GameError(401, "This mission is not cleared.");
				a.ReceivedMissions.Add(mid);
				JsonArray rw = new JsonArray();
				foreach (JsonNode r in m["reward"].AsArray()) { AddPresent(a, (int)r["id"], (int)r["num"], "Mission: " + (string)m["title"]); rw.Add(ItemReward((int)r["id"], (int)r["num"])); }
				return new JsonObject { ["dat"] = new JsonObject { ["mission"] = Arr(Offered(a).Select(x => MissionView(a, x))), ["reward"] = rw } };
			}
			case "PresentList": return new JsonObject { ["present_list"] = Arr(a.Presents.Select(Clone)) };
			case "PresentRecv": {
				JsonArray rw = new JsonArray();
				foreach (long uid in Ls(f, "uid_list")) {
					JsonObject p = a.Presents.FirstOrDefault(x => (long)x["uid"] == uid);
					if (p == null) continue;
					GiveItem(a, (int)p["item_stdid"], (int)p["item_num"]);
					a.Presents.Remove(p); rw.Add(ItemReward((int)p["item_stdid"], (int)p["item_num"]));
				}
				return new JsonObject { ["reward_list"] = rw };
			}
			// ---- cards and items
			case "CardSell": {
				int flora = 0;
				List<long> ids = Ls(f, "card_ids");
				foreach (long id in ids) { JsonObject c; if (!a.Cards.TryGetValue(id, out c)) throw new GameError(501, "The card is gone."); if ((int)c["is_lock"] != 0) throw new GameError(502, "A locked card cannot be sold."); }
				foreach (long id in ids) { flora += (int)a.Cards[id]["price"]; a.Cards.Remove(id); }
				a.Money += flora;
				int stones; a.Items.TryGetValue(203008, out stones);
				// The client stores both as the player's new totals (RequestOrderSellCard), not as the amounts earned.
				return new JsonObject { ["total_flora"] = a.Money, ["total_rare_stone"] = stones };
			}
			case "CardLock": { JsonObject c = CardOf(a, L(f, "card_id")); c["is_lock"] = (int)c["is_lock"] == 0 ? 1 : 0; return new JsonObject { ["is_success"] = 1 }; }
			case "CardCompose": {
				// Training: the materials' exp as the client reckons it (UserStatus.GetTotalTrainGainExp: train_exp + (level - 1) x levelRate (game param 121),
				// x attrRate (125) on the card's attribute) fills the card's exp through its grow type's table (GetBaseData equip_train_list: exp to the next
				// level and price per material, by level) up to level_max. beforePer/afterPer: level x 100 + percent of the level (MenuTrainMainExpGage).
				JsonObject c = CardOf(a, L(f, "card_id"));
				List<long> mats = Ls(f, "mat_ids");
				JsonNode grow = baseData["equip_train_list"].AsArray().First(g => (int)g["type"] == (int)(c["grow_type"] ?? 0));
				int lv = (int)c["level"], max = (int)(c["level_max"] ?? 1), exp = (int)(c["exp"] ?? 0), gain = 0;
				foreach (long id in mats) { JsonObject m = CardOf(a, id); int e = (int)(m["train_exp"] ?? 0) + ((int)m["level"] - 1) * (int)Param(121); gain += (int)m["attr"] == (int)c["attr"] ? e * (int)Math.Round(Param(125) * 10000) / 10000 : e; }
				Pay(a, "money", (int)grow["price"][lv - 1] * mats.Count);
				Func<int> per = () => lv * 100 + (lv < max ? exp * 100 / (int)grow["exp"][lv - 1] : 0);
				int before = per();
				for (exp += gain; lv < max && exp >= (int)grow["exp"][lv - 1]; lv++) exp -= (int)grow["exp"][lv - 1];
				if (lv == max) exp = 0;
				foreach (long id in mats) a.Cards.Remove(id);
				c["level"] = lv; c["exp"] = exp; c["exp_max"] = (int)grow["exp"][lv - 1];
				return new JsonObject { ["order_train"] = new JsonObject { ["afterCard"] = Clone(c), ["money"] = a.Money, ["maxlv"] = max, ["beforePer"] = before, ["afterPer"] = per(), ["isGreat"] = 0, ["greatRate"] = 0 } };
			}
			case "CardEvolve": {
				// Evolution raises the card's stage (evo, up to evo_max) for its recipe (price, material items): the stats become the
				// next stage's (next_data), which moves on by the same step; the client counts the stage itself (CardData.UpdateFromEvoOrder).
				// The new stats are kept as the data's numbers are read (ActionEquip reads them as doubles).
				JsonObject c = CardOf(a, L(f, "card_id"));
				if ((int)(c["evo"] ?? 0) >= (int)(c["evo_max"] ?? 0)) throw new GameError(503, "This card cannot evolve.");
				JsonNode rec = c["recipe"] ?? new JsonObject { ["price"] = 0, ["matIds"] = new JsonArray(), ["matNums"] = new JsonArray() }, nx = c["next_data"] ?? new JsonObject();
				for (int i = 0; i < rec["matIds"].AsArray().Count; i++) { int have; a.Items.TryGetValue((int)rec["matIds"][i], out have); if (have < (int)rec["matNums"][i]) throw new GameError(803, "Not enough materials."); }
				Pay(a, "money", (int)rec["price"]);
				for (int i = 0; i < rec["matIds"].AsArray().Count; i++) a.Items[(int)rec["matIds"][i]] -= (int)rec["matNums"][i];
				string[] stat = { "phisical_attack", "magical_attack", "phisical_defence", "magical_defence" }, next = { "nextAtk", "nextMatk", "nextDef", "nextMdef" };
				for (int i = 0; i < 4; i++) { int now = (int)(c[stat[i]] ?? 0), to = (int)(nx[next[i]] ?? now); c[stat[i]] = Clone(to); nx[next[i]] = 2 * to - now; }
				c["evo"] = (int)(c["evo"] ?? 0) + 1; c["next_data"] = Clone(nx);
				return new JsonObject { ["evo_data"] = new JsonObject { ["physicAtk"] = (int)c["phisical_attack"], ["magicAtk"] = (int)c["magical_attack"], ["physicDef"] = (int)c["phisical_defence"], ["magicDef"] = (int)c["magical_defence"],
					["recipe"] = Clone(rec), ["money"] = a.Money, ["nextData"] = Clone(c["next_data"]) } };
			}
			case "CardAddon": {
				// The material's add-on (addons[mat_slot_idx]) goes into the card's slot_idx (replaced, or added past the end; evo + 1 slots) for its
				// switch type's price, vib_stone_num add-on stones giving that type's stoneN success rate; the material is used up and its rare spirit
				// given back (as RequestOrderAddon counts it).
				long id = L(f, "card_id"), mid = L(f, "mat_card_id");
				JsonObject c = CardOf(a, id), m = CardOf(a, mid);
				JsonArray tag = c["addons"] as JsonArray ?? new JsonArray(), mat = m["addons"] as JsonArray;
				int slot = I(f, "slot_idx"), ms = I(f, "mat_slot_idx"), stones = Math.Max(0, Math.Min(5, I(f, "vib_stone_num")));
				if (id == mid || mat == null || ms < 0 || ms >= mat.Count || slot < 0 || slot > tag.Count || slot > (int)(c["evo"] ?? 0)) throw new GameError(504, "This add-on cannot be moved.");
				int std = (int)mat[ms];
				JsonNode sw = baseData["equip_addon_switch_type_list"].AsArray().First(x => (int)x["id"] == (int)baseData["equip_addon_list"].AsArray().First(d => (int)d["std_id"] == std)["_switch"]);
				Pay(a, "money", (int)sw["price"]);
				// stones not held are paid in CP (CpImmediate 30, as the client charges them)
				int held; a.Items.TryGetValue(203002, out held); held = Math.Min(held, stones);
				Pay(a, "cp", (stones - held) * CpCost(30)); for (int i = 0; i < held; i++) UseItem(a, 203002);
				bool ok = Random.Shared.Next(100) < (int)sw["stone" + stones];
				if (ok && slot < tag.Count) tag[slot] = std; else if (ok) tag.Add(std);
				if (tag.Parent == null) c["addons"] = tag;
				int rs, spirit = (int)(m["rare_spirit"] ?? 0); a.Items.TryGetValue(203008, out rs);
				if (spirit > 0) a.Items[203008] = rs + spirit;
				a.Cards.Remove(mid);
				return new JsonObject { ["is_success"] = ok ? 1 : 0, ["money"] = a.Money, ["cutinType"] = 0 };
			}
			case "ItemSell": {
				int std = I(f, "item_id"), n = I(f, "sell_count"), have;
				a.Items.TryGetValue(std, out have);
				if (n <= 0 || have < n) throw new GameError(311, "You do not have that many.");
				a.Items[std] = have - n; if (a.Items[std] == 0) a.Items.Remove(std);
				a.Money += n * (int)(ItemMaster(std)?["price"] ?? 0);
				return new JsonObject { ["money"] = a.Money };
			}
			case "DeckEdit": {
				// sid = the set in use (actorEquiped.now); ids = every sheet in a row (RequestOrderEquip): its sid (= its index), its card
				// slots (the client keeps 5), then its item slots; a lone -1 = no sheets, only the set in use changes (EqSetSwitch).
				if (a.EquipSets.Count == 0) a.EquipSets.Add(new JsonObject { ["actor_id"] = a.CurrentActor, ["sid"] = 0, ["now"] = 0, ["sheet"] = new JsonArray() });
				List<long> ids = Ls(f, "ids");
				if (!(ids.Count == 1 && ids[0] == -1)) {
					JsonArray sheets = new JsonArray();
					for (int p = 0, q; p < ids.Count; p = q) {
						for (q = p + 1; q < ids.Count && ids[q] != sheets.Count + 1; q++) { }
						List<long> body = ids.GetRange(p + 1, q - p - 1);
						foreach (long id in body.Take(5)) if (id != 0) CardOf(a, id);
						sheets.Add(new JsonObject { ["sid"] = ids[p], ["eq"] = Arr(body.Take(5).Select(x => (JsonNode)x)), ["it"] = Arr(body.Skip(5).Select(x => (JsonNode)(int)x)), ["unset"] = new JsonArray() });
					}
					a.EquipSets[0]["sheet"] = sheets;
				}
				// kept as the client keeps it on success (actorEquiped.sid = the set sent), which picks its sheet by sid
				a.EquipSets[0]["sid"] = I(f, "sid"); a.EquipSets[0]["now"] = I(f, "sid");
				return null;
			}
			// request_id (ExtendLimitRequest.RequestID): 2 the equipment box, 3 the friend slots, by sv_def's step up to its max; consume_type =
			// expansion tickets used (0 = CP at the CpImmediate price). dat: the new limit and the payment's new total (cost_std_id's count).
			case "ExtendLimit": {
				JsonNode def = baseData["sv_def"]; int req = I(f, "request_id"), n = I(f, "consume_type");
				if (req != 2 && req != 3) throw new GameError(321, "This cannot be expanded.");
				int max = (int)def[req == 2 ? "card_limit_max" : "friend_limit_max"], cur = req == 2 ? a.WareHouseSize : a.FriendMax;
				if (cur >= max) throw new GameError(322, "It cannot be expanded any further.");
				int ticket = req == 2 ? 203004 : 203007, have;
				if (n > 0) { for (int i = 0; i < n; i++) UseItem(a, ticket); } else Pay(a, "cp", CpCost(req == 2 ? 40 : 80));
				cur = Math.Min(max, cur + (int)def[req == 2 ? "card_limit_add" : "friend_limit_add"]);
				if (req == 2) a.WareHouseSize = cur; else a.FriendMax = cur;
				a.Items.TryGetValue(ticket, out have);
				return new JsonObject { ["dat"] = new JsonObject { ["value"] = cur, ["cost_std_id"] = n > 0 ? ticket : 10001, ["cost_value"] = n > 0 ? have : a.Cp } };
			}
			case "SetMainDeck": if (a.EquipSets.Count > 0) a.EquipSets[0]["sid"] = I(f, "sid"); return new JsonObject { ["is_success"] = 1 };
			// ---- gacha and shops
			case "GachaBanner": return new JsonObject { ["gacha_list"] = Arr(gacha.Select(g => { JsonObject o = (JsonObject)Clone(g); o.Remove("lineup"); o.Remove("cost_kind"); return (JsonNode)o; })) };
			case "GachaLineUp": {
				JsonNode g = gacha.FirstOrDefault(x => (int)x["gacha_id"] == I(f, "gacha_id"));
				return new JsonObject { ["line_up"] = g == null ? new JsonArray() : Arr(g["lineup"].AsArray().Select(s => (JsonNode)new JsonObject { ["type"] = 2, ["card"] = Clone(CardMaster((int)s)) })) };
			}
			case "GachaExec": {
				JsonNode g = gacha.FirstOrDefault(x => (int)x["gacha_id"] == I(f, "gacha_id"));
				if (g == null) throw new GameError(601, "This gacha is over.");
				// c is the banner's draw count (GachaData.Banner.num, 1 or 10); its cost_value is the price of that draw.
				int count = Math.Max(1, I(f, "c"));
				if (a.Cards.Count + count > a.EquipMax) throw new GameError(602, "Your equipment box is full.");
				Pay(a, (string)g["cost_kind"], (int)g["cost_value"]);
				JsonArray lineup = g["lineup"].AsArray(), rw = new JsonArray();
				for (int i = 0; i < count; i++) {
					int std = (int)lineup[Random.Shared.Next(lineup.Count)], isNew = NewMark(a, std);
					JsonObject c = AddCard(a, std);
					// type 0: a card reward (UserStatus.AddReward puts its card_list into the card stock; 1 = item, 2 = a stdId count), new when the player had none of it; a weapon
					// (card type 0) with its model and texture (card_model_list) that the result's weapon show loads: model1/tex1 for a sword or a
					// staff's rod, model2/tex2 for a hammer (sub_type 2); a staff's book is not in the data, and no key goes null (the client's
					// JSON reads a null as true)
					JsonObject r = new JsonObject { ["type"] = 0, ["name"] = (string)c["name"], ["std_id"] = (int)c["std_id"], ["num"] = 1, ["card_list"] = new JsonArray(Clone(c)), ["is_new"] = isNew };
					JsonNode m = baseData["card_model_list"].AsArray().FirstOrDefault(x => (int)x["id"] == (int)c["std_id"]);
					if (m != null && (int)c["type"] == 0) { string n = (int)c["sub_type"] == 2 ? "2" : "1"; r["model" + n] = (string)m["model_m"]; r["tex" + n] = (string)m["texture_m"]; }
					rw.Add(r);
				}
				return new JsonObject { ["gacha_result"] = new JsonObject { ["effect"] = 1, ["reward_list"] = rw } };
			}
			// One shop per list/buy pair (GameData.eTradeShopType: 0 normal, 1 ring change, 2 event change, 3 event reward), each with its
			// own title and currency (shop.json shops); each good is paid in its pay_std_id (flora, CP, gacha points or an item) and can
			// be bought trade_max times: the list gives the rest. A good that is a card (cards.json) comes as a new card.
			case "NormalShopList": case "RingChangeShopList": case "EventChangeShopList": case "EventRewardList": {
				int type = ShopType(name);
				JsonNode sh = shop["shops"].AsArray().First(x => (int)x["type"] == type);
				return new JsonObject { ["shop_data"] = new JsonObject { ["title"] = (string)sh["title"], ["pay_name"] = (string)sh["pay_name"], ["pay_std_id"] = (int)sh["pay_std_id"],
					["item_data_list"] = Arr(shop["goods"].AsArray().Where(gd => (int)gd["shop"] == type && Traded(a, gd) < (int)gd["trade_max"]).Select(gd => { JsonObject o = (JsonObject)Clone(gd); o["has_num"] = Has(a, (int)gd["pay_std_id"]); o["trade_max"] = (int)gd["trade_max"] - Traded(a, gd);
						o["start_time"] = (Now() - 86400) * 1000; o["end_time"] = (Now() + 86400) * 1000; o["item_info_list"] = new JsonArray(new JsonObject { ["std_id"] = (int)gd["item_std_id"], ["num"] = (int)gd["item_num"] }); o.Remove("item_std_id"); o.Remove("item_num"); o.Remove("shop"); return (JsonNode)o; })) } };
			}
			case "NormalShopBuy": case "RingChangeShopBuy": case "EventChangeShopBuy": case "EventRewardGet": {
				int uid = name.StartsWith("Event") ? I(f, "item_id") : I(f, "trade_id");
				JsonNode gd = shop["goods"].AsArray().FirstOrDefault(x => (int)x["uniq_id"] == uid && (int)x["shop"] == ShopType(name));
				// 60901/60903 are the codes the shop's buy handler answers by reloading the shop (RequestOrderBuyNormalShop; the other shops': ErrorAnswer)
				if (gd == null) throw new GameError(60901, "This item is no longer on sale.");
				int traded = Traded(a, gd);
				if (traded >= (int)gd["trade_max"]) throw new GameError(60903, "You cannot buy any more of this.");
				int pay = (int)gd["pay_std_id"], price = (int)gd["pay_num"];
				if (pay == 10000) Pay(a, "money", price); else if (pay == 10001) Pay(a, "cp", price); else if (pay == 10003) Pay(a, "gacha_point", price);
				else { if (Has(a, pay) < price) throw new GameError(60904, "You do not have enough to exchange."); a.Items[pay] -= price; }
				JsonObject rw = Grant(a, (int)gd["item_std_id"], (int)gd["item_num"]);
				trades[a.Id + ":" + uid] = traded + 1;
				return new JsonObject { ["reward_data_list"] = new JsonArray(rw) };
			}
			// ---- craft
			case "CraftItemList": return new JsonObject { ["itemdat"] = Arr(craft.Where(c => (int)c["type"] == I(f, "type")).Select(Clone)) };
			case "CraftItemExec": {
				JsonObject fac = Factory(a, I(f, "type"));
				if ((int)(fac["create_num"] ?? 0) > 0) throw new GameError(801, "Something is already being made.");
				JsonNode r = craft.FirstOrDefault(c => (int)c["std_id"] == I(f, "item_std_id") && (int)c["type"] == I(f, "type"));
				if (r == null) throw new GameError(802, "This cannot be made here.");
				int num = Math.Max(1, I(f, "item_num"));
				JsonNode rec = r["recipe"];
				for (int i = 0; i < rec["mat_ids"].AsArray().Count; i++) { int have; a.Items.TryGetValue((int)rec["mat_ids"][i], out have); if (have < (int)rec["mat_nums"][i] * num) throw new GameError(803, "Not enough materials."); }
				Pay(a, "money", (int)rec["price"] * num);
				for (int i = 0; i < rec["mat_ids"].AsArray().Count; i++) a.Items[(int)rec["mat_ids"][i]] -= (int)rec["mat_nums"][i] * num;
				fac["std_id"] = (int)r["std_id"]; fac["create_name"] = (string)r["name"]; fac["create_num"] = num; fac["create_end_time"] = NowMs() + 1000L * (int)rec["create_time"] * num; // milliseconds, as PlayerData.Factory reads it
				return new JsonObject { ["dat"] = Clone(fac) };
			}
			case "CraftItemCancel": { JsonObject fac = Factory(a, I(f, "type")); fac["create_num"] = 0; fac["std_id"] = 0; fac["create_name"] = ""; fac["create_end_time"] = 0; return new JsonObject { ["dat"] = Clone(fac) }; }
			case "CraftShortening": {
				// consume_type 1 uses a spirit item (203003), 0 the CP price the client shows (CpImmediate type 50), as RequestOrderFactoryUseSpirit books it
				JsonObject fac = Factory(a, I(f, "type"));
				if (I(f, "consume_type") == 1) UseItem(a, 203003); else Pay(a, "cp", CpCost(50));
				fac["create_end_time"] = NowMs(); return new JsonObject { ["dat"] = Clone(fac) };
			}
			case "CraftItemReceive": {
				JsonObject fac = Factory(a, I(f, "type"));
				int num = (int)(fac["create_num"] ?? 0), std = (int)(fac["std_id"] ?? 0);
				if (num == 0) throw new GameError(804, "Nothing has been made.");
				if ((long)fac["create_end_time"] > NowMs()) throw new GameError(805, "It is not finished yet.");
				JsonObject rw = Grant(a, std, num);
				fac["create_num"] = 0; fac["std_id"] = 0; fac["create_name"] = ""; fac["create_end_time"] = 0;
				return new JsonObject { ["dat"] = new JsonObject { ["factory"] = Clone(fac), ["reward"] = rw } };
			}
			// ---- friends
			// stat as PlayerData.FRIEND_STAT: 3 friend, 2 offer sent by the player, 1 offer to the player (to accept), 0 none.
			// The client keeps one list: friends and both kinds of pending offers (FriendOffered.do is never called).
			case "FriendList": return new JsonObject { ["datas"] = Arr(accounts.Values.Where(x => FriendStat(a, x) != 0).Select(x => (JsonNode)Friend(x, FriendStat(a, x)))) };
			case "FriendOffered": return new JsonObject { ["datas"] = Arr(accounts.Values.Where(x => x.OffersSent.Contains(a.UserId)).Select(x => (JsonNode)Friend(x, 1))) };
			case "FriendSearch": {
				string w = S(f, "word");
				List<Account> found = accounts.Values.Where(x => x != a && (x.UserId.ToString() == w || (w.Length > 0 && x.Name.Contains(w)))).ToList();
				return new JsonObject { ["datas"] = Arr(found.Select(x => (JsonNode)Friend(x, FriendStat(a, x)))) };
			}
			case "FriendOffer": case "FriendOffere": {
				JsonArray rets = new JsonArray();
				foreach (long id in Ls(f, "ids")) {
					Account o = ByUser(id);
					// one result per id, as OrderData.FRIEND_RESULT: 0 NO, 1 OVER, 2 REQUESTED, 3 ALREADY, 4 SUCCESS, 5 ACCEPT
					if (o == null || o == a) rets.Add(0);
					else if (a.Friends.Contains(o.UserId)) rets.Add(3);
					else if (a.OffersSent.Contains(o.UserId)) rets.Add(2);
					else if (a.Friends.Count >= a.FriendMax) rets.Add(1);
					else if (o.OffersSent.Remove(a.UserId)) { a.Friends.Add(o.UserId); o.Friends.Add(a.UserId); rets.Add(5); }
					else { a.OffersSent.Add(o.UserId); rets.Add(4); }
				}
				return name == "FriendOffer" ? new JsonObject { ["rets"] = rets } : new JsonObject { ["results"] = 1 };
			}
			case "FriendAccept": case "FriendDeny": case "FriendRemove": case "FriendOfferRemove": {
				JsonArray d = new JsonArray();
				foreach (long id in name == "FriendOfferRemove" ? new List<long> { L(f, "id") } : Ls(f, "ids")) {
					Account o = ByUser(id);
					if (o == null) { d.Add(0); continue; }
					if (name == "FriendAccept") { if (!o.OffersSent.Remove(a.UserId)) { d.Add(0); continue; } if (a.Friends.Count >= a.FriendMax) throw new GameError(1002, "Your friend list is full."); a.Friends.Add(o.UserId); o.Friends.Add(a.UserId); }
					else if (name == "FriendDeny") o.OffersSent.Remove(a.UserId);
					else if (name == "FriendRemove") { a.Friends.Remove(o.UserId); o.Friends.Remove(a.UserId); }
					else a.OffersSent.Remove(o.UserId);
					d.Add(1);
				}
				return new JsonObject { ["datas"] = d };
			}
			// the helpers a solo run may take along as CPU ghosts: the other players who have a character, and while they are fewer than
			// the CPU helpers, as many of those (stat 4 = FRIEND_STAT.NPC: the client asks for their detail, model and equipment with is_npc)
			case "HelperList": {
				List<JsonNode> rows = accounts.Values.Where(x => x != a && x.Actors.Count > 0).Take(10).Select(x => (JsonNode)Friend(x, FriendStat(a, x))).ToList();
				rows.AddRange(npcs.Values.Skip(rows.Count).Select(x => (JsonNode)Friend(x, 4)));
				return new JsonObject { ["player_ghost"] = new JsonObject { ["players"] = Arr(rows), ["ghost_pt_msg"] = "" } };
			}
			case "HelperBuddiesList": return new JsonObject { ["friend_list"] = Arr(a.Friends.Select(x => ByUser(x)).Where(x => x != null).Select(x => (JsonNode)Friend(x, 3))) };
			// ---- chat
			case "ChatEntry": return new JsonObject { ["key"] = a.Id, ["room_list"] = Arr(chatRooms.Where(r => r.Value["members"].AsArray().Any(m => (int)m == a.UserId)).Select(r => (JsonNode)r.Key.ToString())) };
			case "ChatGroupRoomCreate": {
				long id = nextId++;
				JsonArray members = new JsonArray(a.UserId); foreach (long m in Ls(f, "member_ids")) if (m != a.UserId) members.Add((int)m);
				chatRooms[id] = new JsonObject { ["title"] = S(f, "title"), ["members"] = members, ["messages"] = new JsonArray() };
				return new JsonObject { ["chat_thread"] = Thread(id) };
			}
			case "ChatGroupRoomList": return new JsonObject { ["chat_thread_list"] = Arr(chatRooms.Where(r => r.Value["members"].AsArray().Any(m => (int)m == a.UserId)).Select(r => (JsonNode)Thread(r.Key))) };
			case "ChatGroupRoomJoin": { JsonObject r = Room(L(f, "thread_id")); if (!r["members"].AsArray().Any(m => (int)m == a.UserId)) r["members"].AsArray().Add(a.UserId); return new JsonObject { ["join_room"] = L(f, "thread_id") }; }
			case "ChatAddMember": { JsonObject r = Room(L(f, "thread_id")); foreach (long m in Ls(f, "member_ids")) if (!r["members"].AsArray().Any(x => (int)x == m)) r["members"].AsArray().Add((int)m); return new JsonObject { ["is_success"] = 1 }; }
			case "ChatGetMemberList": return new JsonObject { ["member_list"] = Arr(Room(L(f, "thread_id"))["members"].AsArray().Select(m => ByUser((int)m)).Where(x => x != null).Select(x => (JsonNode)Friend(x, FriendStat(a, x)))) };
			case "ChatExit": { JsonObject r = Room(L(f, "thread_id")); JsonNode me = r["members"].AsArray().FirstOrDefault(m => (int)m == a.UserId); if (me != null) r["members"].AsArray().Remove(me); return new JsonObject { ["is_success"] = 1 }; }
			case "Chat": {
				JsonObject r = Room(L(f, "thread_id"));
				if (S(f, "message").Length > 0) { r["messages"].AsArray().Add(new JsonObject { ["user_id"] = a.UserId, ["playerName"] = a.Name, ["comment"] = S(f, "message"), ["time"] = NowMs(), ["cardStdId"] = WeaponIcon(a) }); }
				return new JsonObject { ["chat_record_list"] = Arr(r["messages"].AsArray().Where(m => (long)m["time"] >= L(f, "time")).Select(m => { JsonObject o = (JsonObject)Clone(m); o["isMine"] = (int)m["user_id"] == a.UserId ? 1 : 0; return (JsonNode)o; })) };
			}
			case "ChatNewMessage": {
				var last = chatRooms.Where(r => r.Value["members"].AsArray().Any(m => (int)m == a.UserId)).SelectMany(r => r.Value["messages"].AsArray().Select(m => Tuple.Create(r.Key, m)))
					.Where(t => (long)t.Item2["time"] > L(f, "time") && (int)t.Item2["user_id"] != a.UserId).OrderBy(t => (long)t.Item2["time"]).LastOrDefault();
				return new JsonObject { ["new_message"] = last == null ? new JsonObject { ["reloadTime"] = 10000 } : new JsonObject { ["threadId"] = last.Item1, ["message"] = (string)last.Item2["comment"], ["time"] = (long)last.Item2["time"], ["reloadTime"] = 10000 } };
			}
			case "ChatStart": return new JsonObject { ["black_list"] = new JsonArray() };
			// ---- quests and matching
			case "QuestWorld": return new JsonObject { ["world_data_list"] = Clone(quest["worlds"]) };
			// an area's marks: cleared (each dungeon cleared), next (the first area not cleared: over all story worlds, ids up to 90, in id
			// order, as the client keeps one newest area for them; else the world's own), new (no dungeon of it tried yet), complete (each
			// dungeon's points at its comp_max)
			case "QuestArea": {
				Func<JsonNode, IEnumerable<JsonObject>> inArea = x => Dungeons().Where(d => (int)d["area_id"] == (int)x["area_id"]);
				Func<JsonNode, bool> cleared = x => inArea(x).All(d => a.DungeonClears.ContainsKey((int)d["dungeon_id"]));
				JsonNode[] areas = quest["areas"].AsArray().Where(x => (int)x["world_id"] == I(f, "world_id")).ToArray();
				JsonNode next = (I(f, "world_id") <= 90 ? quest["areas"].AsArray().Where(x => (int)x["world_id"] <= 90).OrderBy(x => (int)x["area_id"]).ToArray() : areas).FirstOrDefault(x => !cleared(x));
				return new JsonObject { ["area_data_list"] = Arr(areas.Select(x => { JsonObject o = (JsonObject)Clone(x); o["is_clear"] = cleared(x) ? 1 : 0; o["is_next"] = x == next ? 1 : 0;
					o["is_new"] = inArea(x).Any(d => a.DungeonTries.ContainsKey((int)d["dungeon_id"])) ? 0 : 1;
					o["is_comp"] = inArea(x).All(d => a.DungeonPoints.GetValueOrDefault((int)d["dungeon_id"]) >= (int)d["comp_max"]) ? 1 : 0; return (JsonNode)o; })) };
			}
			case "QuestDungeon": return new JsonObject { ["dungeon_data_list"] = Arr(Dungeons().Where(d => (int)d["world_id"] == I(f, "world_id") && (int)d["area_id"] == I(f, "area_id")).Select(d => DungeonView(a, d))) };
			case "QuestDungeonStdId": { JsonObject d = Dungeon(I(f, "dungeon_uid")); return new JsonObject { ["dungeon_data"] = DungeonView(a, d) }; }
			case "QuestStart": {
				Tuple<int, int> room;
				JsonObject d = Dungeon(matchingRooms.TryGetValue(L(f, "ticket_id"), out room) ? room.Item1 : I(f, "ticket_id"));
				if (a.Stp < (int)d["stp"]) throw new GameError(1101, "Not enough stamina.");
				a.Stp -= (int)d["stp"]; a.CurrentDungeon = (int)d["dungeon_id"];
				a.DungeonTries[a.CurrentDungeon] = a.DungeonTries.GetValueOrDefault(a.CurrentDungeon) + 1;   // a try, whatever its end
				return new JsonObject { ["is_success"] = 1 };
			}
			case "QuestEnd": {
				JsonObject d = Dungeons().FirstOrDefault(x => (int)x["dungeon_id"] == (I(f, "dungeon_uid") != 0 ? I(f, "dungeon_uid") : a.CurrentDungeon));
				int before = a.Money, money = 0, exp = 0, hunt = 0, huntBefore = 0;
				if (d != null) a.DungeonPoints.TryGetValue((int)d["dungeon_id"], out huntBefore);
				int huntAfter = huntBefore;
				JsonArray boxes = new JsonArray();
				// quest_clear is the result code: 1 cleared; 2 retired, 3 failed, 4 time over grant nothing
				if (d != null && I(f, "quest_clear") == 1) {
					money = (int)d["clear_money"]; exp = (int)d["clear_exp"];
					int c; a.DungeonClears.TryGetValue((int)d["dungeon_id"], out c); a.DungeonClears[(int)d["dungeon_id"]] = c + 1;
					a.ClearedMissions.Add(2);
					// each drop is a reward box of the result screen (kind 0 = drop), new when the player had none of it; so is each box opened on
					// the way (tbox_list: its gacha id) that the dungeon's stages hold
					IEnumerable<int> opened = Ls(f, "tbox_list").Select(t => (int)t).Where(t => d["stages"].AsArray().Any(st => st["treasure"] != null && st["treasure"].AsArray().Any(x => (int)x["item"] == t)));
					foreach (int drop in d["drop"].AsArray().Select(x => (int)x).Concat(opened)) {
						JsonObject rw = ItemReward(drop, 1); rw["is_new"] = NewMark(a, drop);
						GiveItem(a, drop, 1);
						boxes.Add(new JsonObject { ["kind"] = 0, ["tbox_type"] = 0, ["is_locked"] = 0, ["sp_icon"] = 0, ["sp_title"] = "", ["reward_base"] = rw });
					}
					// and each "locked" item a locked box (its content hidden) that waits for OpenLockedTresureBox
					lockedBoxes[a.UserId] = d["locked"] == null ? new List<int>() : d["locked"].AsArray().Select(x => (int)x).ToList();
					foreach (int l in lockedBoxes[a.UserId])
						boxes.Add(new JsonObject { ["kind"] = 0, ["tbox_type"] = 0, ["is_locked"] = 1, ["sp_icon"] = 0, ["sp_title"] = "Locked box", ["reward_base"] = new JsonObject { ["type"] = 1, ["name"] = "", ["std_id"] = 0, ["num"] = 1 } });
					// the dungeon's completion: the clear adds 25 points and each enemy the player killed (kill) 25 more, up to comp_max; each
					// prize whose mark (comp_open1, comp_max) the points first reach goes into the stock and comes as a reward box of kind 1 or 2
					// (COMP1, COMP2), its icon its box type's (sp_icon -1: no special icon)
					hunt = 25 + 25 * I(f, "kill");
					a.DungeonPoints[(int)d["dungeon_id"]] = huntAfter = Math.Min(huntBefore + hunt, (int)d["comp_max"]);
					for (int k = 1; k <= 2; k++) {
						int mark = (int)d[k == 1 ? "comp_open1" : "comp_max"];
						if (huntBefore >= mark || mark > huntAfter) continue;
						// new, as a drop, when the player had none of it
						int prize = (int)d["comp" + k + "_prize_id"], isNew = NewMark(a, prize);
						JsonObject rw = Grant(a, prize, (int)d["comp" + k + "_prize_num"]); rw["is_new"] = isNew;
						boxes.Add(new JsonObject { ["kind"] = k, ["tbox_type"] = (int)d["comp" + k + "_box_type"], ["is_locked"] = 0, ["sp_icon"] = -1, ["sp_title"] = "", ["reward_base"] = rw });
					}
				}
				// the items used in the run (item_list, one entry a use) leave the stock, whatever the result
				foreach (long used in Ls(f, "item_list")) UseItem(a, (int)used);
				// each continue of the run (elixir: their count) costs an elixir while one is held, else the continue's CP price when the
				// player has it, as the client charged it (LocalSaveData.SetActContinue)
				for (int i = I(f, "elixir"); i > 0; i--) { if (a.Items.ContainsKey(203001)) UseItem(a, 203001); else if (a.Cp >= CpCost(20)) a.Cp -= CpCost(20); }
				int rest, gaugeBefore = LevelGauge(a, out rest);
				a.Money += money; a.Exp += exp; a.CurrentDungeon = 0;
				// the exp gained raises the level past each rank it reaches; a run has no quest bonus (left out: the client's JSON reads a null as true)
				int level = a.Level;
				while (baseData["player_rank_list"].AsArray().Any(r => (int)r["rank"] == a.Level + 1 && (int)r["exp"] <= a.Exp)) a.Level++;
				// a level-up fills the stamina to the new rank's maximum (the result's level-up text says so)
				if (a.Level > level) { a.Stp = Math.Max(a.Stp, (int)baseData["player_rank_list"].AsArray().Last(r => (int)r["rank"] <= a.Level)["stp"]); a.StpTime = Now(); }
				return new JsonObject { ["end_data"] = new JsonObject { ["reward_box_list"] = boxes, ["add_player_exp"] = exp, ["before_money"] = before, ["after_money"] = a.Money, ["clear_bonus"] = money, ["state"] = State(a), ["state_money"] = a.Money, ["state_gacha_point"] = a.GachaPoint,
					["player_before_exp_per"] = gaugeBefore, ["player_after_exp_per"] = LevelGauge(a, out rest), ["rest_player_exp"] = rest, ["bonus"] = null,
					["hunt_point"] = hunt, ["before_hunt"] = huntBefore, ["after_hunt"] = huntAfter } };
			}
			// the first locked box of the last cleared run, opened with CP (consume_type 0, the box key's CP price), a box key (1), or by force
			// (2: free, but the lock holds one time in two and the box is lost); cost_item_id/cost_value: what was spent and how much is left
			case "OpenLockedTresureBox": {
				List<int> locked; if (!lockedBoxes.TryGetValue(a.UserId, out locked) || locked.Count == 0) throw new GameError(1104, "There is no locked box.");
				int type = I(f, "consume_type"), cost = 0, left = 0;
				if (type == 0) { Pay(a, "cp", CpCost(90)); cost = 10001; left = a.Cp; }
				else if (type == 1) { UseItem(a, 203009); cost = 203009; a.Items.TryGetValue(203009, out left); }
				else if (type != 2) throw new GameError(1104, "This box cannot be opened that way.");
				int std = locked[0]; locked.RemoveAt(0);
				if (type == 2 && Random.Shared.Next(2) == 0) return new JsonObject { ["value"] = new JsonObject { ["type"] = 1, ["name"] = "", ["std_id"] = 0, ["num"] = 0 }, ["cost_item_id"] = 0, ["cost_value"] = 0 };
				JsonObject rw = ItemReward(std, 1); rw["is_new"] = NewMark(a, std);
				GiveItem(a, std, 1);
				return new JsonObject { ["value"] = rw, ["cost_item_id"] = cost, ["cost_value"] = left };
			}
			// typed chat in a battle or meeting room (room_id: the matching room), logged with its sender before the client sends it to
			// the room; room 0 is the profile message (RequestMessageSetting)
			case "MeetingFreeChat": {
				string msg = S(f, "message").Trim();
				if (msg.Length == 0 || msg.Length > 100) throw new GameError(1103, "The message cannot be sent.");
				long room = L(f, "room_id");
				if (room == 0) { a.Comment = msg; return null; }
				List<JsonObject> log; if (!roomChats.TryGetValue(room, out log)) roomChats[room] = log = new List<JsonObject>();
				log.Add(new JsonObject { ["user_id"] = a.UserId, ["message"] = msg, ["time"] = Now() });
				return null;
			}
			// FittingRoom's outfit of a user: the look of the current actor, and the card model ids (card_model_list, keyed by card
			// std_id) of the first weapon, armour and helm card of the equipment sheet in use; 0 = none.
			case "ActorModel": {
				Account u = ByUser(L(f, "user_id"), I(f, "is_npc") != 0) ?? a;
				JsonObject c = u.Actors.FirstOrDefault(x => (long)x["id"] == u.CurrentActor);
				List<JsonObject> eq = SheetCards(u);
				Func<int, int> model = t => eq.Where(e => (int)e["type"] == t).Select(e => (int)e["std_id"]).FirstOrDefault();
				Func<string, int> look = k => c == null || c[k] == null ? 0 : (int)c[k];
				return new JsonObject { ["gender"] = look("gender"), ["skin"] = look("skin_color"), ["face"] = look("face_style"), ["eye"] = look("eye_color"), ["hair"] = look("hair_style"),
					["hair_color"] = look("hair_color"), ["weapon"] = model(0), ["armor"] = model(1), ["helm"] = model(2) };
			}
			case "UserEquipList": { List<long> npc = Ls(f, "is_npc"); return new JsonObject { ["equip_param"] = Arr(Ls(f, "user_ids").Select((id, i) => ByUser(id, i < npc.Count && npc[i] != 0)).Where(u => u != null).Select(ActionEquip)) }; }
			// A battle player's weapon icon and speeds: those of the first weapon card of the sheet in use (1 without a weapon).
			case "DeckEquiped": {
				JsonObject w = SheetCards(ByUser(L(f, "user_id"), I(f, "is_npc") != 0) ?? a).FirstOrDefault(c => (int)c["type"] == 0);
				Func<string, double> sp = k => w == null || w[k] == null ? 1.0 : (double)w[k];
				return new JsonObject { ["weapon_base_id"] = w == null ? 0 : (int)w["std_id"], ["atk_speed"] = sp("attack_speed"), ["move_speed"] = sp("move_speed") };
			}
			case "MatchingCreateRoom": { long id = nextId++; matchingRooms[id] = Tuple.Create(I(f, "dungeon_id"), a.UserId); a.MatchingRoom = id; if (I(f, "is_open") == 1) openRooms[id] = NowMs(); return new JsonObject { ["room"] = new JsonObject { ["room_id"] = id, ["time"] = 60, ["hp"] = 1.0, ["atk"] = 1.0, ["def"] = 1.0, ["stage"] = RoomStages(Dungeon(I(f, "dungeon_id"))) } }; }
			case "MatchingFindRoom": return new JsonObject { ["room_ids"] = Arr(matchingRooms.Where(r => openRooms.ContainsKey(r.Key) && r.Value.Item1 == I(f, "dungeon_id") && r.Value.Item2 != a.UserId).Select(r => (JsonNode)r.Key)) };
			case "MatchingDeleteCurrentStatus": matchingRooms.Remove(a.MatchingRoom); openRooms.Remove(a.MatchingRoom); roomInvites.Remove(a.MatchingRoom); a.MatchingRoom = 0; return null;
			// the join list: the friends' open rooms (ticket = room id)
			case "QuestDungeonJoin": return new JsonObject { ["dungeon_join_data_list"] = Arr(matchingRooms.Where(r => openRooms.ContainsKey(r.Key) && a.Friends.Contains(r.Value.Item2)).Select(r => { Account o = ByUser(r.Value.Item2); JsonObject d = Dungeon(r.Value.Item1);
				return (JsonNode)new JsonObject { ["state"] = 1, ["actor_name"] = o.Name, ["ticket_id"] = r.Key, ["create_time"] = openRooms[r.Key], ["dungeon"] = DungeonView(a, d), ["bonus"] = new JsonObject(), ["friend_state"] = 3, ["stp"] = (int)d["stp"] }; })) };
			// the home call: another player's room that invites this player (a ticket), else a friend's open room (to join)
			case "MatchingFindCurrentStatus": {
				List<long> inv;
				long id = matchingRooms.Keys.FirstOrDefault(k => roomInvites.TryGetValue(k, out inv) && inv.Contains(a.UserId) && matchingRooms[k].Item2 != a.UserId);
				bool open = id == 0;
				if (open) id = matchingRooms.Keys.FirstOrDefault(k => openRooms.ContainsKey(k) && a.Friends.Contains(matchingRooms[k].Item2));
				if (id == 0) return new JsonObject { ["reload_time"] = 10 };
				Tuple<int, int> r = matchingRooms[id]; Account o = ByUser(r.Item2);
				JsonObject d = Dungeons().FirstOrDefault(x => (int)x["dungeon_id"] == r.Item1);
				// the room's stamina cost (the call's stamina plate); a room has no quest bonus (its values left out: the call shows none)
				return new JsonObject { ["room_id"] = id, ["dungeon_id"] = r.Item1, ["is_open"] = open ? 1 : 0, ["actor_name"] = o.Name, ["quest_name"] = d == null ? "" : (string)d["title"], ["user_id"] = (long)o.UserId, ["reload_time"] = 10,
					["stp"] = d == null ? 0 : (int)d["stp"], ["bonus"] = new JsonObject { ["flora"] = null, ["exp"] = null, ["comp"] = null, ["drop_r"] = null, ["drop_sr"] = null, ["drop_ssr"] = null } };
			}
			case "MatchingUpdateRoom": roomInvites[L(f, "room_id")] = Ls(f, "invite_ids"); return new JsonObject { ["interval"] = 10 };
			case "MatchingKeepAlive": case "MatchingUpdateCurrentStatus": return new JsonObject { ["interval"] = 10 };
			// ---- ranking events (data/event.json): the current event, its ranking (players with points, by points then user id;
			// a point is clear_point for each clear of a dungeon of the event's area), a player's points, rank and next reward tier
			// (the tier just above the player's, the top one for the first, the last for a player without points) and all tiers.
			case "EventRankingData": { JsonObject e = Event(0); return new JsonObject { ["event_data"] = new JsonObject(new[] { "event_id", "event_std_id", "open_date", "close_date", "start_time", "end_time", "dist_time", "event_icon" }.Select(k => KeyValuePair.Create(k, Clone(e[k])))) }; }
			case "EventRankingList": { JsonObject e = Event(I(f, "event_id")); return new JsonObject { ["rank_list"] = Arr(Ranking(e).Skip(I(f, "offset")).Take(I(f, "count")).Select(r => (JsonNode)new JsonObject { ["ranking"] = r.Item1, ["uid"] = r.Item2.UserId, ["name"] = r.Item2.Name, ["point"] = r.Item3,
				["icon"] = WeaponIcon(r.Item2) })) }; }
			case "EventRankingUserData": {
				JsonObject e = Event(I(f, "event_id")); Account u = ByUser(L(f, "user_id")) ?? a;
				var me = Ranking(e).FirstOrDefault(r => r.Item2 == u);
				List<JsonNode> tiers = Rewards(e).GroupBy(r => (int)r["reward_range_top"]).OrderBy(g => g.Key).Select(g => g.First()).ToList();
				int rank = me == null ? 0 : me.Item1, at = me == null ? tiers.Count : tiers.FindIndex(t => rank >= (int)t["reward_range_top"] && ((int)t["reward_range_bottom"] == 0 || rank <= (int)t["reward_range_bottom"]));
				JsonNode next = tiers[Math.Max(0, (at < 0 ? tiers.Count : at) - 1)];
				return new JsonObject { ["user_data"] = new JsonObject { ["event_id"] = (int)e["event_id"], ["uid"] = u.UserId, ["std_id"] = (int)e["event_std_id"], ["point"] = Points(e, u), ["rank"] = rank,
					["next_reward"] = Arr(Rewards(e).Where(r => (int)r["reward_range_top"] == (int)next["reward_range_top"])) } };
			}
			case "EventRankingRewardData": return new JsonObject { ["reward_data"] = Arr(Rewards(Event(I(f, "event_id")))) };
			// ---- misc
			// type as GameData.ItemBase.Type (1 card, 2 item); the other parts stay absent, as ItemBase takes the first one present.
			case "BaseInfo": return new JsonObject { ["info_list"] = Arr(Ls(f, "std_ids").Select(s => (JsonNode)(CardMaster((int)s) != null ? new JsonObject { ["type"] = 1, ["card"] = Clone(CardMaster((int)s)), ["item"] = null, ["status"] = null } : new JsonObject { ["type"] = 2, ["item"] = ItemData((int)s, 0), ["card"] = null, ["status"] = null }))) };
			case "OptionGet": return new JsonObject { ["list"] = Arr(a.Options.Select(p => (JsonNode)new JsonObject { ["type"] = p.Key, ["value"] = p.Value })) };
			case "OptionSet": { List<long> t = Ls(f, "types"), v = Ls(f, "values"); for (int i = 0; i < Math.Min(t.Count, v.Count); i++) a.Options[(int)t[i]] = (int)v[i]; return null; }
			// the 12 chat phrases by id (the client's 2 x 6 grid, "" where unset); an edit sets the phrase of each id sent
			case "PresetList": return new JsonObject { ["datas"] = Arr(Enumerable.Range(0, 12).Select(i => (JsonNode)(i < a.Presets.Length ? a.Presets[i] ?? "" : ""))) };
			case "PresetEdit": {
				List<long> ids = Ls(f, "ids"); string[] m = S(f, "messages").Split(Repeated);
				if (a.Presets.Length < 12) Array.Resize(ref a.Presets, 12);
				for (int i = 0; i < ids.Count && i < m.Length; i++) a.Presets[ids[i]] = m[i];
				return null;
			}
			// the auto-words by ActionMain.AutoWord.ID (0-10): the event's title, the account's message and on/off
			case "AutowordsList": {
				string[] t = { "Start", "Enemy defeated", "Boss found", "Cleared", "Player joined", "Down", "HP 50%", "HP 20%", "HP recovered", "Warp", "Fortis" };
				return new JsonObject { ["awords"] = Arr(t.Select((x, i) => (JsonNode)new JsonObject { ["id"] = i, ["title"] = x, ["msg"] = a.AutoWords[i] ?? "", ["toggle"] = a.AutoWordsOn.Contains(i) ? 1 : 0 })) };
			}
			// the story archive: a chapter per world with the stories (leaf type = AdvData.TYPE) of the dungeons the account has cleared
			case "AdvView": return new JsonObject { ["node_list"] = Arr(quest["worlds"].AsArray().Select(w => new { w, leaves = adv["stories"].AsArray()
				.Where(s => a.DungeonClears.ContainsKey((int)s["dungeon_id"]) && Dungeons().Any(d => (int)d["dungeon_id"] == (int)s["dungeon_id"] && (int)d["world_id"] == (int)w["world_id"]))
				.Select(s => (JsonNode)new JsonObject { ["name"] = (string)s["name"], ["type"] = (int)s["type"], ["std_id"] = (int)s["dungeon_id"] }).ToList() })
				.Where(x => x.leaves.Count > 0).Select(x => (JsonNode)new JsonObject { ["name"] = (string)x.w["title"], ["leaf"] = Arr(x.leaves) })) };
			// a story's script rows by dungeon and AdvData.TYPE (the intros under dungeon 0)
			case "AdvData": {
				JsonNode st = adv["stories"].AsArray().FirstOrDefault(x => (int)x["dungeon_id"] == I(f, "dungeon_id") && (int)x["type"] == I(f, "type"));
				return new JsonObject { ["adv_data_list"] = Arr((st == null ? new JsonArray() : st["rows"].AsArray()).Select(r => { JsonObject o = (JsonObject)Clone(r); o["dungeon_id"] = I(f, "dungeon_id"); o["type"] = I(f, "type"); return (JsonNode)o; })) };
			}
			case "AutowordsEdit": {
				List<long> ids = Ls(f, "ids"), on = Ls(f, "states"); string[] m = S(f, "messages").Split(Repeated);
				for (int i = 0; i < ids.Count; i++) { a.AutoWords[ids[i]] = m[i]; if (on[i] != 0) a.AutoWordsOn.Add((int)ids[i]); else a.AutoWordsOn.Remove((int)ids[i]); }
				return null;
			}
			case "UserRecoverAp": {
				// the stamina medicine (StdId.ITEM_STP_MEDICINE) or the CP price the client shows (CpImmediate type 10); the rank's stamina is added (RequestOrderCureStp)
				if (I(f, "is_use_item") != 0) UseItem(a, 203005); else Pay(a, "cp", CpCost(10));
				JsonNode rank = baseData["player_rank_list"]?.AsArray().FirstOrDefault(r => (int)r["rank"] == a.Level);
				a.Stp += rank == null ? 30 : (int)rank["stp"]; return new JsonObject { ["is_success"] = 1 };
			}
			// ---- LINE invitations: the reward ladder (GetBaseData's line_invitation_reward_list; "every" = the item each invitation gives),
			// the number invited so far; an invitation of a new LINE user gives the every-time item and, on reaching a tier, its item (as presents).
			case "LineInvitationRewardList":
				return new JsonObject { ["current_invitation_num"] = a.LineInvited.Count, ["reward_list"] = Clone(baseData["line_invitation_reward_list"]), ["invited_list"] = Arr(a.LineInvited.Select(x => (JsonNode)x)) };
			case "LineInvite": {
				if (a.LineInvited.Contains(S(f, "target_user_id"))) return new JsonObject { ["is_success"] = 0, ["invitation_number"] = a.LineInvited.Count, ["is_reward"] = 0, ["is_already"] = 1 };
				a.LineInvited.Add(S(f, "target_user_id"));
				JsonArray ladder = baseData["line_invitation_reward_list"].AsArray();
				JsonNode tier = ladder.FirstOrDefault(r => (int)r["every"] == 0 && (int)r["invitation_num"] == a.LineInvited.Count);
				foreach (JsonNode r in ladder.Where(r => (int)r["every"] != 0 || r == tier)) AddPresent(a, (int)r["item_id"], 1, "LINE invitation");
				return new JsonObject { ["is_success"] = 1, ["invitation_number"] = a.LineInvited.Count, ["is_reward"] = tier == null ? 0 : 1, ["is_already"] = 0 };
			}
			case "UserDetail": {
				Account o = ByUser(L(f, "user_id"), I(f, "is_npc") != 0) ?? a;
				// the status of the equipment sheet in use (as the battle's, ActionEquip), its weapon, armour, helm, amulet and ring cards
				// (CardData.TYPE 0 to 4); the login time in ms
				JsonNode st = ActionEquip(o);
				List<JsonObject> eq = SheetCards(o);
				Func<int, JsonNode> card = t => Clone(eq.FirstOrDefault(c => (int)c["type"] == t));
				int atk = (int)(double)st["atk"], matk = (int)(double)st["matk"], def = (int)(double)st["def"], mdef = (int)(double)st["mdef"];
				return new JsonObject { ["id"] = o.UserId, ["actorId"] = (int)o.CurrentActor, ["level"] = o.Level, ["message"] = o.Comment, ["searchId"] = npcs.ContainsValue(o) ? -1 : o.UserId, ["lastLoginTime"] = NowMs(), ["actorName"] = o.Name,
					["baseHp"] = (int)st["hp"], ["actorPhysicAtk"] = atk, ["actorMagicAtk"] = matk, ["actorPhysicDef"] = def, ["actorMagicDef"] = mdef, ["actorScore"] = atk + matk + def + mdef,
					["actorStat"] = o == a ? 5 : npcs.ContainsValue(o) ? 4 : FriendStat(a, o), ["weapon"] = card(0) ?? new JsonObject(), ["armor_body"] = card(1), ["armor_head"] = card(2),
					["necklace"] = card(3), ["ring"] = card(4) };
			}
			}
			return null;
		}

		// An error answer in the form that the client's failure branch of the call takes (RequestManager: res_code, exception state).
		// After an alert (state 1: the window "NetErr") the branches of the calls below leave their screen waiting for good: on the request
		// check that they keep on an error they have no case for (MenuEvoMain on RequestOrderEvo's), or on the result that never comes (the
		// Result scene on QuestEnd's); their errors are fatal (state 2: the window "NetErr2Title", then the reboot, which clears the checks).
		// The gacha's, the shops' and the run start's branches have codes of their own, whose window gives the screen back (the gacha's
		// failure callback, the shop reloaded, MenuMatching's way back to the Menu): each of their errors takes one.
		static readonly HashSet<string> Fatal = new HashSet<string> { "CardEvolve", "CardCompose", "CardLock", "UserRecoverAp", "MissionComplete", "PresentRecv", "OpenLockedTresureBox", "QuestDungeonStdId", "QuestEnd", "ChatAddMember", "ChatExit", "Chat" };
		public GameError ErrorAnswer(string name, GameError e)
		{
			if (e.State != 1) return e;
			if (name == "GachaExec") return new GameError(30204, e.Message);
			if (name == "QuestStart") return new GameError(501, e.Message);
			if (name.EndsWith("ShopBuy") || name == "EventRewardGet") {
				// by shop (eTradeShopType): the code for an item no longer on sale, and the one for any other refusal
				int[] codes = new[] { new[] { 60901, 60903 }, new[] { 61001, 61003 }, new[] { 953, 954 }, new[] { 953, 957 } }[ShopType(name)];
				return new GameError(e.Code == 60901 ? codes[0] : codes[1], e.Message);
			}
			if (Fatal.Contains(name)) e.State = 2;
			return e;
		}

		static int ShopType(string name) { return name.StartsWith("Normal") ? 0 : name.StartsWith("RingChange") ? 1 : name.StartsWith("EventChange") ? 2 : 3; }
		int Traded(Account a, JsonNode gd) { int n; trades.TryGetValue(a.Id + ":" + (int)gd["uniq_id"], out n); return n; }
		// a reward's is_new: 1 when the player holds none of that item or card
		static int NewMark(Account a, int std) { return Has(a, std) > 0 || a.Cards.Values.Any(x => (int)x["std_id"] == std) ? 0 : 1; }
		// The player's count of a price's stdId (StdId: 10000 flora, 10001 CP, 10003 gacha points, else an item).
		static int Has(Account a, int std) { int n; return std == 10000 ? a.Money : std == 10001 ? a.Cp : std == 10003 ? a.GachaPoint : a.Items.TryGetValue(std, out n) ? n : 0; }
		JsonObject CardOf(Account a, long id) { JsonObject c; if (!a.Cards.TryGetValue(id, out c)) throw new GameError(501, "The card is gone."); return c; }
		JsonObject Room(long id) { JsonObject r; if (!chatRooms.TryGetValue(id, out r)) throw new GameError(1301, "This chat room is closed."); return r; }
		// a room-list entry (SSvChatThread): its newest post (comment) and that post's time in ms (0 while it has none), which the row shows
		JsonObject Thread(long id) { JsonObject r = chatRooms[id]; JsonNode last = r["messages"].AsArray().LastOrDefault(); return new JsonObject { ["threadId"] = id, ["time"] = last == null ? 0 : (long)last["time"], ["title"] = (string)r["title"], ["comment"] = last == null ? "" : (string)last["comment"], ["refreshInterval"] = 10.0 }; }
		// The equipment sheet in use (the first equipment set's sheet "now"), null while there is none.
		JsonNode Sheet(Account u)
		{
			if (u.EquipSets.Count == 0 || u.EquipSets[0]["sheet"].AsArray().Count == 0) return null;
			JsonArray sheets = u.EquipSets[0]["sheet"].AsArray();
			return sheets[Math.Max(0, Math.Min(sheets.Count - 1, (int)u.EquipSets[0]["now"]))];
		}
		// The cards of the equipment sheet in use.
		List<JsonObject> SheetCards(Account u)
		{
			JsonNode sheet = Sheet(u);
			List<JsonObject> eq = new List<JsonObject>();
			if (sheet != null) foreach (JsonNode id in sheet["eq"].AsArray()) { JsonObject c; if (u.Cards.TryGetValue((long)id, out c)) eq.Add(c); }
			return eq;
		}
		// The item std ids of the equipment sheet in use (its "it"; 0 = an empty slot).
		List<int> SheetItems(Account u)
		{
			JsonNode it = Sheet(u)?["it"];
			return it == null ? new List<int>() : it.AsArray().Select(x => (int)x).ToList();
		}

		// A player's (or a CPU helper's, is_npc 1) battle parameters (SSvActionEquip) from the cards of the equipment sheet in use: attack and defence are the
		// cards' sums, hp the rank's (player_rank_list), the weapon the first weapon card (type 1); every skill of skill_list (not the
		// battle items' own entries, which are what an item does when used); the items of the sheet's item slots ("it", 0 = empty), each
		// with the count taken along (the stock, at most the item's nb_equip, as the equipment screen counts it);
		// neutral rates (no shield or critical, attribute multipliers 1, damage divisors c3/c4 1).
		JsonNode ActionEquip(Account u)
		{
			List<JsonObject> eq = SheetCards(u);
			Func<string, double> sum = k => eq.Sum(c => c[k] == null ? 0.0 : (double)c[k]);
			JsonObject w = eq.FirstOrDefault(c => (int)c["type"] == 0);
			JsonNode rank = baseData["player_rank_list"].AsArray().LastOrDefault(r => (int)r["rank"] <= u.Level);
			JsonArray ones() { return new JsonArray(1.0, 1.0, 1.0, 1.0, 1.0, 1.0, 1.0); }
			return new JsonObject { ["user_id"] = u.UserId, ["is_npc"] = npcs.ContainsValue(u) ? 1 : 0, ["hp"] = rank == null ? 100 : (int)rank["hp"],
				["atk"] = sum("phisical_attack"), ["matk"] = sum("magical_attack"), ["def"] = sum("phisical_defence"), ["mdef"] = sum("magical_defence"),
				["pr_atk"] = ones(), ["pr_def"] = ones(), ["critical"] = 0.0, ["critical_val"] = 1.0, ["shield"] = 0.0, ["c3"] = 1.0, ["c4"] = 1.0,
				["skill"] = Arr(baseData["skill_list"].AsArray().Where(x => ItemMaster((int)x["id"]) == null).Select(x => (JsonNode)(int)x["id"])),
				["w_std_id"] = w == null ? 0 : (int)w["std_id"], ["w_sub_type"] = w == null ? 0 : (int)w["sub_type"], ["w_rarity"] = w == null ? 0 : (int)w["rarity"], ["w_attribute"] = w == null ? 0 : (int)w["attr"],
				["sp_duns"] = new JsonArray(), ["items"] = Arr(SheetItems(u).Select(std => { JsonObject m = ItemMaster(std);
					return (JsonNode)new JsonObject { ["id"] = std, ["num"] = m == null ? 0 : Math.Min(Has(u, std), m["nb_equip"] == null ? 0 : (int)m["nb_equip"]), ["name"] = m == null ? "" : (string)m["name"] }; })) };
		}

		// The asset-bundle list (EzfulAssetBundle entries): the stage model scenes of GetBaseData's stage_model_list, which ActionMain
		// loads as "Stage/<model>.unity" before it opens the scene by name; the character parts (ModelParts). Every other bundle is absent.
		// The menu screens' pictures that their screens wait for (as blank bundles).
		static readonly string[] MenuAssets = { "Menu/menu_bg_home.jpg", "Menu/menu_bg_home_front.png", "Menu/menu_bg_friend.jpg", "Menu/menu_bg_equip.jpg", "Adv/menu_home_eff01.prefab" };
		public JsonArray AssetBundleList()
		{
			// with the navigator characters' pictures (MenuFactoryChara loads "Menu/<file_chara>.png")
			IEnumerable<string> navi = baseData["navi_chara_list"].AsArray().Select(n => "Menu/" + (string)n["file_chara"] + ".png");
			// and the cards' pictures (small, middle, large: Card/card_<s|m|l>_<std_id>.png), which the blacksmith's result screens wait for, and the
			// home's weapon spirit (card_c_<std_id>, with its voice_home_<std_id> below)
			navi = navi.Concat(cards.SelectMany(c => new[] { "s", "m", "l", "c" }.Select(k => "Card/card_" + k + "_" + (int)c["std_id"] + ".png")));
			// and the items' small and middle pictures (Card/card_<s|m>_<std_id>.png), which the workshop's materials, rewards and the item list show once loaded
			navi = navi.Concat(items.SelectMany(i => new[] { "s", "m" }.Select(k => "Card/card_" + k + "_" + (int)i["std_id"] + ".png")));
			// and the sounds that SoundManager.PlayAb loads as "Sound/<name>" (blank clips): jingles, music, facility sounds, voices (the cards' get
			// voices too); the stage music is a prefab (Sound/bgm_stage_*), and the sound test's ambient sounds are effect prefabs (Effect/eff_*).
			navi = navi.Concat("act_jingle_clear01 act_jingle_get01 act_jingle_lvup01 act_jingle_open01 act_jingle_over01 bgm_adv_battle01 bgm_adv_normal01 bgm_adv_normal02 bgm_adv_normal03 bgm_adv_normal04 bgm_adv_normal05 bgm_adv_normal06 bgm_adv_sad01 bgm_adv_sad02 bgm_map01 bgm_menu01 bgm_stage_result01 bgm_title01 eff_facility_blacksmith01 eff_facility_drug01 eff_facility_fire01 eff_facility_magic01 eff_facility_materia01 voice_tamahana_happy_01 voice_tamahana_happy_02 voice_tamahana_happy_03 voice_tamahana_question_01 voice_tamahana_question_02 voice_tamahana_question_03 voice_tamahana_question_04 voice_tamahana_question_05 voice_tamahana_surprise_01 voice_tamahana_surprise_02 voice_tamahana_surprise_03"
				.Split(' ').Concat(cards.SelectMany(c => new[] { "voice_get_", "voice_home_" }.Select(v => v + (int)c["std_id"]))).Select(s => "Sound/" + s + ".aif")
				.Concat("boss01 boss02 dark01 event01 event02 event03 event04 event05 fire01 holy01 neutral01 special01 storm01 water01".Split(' ').Select(s => "Sound/bgm_stage_" + s + ".prefab"))
				// the home's banners (home.json file: the picture's path, as the banners load it)
				.Concat(home["banners"].AsArray().Select(b => (string)b["file"]))
				// the world maps, world, area and dungeon icons of the Map scene (quest.json file_map/file_icon, "Map/<file>.png")
				.Concat(quest["worlds"].AsArray().Concat(quest["areas"].AsArray()).Concat(quest["dungeons"].AsArray()).SelectMany(w => new[] { w["file_map"], w["file_icon"] }).Where(f => f != null).Select(f => "Map/" + (string)f + ".png"))
				.Concat("beast01 beast01_lp bell bell_lp light01 light01_lp river01_lp volcano01 volcano01_lp volcano02 volcano02_lp water01 water01_lp waterfall01_lp wind01 wind01_lp wind02 wind02_lp".Split(' ').Select(s => "Effect/eff_" + s + ".prefab")));
			// and the asset-bundle test screens' models (AssetBundleTester's CubeTest, TestEffect's demo camera), and the weapon that the
			// tutorial gacha's show loads by name (GachaController: swd001_a00 and its texture)
			navi = navi.Concat(new[] { "CubeTest.prefab", "Enemy/Demo_Cam_mon012_a00.prefab", "Equip/swd001_a00.prefab", "Equip/swd001_a00_0.tga" });
			// and the stories' pictures that AdvController loads (adv.json rows: a background, command 300, as Adv/<texture>.jpg, the others as .png)
			navi = navi.Concat(adv["stories"].AsArray().SelectMany(st => st["rows"].AsArray()).Where(r => r["texture"] != null)
				.Select(r => "Adv/" + (string)r["texture"] + ((int)r["command"] == 300 ? ".jpg" : ".png")).Distinct());
			return Arr(baseData["stage_model_list"].AsArray().Select(m => (JsonNode)new JsonObject { ["type"] = "Scene", ["path"] = "Assets/AssetBundles2/Stage/", ["file"] = Clone(m["model"]), ["ext"] = "unity", ["lang"] = "All" })
				.Concat(MenuAssets.Concat(navi).Concat(ModelParts()).Concat(BattleParts()).Select(m => (JsonNode)new JsonObject { ["type"] = "Asset", ["path"] = "Assets/AssetBundles2/" + m.Substring(0, m.LastIndexOf('/') + 1), ["file"] = Path.GetFileNameWithoutExtension(m), ["ext"] = Path.GetExtension(m).Substring(1), ["lang"] = "All" }))
				// and the asset-bundle samples' texture folder (Sample1 loads a, b and c.png from it)
				.Concat(new[] { "a", "b", "c" }.Select(f => (JsonNode)new JsonObject { ["type"] = "Asset", ["path"] = "Assets/EzfulAssetBundle/Samples/Textures/", ["file"] = f, ["ext"] = "png", ["lang"] = "All" })));
		}

		// The character parts FittingRoom loads under Equip/ (blank bundles): its shadow model (ch_shadow), the card models' meshes, textures and animation sets,
		// each face and hair model (hair in its four helm variants) with its colour textures, and the body and eye textures.
		IEnumerable<string> ModelParts()
		{
			Func<JsonNode, string, string> str = (n, k) => n[k] == null ? "" : (string)n[k];
			IEnumerable<string> cards = baseData["card_model_list"].AsArray().SelectMany(m => new[] { str(m, "model_m") + ".prefab", str(m, "model_w") + ".prefab",
				str(m, "texture_m") + ".tga", str(m, "texture_w") + ".tga", str(m, "anime") + ".prefab" }).Where(x => !x.StartsWith("."));
			IEnumerable<string> faces = baseData["face_model_list"].AsArray().SelectMany(m => new[] { str(m, "model") + ".prefab" }.Concat(Enumerable.Range(0, 6).Select(i => str(m, "model") + "_" + i + ".tga")));
			IEnumerable<string> hairs = baseData["hair_model_list"].AsArray().SelectMany(m => new[] { "_all", "_bnd", "_hat", "_met" }.Select(v => str(m, "model") + v + ".prefab")
				.Concat(Enumerable.Range(0, 8).Select(i => str(m, "model") + "_" + i + ".tga")));
			IEnumerable<string> skins = new[] { "bod000_a00_m_", "bod000_a00_w_", "eye001_a00_m_", "eye001_a00_w_" }.SelectMany(b => Enumerable.Range(0, 6).Select(i => b + i + ".tga"));
			return new[] { "ch_shadow.prefab" }.Concat(cards).Concat(faces).Concat(hairs).Concat(skins).Distinct().Select(x => "Equip/" + x);
		}

		// The battle's art as ActionMain loads it: each enemy's model (enemy_list data, "<data>.prefab") and each stage's minimap
		// (stage_model_list minimap, "Action2D/<minimap>.png"), blank bundles.
		IEnumerable<string> BattleParts()
		{
			return baseData["enemy_list"].AsArray().Select(e => (string)e["data"] + ".prefab")
				.Concat(baseData["stage_model_list"].AsArray().Where(m => (string)m["minimap"] != "").Select(m => "Action2D/" + (string)m["minimap"] + ".png"))
				// and the effects (effect_list file, "Effect/<file>.prefab"): the gimmicks' effects (a boss's death effect ends its stage when loaded)
				.Concat(baseData["effect_list"].AsArray().Select(e => "Effect/" + (string)e["file"] + ".prefab").Distinct());
		}

		// A dungeon's stages as the matching room carries them: the stage model (GetBaseData stage_model_list), one order (index 1, where a stage starts) of
		// enemies (type 0, __em = enemy id, levels 10000 = the room's rates x 1) in a row ahead of the start, local ids unique over the room.
		// An enemy given as {"id", "hp", "atk"} has its HP and attack levels at those rates (lv1, lv2 in 10000ths).
		JsonArray RoomStages(JsonObject d)
		{
			JsonArray stages = new JsonArray(); int local = 1, n = 0;
			foreach (JsonNode st in d["stages"].AsArray()) {
				JsonNode m = baseData["stage_model_list"].AsArray().First(x => (int)x["id"] == (int)st["stage_model"]);
				JsonArray objs = new JsonArray(); int i = 0;
				foreach (JsonNode e in st["enemies"].AsArray()) {
					bool rated = e is JsonObject;
					objs.Add(new JsonObject { ["local_id"] = local++, ["target"] = 0, ["type"] = 0, ["pos"] = new JsonObject { ["x"] = 2.0 * i++, ["y"] = 0.0, ["z"] = 3.0 },
						["lv1"] = rated ? (int)((double)e["hp"] * 10000) : 10000, ["lv2"] = rated ? (int)((double)e["atk"] * 10000) : 10000, ["lv3"] = 10000, ["radius"] = 0.0, ["__ga"] = 0, ["__em"] = rated ? (int)e["id"] : (int)e, ["__ef"] = 0, ["__emra"] = 0 });
				}
				// "treasure": boxes standing on the stage from its start (type 6, __ga = the box's gacha id, here the item it holds; effect 117, a
				// plain box), which a player walking up to opens (ActionTreasureBox); QuestEnd grants the opened ones (tbox_list)
				if (st["treasure"] != null)
					foreach (JsonNode t in st["treasure"].AsArray())
						objs.Add(new JsonObject { ["local_id"] = local++, ["target"] = 0, ["type"] = 6, ["pos"] = new JsonObject { ["x"] = (double)t["x"], ["y"] = 0.0, ["z"] = (double)t["z"] }, ["lv1"] = 0, ["lv2"] = 0, ["lv3"] = 0, ["radius"] = 0.0, ["__ga"] = (int)t["item"], ["__em"] = 0, ["__ef"] = 117, ["__emra"] = 0 });
				JsonArray orders = new JsonArray { new JsonObject { ["index"] = 1, ["obj"] = objs } };
				// "cleared": the gimmicks of order 2 (type, lv1, effect id), which a zero-enemy watch (type 7) started with order 1 (an entry of
				// its own; the client joins entries by index) opens once the stage's enemies are all dead; e.g. a boss's death effect
				// (type 12, lv1 1 = BossType.End), after which the run warps past its last stage (cleared) and so ends it, or a warp zone (type 5) that
				// a player walks into to go on to the next stage
				Func<int, int, int, int, JsonNode> gimmick = (type, target, lv1, ef) => new JsonObject { ["local_id"] = local++, ["target"] = target, ["type"] = type, ["pos"] = new JsonObject { ["x"] = 0.0, ["y"] = 0.0, ["z"] = 3.0 },
					["lv1"] = lv1, ["lv2"] = 0, ["lv3"] = 0, ["radius"] = 0.0, ["__ga"] = 0, ["__em"] = 0, ["__ef"] = ef, ["__emra"] = 0 };
				// "tutorial": a tutorial window (type 13, lv1 = its tips' page, no cursor, nothing chained) opened as the stage starts
				if (st["tutorial"] != null) orders.Add(new JsonObject { ["index"] = 1, ["obj"] = new JsonArray { gimmick(13, 0, (int)st["tutorial"], 0) } });
				if (st["cleared"] != null) {
					orders.Add(new JsonObject { ["index"] = 1, ["obj"] = new JsonArray { gimmick(7, 2, 0, 0) } });
					orders.Add(new JsonObject { ["index"] = 2, ["obj"] = Arr(st["cleared"].AsArray().Select(g => gimmick((int)g["type"], 0, (int?)g["lv1"] ?? 0, (int?)g["effect"] ?? 0))) });
				}
				stages.Add(new JsonObject { ["stage_id"] = n++, ["model"] = Clone(m["model"]), ["minimap"] = Clone(m["minimap"]), ["start"] = new JsonObject { ["x"] = 0.0, ["y"] = 0.0, ["z"] = 0.0 }, ["angle"] = 0, ["light_probes"] = Clone(m["light_probes"]), ["env_sound"] = Clone(m["env_sound"]), ["order"] = orders });
			}
			return stages;
		}
		JsonObject Event(int id) { JsonObject e = events["events"].AsArray().Select(x => x.AsObject()).FirstOrDefault(x => id == 0 || (int)x["event_id"] == id); if (e == null) throw new GameError(1401, "This event is over."); return e; }
		int Points(JsonObject e, Account u) { return Dungeons().Where(d => (int)d["area_id"] == (int)e["area_id"]).Sum(d => { int c; u.DungeonClears.TryGetValue((int)d["dungeon_id"], out c); return c; }) * (int)e["clear_point"]; }
		List<Tuple<int, Account, int>> Ranking(JsonObject e)
		{
			return accounts.Values.Select(u => Tuple.Create(u, Points(e, u))).Where(t => t.Item2 > 0).OrderByDescending(t => t.Item2).ThenBy(t => t.Item1.UserId).Select((t, i) => Tuple.Create(i + 1, t.Item1, t.Item2)).ToList();
		}
		// the event's reward rows with their item names (items.json)
		IEnumerable<JsonNode> Rewards(JsonObject e) { return e["rewards"].AsArray().Select(r => { JsonObject o = (JsonObject)Clone(r); o["event_id"] = (int)e["event_id"]; JsonObject m = ItemMaster((int)r["reward_id"]); o["reward_name"] = m == null ? "" : (string)m["name"]; return (JsonNode)o; }); }
		IEnumerable<JsonObject> Dungeons() { return quest["dungeons"].AsArray().Select(d => d.AsObject()); }
		JsonObject Dungeon(int id) { JsonObject d = Dungeons().FirstOrDefault(x => (int)x["dungeon_id"] == id); if (d == null) throw new GameError(1102, "This dungeon is closed."); return d; }
		JsonNode DungeonView(Account a, JsonObject d)
		{
			JsonObject o = (JsonObject)Clone(d); o.Remove("clear_money"); o.Remove("clear_exp"); o.Remove("drop"); o.Remove("stages");
			int c; a.DungeonClears.TryGetValue((int)d["dungeon_id"], out c); o["nb_clear"] = c;
			a.DungeonPoints.TryGetValue((int)d["dungeon_id"], out c); o["comp_num"] = c;   // the completion points so far
			o["nb_try"] = a.DungeonTries.GetValueOrDefault((int)d["dungeon_id"]);   // the runs started (QuestStart)
			o["view_stage"] = d["stages"].AsArray().Count.ToString(); // the stage count shown (the detail, the battle's "stage/count")
			return o;
		}
		void ClearMissions(Account a)
		{
			// the key mission (finish the tutorial) is cleared by the tutorial's last battle, which writes step 14
			if (a.TutorialStep >= 14) a.ClearedMissions.Add(1);
			if (a.Cards.Count >= 5) a.ClearedMissions.Add(3);
		}
		// The missions on offer: not yet received, and before the tutorial's end (step 15) only the key missions (the client moves the tutorial
		// on to step 13 when any mission is taken and to 16 when any reward is collected).
		IEnumerable<JsonNode> Offered(Account a) { return missions.Where(m => !a.ReceivedMissions.Contains((int)m["id"]) && (a.TutorialStep >= 15 || (int)(m["key_mission_step"] ?? 0) > 0)); }
		JsonNode MissionView(Account a, JsonNode m)
		{
			JsonObject o = (JsonObject)Clone(m);
			o["uniq"] = (int)m["id"]; // the account's instance of the mission (one per mission): MissionComplete's "mid"
			if ((int)m["is_daily"] != 0) o["time"] = new DateTimeOffset(DateTime.UtcNow.Date.AddDays(1)).ToUnixTimeMilliseconds();   // a daily mission ends at the next day (UTC, as the login bonus's), in ms
			o["is_clear"] = a.ClearedMissions.Contains((int)m["id"]) ? 1 : 0; o["achieve_num"] = a.ClearedMissions.Contains((int)m["id"]) ? (int)m["achieve_max"] : (int)m["id"] == 3 ? a.Cards.Count : 0;   // the collector counts the cards owned
			return o;
		}
	}
}
