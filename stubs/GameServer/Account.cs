// Part of the game server's plain stand-in: the in-memory state of one account.
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;

namespace GameServer
{
	public class Account
	{
		public string Id, Uuid, SecureId, GalletecId, TransferId, TransferPassword;
		public int UserId;
		public string Name = "", Comment = "";
		public int Level = 1, Exp, Money, Cp, GachaPoint, Stp, WareHouseSize, EquipMax, FriendMax;
		public int TutorialStep, KeyMissionStep;
		public long CurrentActor;
		public long TransferLimit;
		public long StpTime; // when the next stamina point started coming back (s)
		public List<string> LineInvited = new List<string>(); // the LINE users this player invited
		public List<JsonObject> Actors = new List<JsonObject>();
		public SortedDictionary<long, JsonObject> Cards = new SortedDictionary<long, JsonObject>();
		public SortedDictionary<int, int> Items = new SortedDictionary<int, int>();
		public JsonArray EquipSets = new JsonArray();
		public List<JsonObject> Presents = new List<JsonObject>();
		public HashSet<int> ClearedMissions = new HashSet<int>();
		public HashSet<int> ReceivedMissions = new HashSet<int>();
		public int LoginDays;
		public DateTime LastBonusDay = DateTime.MinValue;
		public HashSet<int> Friends = new HashSet<int>(), OffersSent = new HashSet<int>();
		// the tutorial flags the client posts (TutorialSave): each (tag, value) pair, several values to a tag
		public SortedSet<(int, int)> TutorialFlags = new SortedSet<(int, int)>();
		public Dictionary<int, JsonObject> Craft = new Dictionary<int, JsonObject>();
		public Dictionary<int, int> DungeonClears = new Dictionary<int, int>();
		public Dictionary<int, int> DungeonPoints = new Dictionary<int, int>();   // each dungeon's completion points
		public Dictionary<int, int> DungeonTries = new Dictionary<int, int>();   // each dungeon's runs started
		public int CurrentDungeon;
		public long MatchingRoom;
		public Dictionary<int, int> Options = new Dictionary<int, int>();
		public string[] Presets = new string[0];
		public string[] AutoWords = new string[11];   // the auto-words' messages by ActionMain.AutoWord.ID
		public HashSet<int> AutoWordsOn = new HashSet<int>();
	}
}
