/*
 * Keeps battle settings and results as static state that lasts across scene changes. The state
 * covers the chosen dungeon with its world id and background, the party, invite and CPU lists,
 * matching details, the input mode and a result record. setDungeon must run before getWorldID or
 * getAreaBG return anything useful. End loads whichever scene setNextScene last chose, or "Boot"
 * if none was set.
 */
using System.Collections.Generic;

using ARPG;
public class ActionSettings
{
	static string next_scene = "Boot";
	static Quest.Dungeon dungeon;
	static List<int> userList;
	static int wrold_id;
	static bool no_network = false;
	static List<PlayerData.Friend> invite_datas = new List<PlayerData.Friend>();
	static List<PlayerData.Friend> cpu_datas = new List<PlayerData.Friend>();
	static int weapon_type = 0;
	static Matching.ConnectType m_matchingType;
	static string area_bg;
	static long m_ticket_id;
	static Matching matching;
	/// <summary>
	/// Starts as VirtualKeyAuto until InputMode is assigned.
	/// </summary>
	static Input input = Input.VirtualKeyAuto;
	/// <summary>
	/// Created when the class loads; the Result constructor itself also assigns this field.
	/// </summary>
	static Result result = new Result();//結果
	static string stage_model;

	public static Matching Matching{
		get { return matching; }
		set { matching = value; }
	}

	public static void setDungeon(Quest.Dungeon d)
	{
		// The world id and background are copied out of d when it is set.
		dungeon = d;
		wrold_id = d.worldId;
		//fileを使用する
		area_bg = d.fileAreaBg;
	}

	public static Quest.Dungeon getDungeon()
	{
		return dungeon;
	}

	/// <summary>
	/// 仲間ユーザーリスト.
	/// </summary>
	public static void setUserList (List<int> _ul) {
		userList = _ul;
	}

	public static List<int> getUserList () {
		return userList;
	}

	/// <summary>
	/// バトル中のワールドID.
	/// </summary>
	public static int getWorldID () {
		return wrold_id;
	}

	public static Matching.ConnectType matchingType{
		get{ return m_matchingType; }
		set{ m_matchingType = value; }
	}

	public static long ticketId
	{
		get { return m_ticket_id; }
		set { m_ticket_id = value; }
	}

	public static string getAreaBG()
	{
		return area_bg;
	}

	public static void setNextScene(string scene)
	{
		next_scene = scene;
	}

	public static void End()
	{
		Dorbetor.Scene.LoadLevel (next_scene, false);
	}
	
	/// <summary>
	/// ネットワーク接続なしで遊ぶ
	/// </summary>
	public static bool NoNetwork
	{
		get{ return no_network; }
		set{ no_network = value; }
	}

	//遊びに誘うフレンドデータ
	public static void setInviteDatas(List<PlayerData.Friend> datas){
		invite_datas = datas;
	}

	public static List<PlayerData.Friend> getInviteDatas(){
		return invite_datas;
	}

	public static void clearInviteDatas(){
		// Clear empties the very list passed to setInviteDatas, so the caller's list is emptied
		// too.
		invite_datas.Clear();
	}

	//CPUデータ
	public static void setCpuDatas(List<PlayerData.Friend> datas){
		cpu_datas = datas;
	}
	public static void clearCpuDatas(){
		cpu_datas.Clear();
	}
	
	public static List<PlayerData.Friend> getCpuDatas(){
		return cpu_datas;
	}

	//開発中効果確認用
	public static int DevWeaponType{
		get{ return weapon_type; }
		set{ weapon_type = value; }
	}

	public static Input InputMode
	{
		get{ return input; }
		set{ input = value; }
	}

	public static string StageModel
	{
		get { return stage_model; }
		set { stage_model = value; }
	}
	/// <summary>
	/// 直前のリザルト
	/// </summary>
	public static Result LastResult
	{
		get { return result; }
	}

	/// <summary>
	/// リザルトデータ
	/// </summary>
	public class Result
	{
		public Result () {
			// Each new Result becomes LastResult, so creating one starts a fresh record that
			// replaces the previous one.
			result = this;
		}

		public long ticket {
			get { return dungeon_ticket; }
			set { dungeon_ticket = value; }
		}

		long dungeon_ticket;

		Dictionary<int,PlayerInfo> player_info = new Dictionary<int,PlayerInfo>();

		float cont;
		int my_kill;
		int my_damage;
		int total_damage;
		int total_enemy;
		int total_time;
		int clear_time;
		int remain_time;
		ResultType result_type;
		List<int> items = new List<int>();
		List<long> gacha = new List<long>();
		List<int> cross = new List<int>();

		public PlayerInfo getPlayerInfo (int id) {
			// Creates and stores an empty record the first time an id is requested, so callers can
			// add to it without checking.
			if (!player_info.ContainsKey(id)) {
				PlayerInfo info = new PlayerInfo();
				player_info.Add(id, info);
				return info;
			} else {
				return player_info[id];
			}
		}

		public void addDamage(bool mine,int damage, bool kill)
		{
			total_damage += damage;
			if(mine){
				my_damage += damage;
				if(kill){
					my_kill++;
				}
			}
			// Contribution is this player's share of all damage recorded so far; for example, 30
			// of 120 gives 0.25.
			cont = (float)my_damage/(float)total_damage;
		}

		public void useItem(int id)
		{
			items.Add(id);
		}

		public void addTreasure(long gacha_id)
		{
			// Treasures and crosses are recorded once each, while useItem keeps every use, repeats
			// included.
			if(gacha.Contains(gacha_id)){
				return;
			}
			gacha.Add(gacha_id);
		}

		public void addCross(int id)
		{
			if( cross.Contains(id) ){
				return;
			}
			cross.Add(id);
		}

		public List<int> usedItems
		{
			get{ return items; }
		}
		
		public List<long> GachaList{
			get{ return gacha; }
		}

		public List<int> CrossList{
			get{ return cross;}
		}
		
		public float Contribution
		{
			get{ return cont; }
		}

		public int KillCount
		{
			get{ return my_kill; }
		}

		public void setEnemyNum(int n)
		{
			total_enemy = n;
		}

		public int EnemyCount
		{
			get{ return total_enemy; }
		}

		public void setTime(int remain,int total)
		{
			total_time = total;
			remain_time = remain;
			// Example: total 300 and remain 120 give a clear time of 180.
			clear_time = total-remain;
		}

		public void setResultType(ResultType _type)
		{
			result_type = _type;
		}
		
		public int TotalTime{
			get{ return total_time; }
		}
		
		public int ClearTime{
			get{ return clear_time; }
		}
		
		public int RemainTime{
			get{ return remain_time; }
		}

		public ResultType resultType{
			get{ return result_type; }
		}

		public class PlayerInfo {
			public int damage;
			public int heal;
			public int support;
		}
	}

	//入力方式
	public enum Input{
		Swipe,
		VirtualKeyAuto,
		VirtualKeyManual,
		Num,
	}

	public enum ResultType{
		No,
		Success,
		Dead,
		Timeout,
		Retire,
		Num,
	}
}
