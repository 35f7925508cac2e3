/*
 * Runs one dungeon session of the action game as a scene-spanning singleton. It builds players and
 * stage data from the current matching room, tracks players and enemies per stage index, and moves
 * through the stages via warp until clear, time-up or retire. After that it hands off to the
 * result or meeting-room scene and can set up a rematch. The per-frame work goes through the
 * swappable update_func: update_wait until loading is done, update_game after start_action, then
 * update_meeting or update_nop. Shared state such as now_stage, the timers and the result object
 * is read by the network layer (ActionRPC) and the 2D HUD (Action2D) through the public methods.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;
using System.Collections.Generic;
using ARPG.Action;
using ARPG.Action.Enemy;
using EnemyParam = ARPG.Action.EnemyParam;
using ResourceManager = ARPG.Action.ResourceManager;

/// <summary>
/// Only one live instance is expected. Awake publishes it in the static instance field, and finish
/// or connectRematch clear it again.
/// </summary>
public class ActionMain : Photon.MonoBehaviour
{
	/// <summary>
	/// Immutable pair stored by addGenerator under a local id and an attack id, and read back by
	/// getEnemyGenerateData.
	/// </summary>
	public class EnemyGenerator
	{
		public readonly EnemyParam enemy;
		public readonly Matching.LvData level;
		public EnemyGenerator(EnemyParam e, Matching.LvData l)
		{
			enemy = e;
			level = l;
		}
	}

	/// <summary>
	/// Sends preset chat lines for game events. It is built by loadAutoWordList only in multiplay
	/// and reached through sendAutoWord.
	/// </summary>
	public class AutoWord
	{
		private ActionMain main;
		private Dictionary<int,string> words;
		private bool disabled;
		private float timer;

		public AutoWord(List<GameData.AutoWord> aw, ActionMain am)
		{
			// In single play the constructor returns early and leaves main and words unset. That
			// is harmless because Send checks disabled before touching them.
			disabled = ActionSettings.matchingType == Matching.ConnectType.SINGLE;
			if (disabled)
			{
				return;
			}

			main = am;
			words = new Dictionary<int,string>();
			int l = aw.Count;
			for(int k=0; k<l; k++)
			{
				GameData.AutoWord w = aw[k];
				// Only entries whose toggle is on become sendable. Two toggled entries with the
				// same id would make Dictionary.Add throw.
				if (w.toggle)
				{
					words.Add(w.id, w.msg);
				}
			}
			// Starting the cooldown at the current pause-aware time lets the first Send through at
			// once.
			timer = Time_realtimeSinceStartup;
		}

		/// <summary>
		/// The integer values are the dictionary keys that Send looks up after casting the ID.
		/// </summary>
		public enum ID
		{
			Start = 0,
			KillEnemy = 1,
			FindBoss = 2,
			Clear = 3,

			PlayerComes = 4,
			Dead = 5,
			HP50 = 6,
			HP20 = 7,

			HpRecovered = 8,
			Warp = 9,
			Fortis = 10,
		}

		public void Send(AutoWord.ID id)
		{
			if (disabled)
			{
				return;
			}
			// A message is dropped, not queued, while the cooldown is running.
			if (timer > Time_realtimeSinceStartup)
			{
				return;
			}

			int key = (int)id;
			if (words.ContainsKey(key))
			{
				main.sendChatMessage(words[key], true);
				// Only Start arms the cooldown. For example, sending Start at time 10 drops every
				// other auto word until time 11.
				if (id == AutoWord.ID.Start)
				{
					timer = Time_realtimeSinceStartup + 1f;
				}
			}
		}
	}

	/// <summary>
	/// Tuning values read from GameParam once, at construction. The instance lives in the static
	/// devparam field, so later ActionMain instances share it.
	/// </summary>
	public class DevParam
	{
		public float warp_time;
		public float new_user_time;

		public float gimmick_lightprobe;

		private int cnt;
		private bool cached;

		int num = 3;
		bool flg = true;

		public DevParam(LoadedCallback cb)
		{
			cached = true;
			warp_time = GameParam.getFloat(GameParam.ID.ActionWarpTime);
			
			AssetbundleLoader ldr = AssetbundleLoader.getInstance();

			// Side effect: this sets the global treasure box scale, not a field of this object.
			TreasureBox.setScale(GameParam.getFloat(GameParam.ID.ActionTreasureScale));

			new_user_time = GameParam.getFloat(GameParam.ID.NewUserSpawnTime);

			gimmick_lightprobe = GameParam.getFloat(GameParam.ID.ActionGimmickLightprobe);
		}

		public delegate void LoadedCallback();

		/// <summary>
		/// Reports GameParam readiness, not whether this object read its values. loadDevParam
		/// rebuilds the object whenever this is false.
		/// </summary>
		public bool isLoaded
		{
			get
			{
				return GameParam.isReady();
			}
		}
	}

	private const string EnemyBaseName = "Action/EnemyBase";
	private const string PlayerBaseNmae = "Action/Player";
	public const string SceneName = "ActionMain";
	private const int id_min = 1;
	private const int id_max = 17;
	/// <summary>
	/// Upper clamp for the per-frame delta in update_game. For example, a 2.5 s hitch counts as 1
	/// s.
	/// </summary>
	private const float max_delta = 1f;

	/// <summary>
	/// Nested map from local id to attack id to EnemyGenerator. addGenerator fills it, and
	/// generateEnemy only checks the outer key.
	/// </summary>
	private Dictionary<int,Dictionary<int,EnemyGenerator>> generator;

	/// <summary>
	/// Set in Awake and cleared by finish and connectRematch. Static accessors then see null, and
	/// Time_realtimeSinceStartup returns 0.
	/// </summary>
	private static ActionMain instance = null;
	public static ActionMain getInstance()
	{
		return instance;
	}

	public static bool hasStarted()
	{
		return instance != null && instance.started;
	}

	/// <summary>
	/// Marks obj to survive scene loads and parents it under root. Destroying root in
	/// connectRematch therefore removes every entered object together.
	/// </summary>
	public void Entry(GameObject obj)
	{
		Dorbetor.Scene.DontDestroyOnLoad(obj);
		obj.transform.parent = root;
	}

	private GameObject player_prefab;
	private GameObject player_obj;
	public GameObject getPlayer()
	{
		return player_obj;
	}

	public ActionPlayer getActionPlayer()
	{
		return player_scr;
	}

	public string getPlayerId()
	{
		return player_id;
	}

	/// <summary>
	/// Start pose of the stage last set up by initStage. Its height is forced to 0.
	/// </summary>
	private Vector3 p_pos;
	private float p_rot;

	private List<PlayerData.EquipItem> equipItem;

	private ActionSettings.Result result;

	/// <summary>
	/// Shows the treasure in the HUD for 3 seconds and reports the gacha id over the network.
	/// </summary>
	public void getTreasure(long gacha_id, Define.TreasureRank r, bool is_mine)
	{
		a2d.getTreasure(r, 3f, is_mine);
		rpc.getTreasure(gacha_id);
	}

	public void addTreasure(string gacha_id)
	{
		// long.Parse throws if the received id is not a plain integer string.
		long id = long.Parse(gacha_id);
		result.addTreasure(id);
	}

	public void useItem(int id)
	{
		Singleton<LocalSaveData>.GetInstance().SetActUseItem(id);
		result.useItem(id);
	}

	public ActionSettings.Result getResult()
	{
		return result;
	}

	/// <summary>
	/// Every damage event is recorded, but only a kill made by the local player triggers the
	/// KillEnemy auto word.
	/// </summary>
	public void addDamage(bool mine, int damage, bool kill)
	{
		result.addDamage(mine, damage, kill);
		if (mine && kill)
		{
			sendAutoWord(AutoWord.ID.KillEnemy);
		}
	}

	/// <summary>
	/// Unlike the other result helpers, this one tolerates a missing result object.
	/// </summary>
	public void setEnemyNum(int n)
	{
		if (result != null)
		{
			result.setEnemyNum(n);
		}
	}

	public void addCross(int id)
	{
		result.addCross(id);
	}

	public bool Meeting { get { return meeting; } }
	public bool Multiplay { get { return multiplay; } }
	public bool CpuPause { get { return cpu_pause; } }
	private bool meeting = false;
	private bool multiplay = false;
	private bool cpu_pause = false;

	private Transform root;
	private ActionRPC rpc;
	private Action2D a2d;
	private GameObject enemy_base;
	private GameObject enemy_gauge;

	private string player_id;
	private ActionPlayer player_scr;

	private Camera cam;

	/// <summary>
	/// game_timer holds the remaining seconds, with -1 meaning the run has no time limit.
	/// timeup_time is the matching deadline on the pause-aware clock.
	/// </summary>
	private float game_timer;
	private float timeup_time;

	private float delta_time;

	/// <summary>
	/// Stage id of the current or last stage. It is passed with every end-of-dungeon request.
	/// </summary>
	private int current_stage_id = 0;
	/// <summary>
	/// Offset that warp adds to now_stage. It starts at 0, so the first warp re-enters the stage
	/// start_action selected, and every later warp uses 1.
	/// </summary>
	private int stage_add;

	private Matching matching;

	private bool mem_warn;

	private long mRoomId;

	public long getRoomId()
	{
		return mRoomId;
	}

	private bool pause = false;
	public bool isPaused()
	{
		return pause;
	}

	/// <summary>
	/// Cleared only by the load callback of stage 0. update_wait cannot finish before that scene is
	/// loaded.
	/// </summary>
	private bool mStageLoading = true;
	public bool isLoading()
	{
		return mStageLoading;
	}

	private bool started = false;
	private bool ended = false;
	private bool cleared = false;
	private bool mAnyoneCleared = false;

	public bool AnyoneCleared
	{
		get { return mAnyoneCleared; }
		set { mAnyoneCleared = value; }
	}

	/// <summary>
	/// Set once by update_wait when players, the boss-appear effect and pending requests are all
	/// done.
	/// </summary>
	private bool ready = false;
	public bool isReady()
	{
		return ready;
	}

	private AutoWord auto_word;

	private bool tutorial = false;

	public bool isTutorial()
	{
		return tutorial;
	}

	private DataManager dtmg;
	private Quest.Dungeon dungeon_data;
	private List<Matching.Stage> stage_data;
	private Dictionary<int,Matching.Obj> enemy_data;

	private List<Matching.Order> edata;
	private List<ActionPlayer> players;
	/// <summary>
	/// Players grouped by stage index, maintained only through setPlayerStage.
	/// </summary>
	private Dictionary<int,List<ActionPlayer>> players_stage;
	/// <summary>
	/// Enemies grouped by stage index. Awake pre-creates key -1, and other keys are added on demand
	/// by initStage, warp, addEnemy and getEnemies.
	/// </summary>
	private Dictionary<int,List<ActionEnemy>> enemies;

	private List<ActionPlayer.EquipParameter> equip;

	private ActionGimmickManager gimmicks;

	private ActionSoundPlayer sound;

	private Transform meeting_trans;

	/// <summary>
	/// Per-frame state machine run first in Update. Assigning another method switches the phase
	/// without extra flags.
	/// </summary>
	private delegate void UpdateFunc();
	private UpdateFunc update_func;
		
	/// <summary>
	/// Progress code written by update_wait: 2 while players are missing or loading, 3 while the
	/// boss-appear effect loads, 4 while a request is pending, 5 once ready.
	/// </summary>
	private int status;
	public int getStage()
	{
		return now_stage;
	}
	public string getStageNum()
	{
		return dungeon_data.stageNum;
	}
	/// <summary>
	/// Clamps the index into range. With 5 stages, n = 7 returns stage 4 and n = -2 returns stage
	/// 0. An empty stage list still throws.
	/// </summary>
	public Matching.Stage getStageData(int n)
	{
		if (n < 0)
		{
			n = 0;
		}
		else if (n >= stage_data.Count)
		{
			n = stage_data.Count - 1;
		}
		return stage_data[n];
	}
	public int getDungeonId()
	{
		return dungeon_data.stdId;
	}

	/// <summary>
	/// Pushes a light-probe amount into every material whose shader uses light probes. It uses the
	/// gimmick value when gim is set, else the current stage's value.
	/// </summary>
	public void setLightProbesAmount(GameObject obj, bool gim = false)
	{
		int l = stage_data.Count - 1;
		// Same clamping as getStageData. For example, now_stage -1 uses stage 0, and now_stage 9
		// with 5 stages uses stage 4.
		int n = now_stage < 0 ? 0 : l < now_stage ? l : now_stage;
		bool active_state = obj.activeSelf;
		// GetComponentsInChildren without includeInactive skips inactive objects, so the object is
		// switched on briefly and restored at the end.
		if (!active_state)
		{
			obj.SetActive(true);
		}

		float f = gim ? devparam.gimmick_lightprobe :
			stage_data[n].light_probes;
		Renderer[] renderers = obj.GetComponentsInChildren<Renderer>();
		for(int j=0, jl=renderers.Length; j<jl; j++)
		{
			bool use = false;
			Renderer r = renderers[j];
			// Renderer.materials returns per-renderer material instances, so the amount set below
			// affects only this object.
			Material[] mats = r.materials;
			for(int k=0, kl=mats.Length; k<kl; k++)
			{
				Material m = mats[k];
				Shader shp = m.shader;
				// The name must contain the text after its first character, since IndexOf
				// returning 0 is not accepted.
				if (shp.name.IndexOf("Light Probes") > 0)
				{
					m.SetFloat("_Amount", f);
					use = true;
				}
			}
			// Light probes stay on only for renderers with at least one matching material.
			r.useLightProbes = use;
		}
		if (!active_state)
		{
			obj.SetActive(false);
		}
	}

	private static DevParam devparam;

	private int now_stage = -1;

	/// <summary>
	/// Starts an asynchronous asset-bundle load of a stage scene. Only a call with wait set clears
	/// mStageLoading when the load completes.
	/// </summary>
	private void loadStage(string scene, bool wait)
	{
		AssetbundleLoader2 la = AssetbundleLoader2.getInstance();
		la.Load("Stage/"+scene+".unity", delegate(UnityEngine.Object obj){
			if (wait)
			{
				mStageLoading = false;
			}
		});
	}

	/// <summary>
	/// Only moves forward. When n is not below now_stage and is in range, it adopts n and sets up
	/// the enemy list, start pose, orders, ambient sound, gimmicks and HUD for that stage. A lower
	/// n leaves the stage data alone.
	/// </summary>
	private void initStage(int n, bool force)
	{
		if (now_stage <= n)
		{
			now_stage = n;
			Dorbetor.Log.landatia(" ActionMain.initStage now_stage"+now_stage);

			if (n < stage_data.Count)
			{
				if(!enemies.ContainsKey(n))
				{
					enemies.Add(n, new List<ActionEnemy>());
				}
				Matching.Stage s = stage_data[n];
				p_pos = s.start;
				p_pos.y = 0f;
				p_rot = s.angle;
				edata = s.order;
				sound.PlayAmbient(s.env_sound);
				gimmicks.initStage(edata, now_stage);
				// The HUD label is one-based against the dungeon's stage count. For example, n = 0
				// with stageNum "3" shows "1/3".
				a2d.initStage(s.minimap, s.start.y, dungeon_data.title, string.Format("{0}/{1}", n + 1, dungeon_data.stageNum), 3f);
				if (started)
				{
					if (n <= 0)
					{
						warp_now(p_pos);
					}
				}
			}
		}
		else
		{
			if (started)
			{
				if (n == 0)
				{
					warp_now(p_pos);
				}
			}
		}

		// Runs on every call, including calls that did not change the stage.
		a2d.updateAreaNum();
	}

	void OnDisable()
	{
	}
	
	void warp_now(Vector3 p)
	{
	}

	/// <summary>
	/// Advances to the next stage, or finishes the dungeon when the next index runs past the last
	/// stage. Called from stage exits and at the end of startBossDead.
	/// </summary>
	public void warp()
	{
		a2d.closeWindows(true);
		if (timeover || retired)
		{
			return;
		}
		// The offset is consumed and then set to 1, so only the first call uses the initial 0.
		int ns = now_stage + stage_add;
		stage_add = 1;

		int tmp_stage_add = rpc.NextStage;
		// Never falls behind the shared network value. For example, now_stage 1 with stage_add 1
		// but NextStage 3 gives 3, which is then written back.
		if (ns < tmp_stage_add)
		{
			ns = tmp_stage_add;
		}
		rpc.NextStage = ns;

		// Past the last stage: clear and finish local players. now_stage points past the end, so
		// an empty enemy list is made for that index, and the last stage's model and id are kept
		// for reporting.
		if (ns >= stage_data.Count)
		{
			clear();
			now_stage = ns;
			foreach(ActionPlayer p in players)
			{
				if (p.isLocalPlayer())
				{
					p.clear();
				}
			}

			if(!enemies.ContainsKey(ns))
			{
				enemies.Add(ns, new List<ActionEnemy>());
			}
			Matching.Stage s = stage_data[stage_data.Count-1];
			ActionSettings.StageModel = s.model;
			current_stage_id = s.stage_id;
			return;
		}

		initStage(ns, false);

		// Stage 0 is the opening stage, so the Warp auto word is sent only for later stages.
		if (ns > 0)
		{
			sendAutoWord(AutoWord.ID.Warp);
		}

		Matching.Stage s2 = stage_data[now_stage];
		ActionSettings.StageModel = s2.model;
		Dorbetor.Scene.LoadLevel(s2.model, true);
		current_stage_id = s2.stage_id;

		Vector3 start = s2.start;
		start.y = 0;
		// Only the local players and players flagged by isRestoreInit are moved. An exception is
		// logged per player so the rest are still placed.
		foreach (ActionPlayer p in players)
		{
			if (p.isLocalPlayer() || p.isRestoreInit())
			{
				try
				{
					p.initPosition(start, s2.angle, now_stage);
					setLightProbesAmount(p.getModel());
				}
				catch (System.Exception e)
				{
					Dorbetor.Log.e(e.Message);
				}
			}
		}
		cpu_pause = false;
		// cpu_pause is reset on every stage change and set only for this one dungeon id and stage
		// pair.
		if (dungeon_data.stdId == 10103 && now_stage == 1)
		{
			cpu_pause = true;
		}
	}


	/// <summary>
	/// Pulls a local, non-own player left on another stage back to the current stage's start. It
	/// does nothing for players already on now_stage, for remote players and for the player's own
	/// character.
	/// </summary>
	public void resetGhostLostHost(ActionPlayer p)
	{
		if (p.getStage() == now_stage)
		{
			return;
		}
		else if (!p.isLocalPlayer())
		{
			return;
		}
		if (p.isMyPlayer())
		{
			return;
		}

		Dorbetor.Log.landatia("resetGhostLosthost "+p.PlayerName);
		Matching.Stage s2 = stage_data[now_stage];
		ActionSettings.StageModel = s2.model;

		Vector3 start = s2.start;
		start.y = 0;

		p.initPosition(start, s2.angle, now_stage);
		setLightProbesAmount(p.getModel());
	}

	/// <summary>
	/// Plays the warp sound and spawns the effect. Once the effect object exists it becomes a
	/// persistent WarpZone with the configured delay and target stage.
	/// </summary>
	public void setWarpZone(Vector3 pos, int effect, int stg, bool zero_enemy)
	{
		sound.Play(171, 0f, 1f);

		dtmg.PlayEffect(effect, pos, Quaternion.identity, delegate(GameObject go, GameObject pre){
			float t = devparam.warp_time;
			WarpZone wz = go.AddComponent<WarpZone>();
			wz.setTimer(t, stg);
			wz.setZeroEnemy(zero_enemy);
			Dorbetor.Scene.DontDestroyOnLoad(go);
			// Warp zones leading to the last two stages stop new-user collection. For example,
			// with 5 stages, targets 3 and 4 qualify.
			int w = stage_data.Count - 2;
			if (stg >= w)
			{
				stopNewUser();
			}
		});
	}

	/// <summary>
	/// Turns off new-user collection on the matching object. It is called from warp zones near the
	/// end and from update_game when the timer passes new_user_time.
	/// </summary>
	public void stopNewUser()
	{
		if (matching.isCollectNewUser)
		{
			matching.isCollectNewUser = false;
		}
	}

	private bool boss_dead;
	public bool BossDead { get{ return boss_dead; } }

	/// <summary>
	/// Boss death sequence, run as a coroutine. It first dismisses any pending continue prompt and
	/// unpauses, so a dead player is not left paused.
	/// </summary>
	public System.Collections.IEnumerator startBossDead(Matching.Obj d, ActionGimmickManager g)
	{
		if (wait_continue)
		{
			MonoSingleton<CommonWindow>.GetInstance().Close();
			a2d.cancelCountinue();
			wait_continue = false;
			setPause(false);
		}

		player_scr.clearRPC();

		// Without an effect the coroutine ends before marking the boss dead or the stage cleared.
		if (d.effect == null)
		{
			yield break;
		}

		boss_dead = true;
		// cleared is set before the effect plays so that update_game, retire and the boss-appear
		// code stop reacting.
		cleared = true;

		a2d.hide(true);


		a2d.setBossHP(0, 0, 1, true);
		a2d.setBossHP(1, 0, 1, true);

		int effect = d.effect.id;
		while(!g.isLoaded(effect))
		{
			yield return 0;
		}

		EffectParam p = dtmg.Effect(effect);
		// WaitForSeconds runs on scaled time, so a pause stretches this wait.
		yield return new WaitForSeconds(p.time);

		a2d.enableBossHP(0,false);
		a2d.enableBossHP(1,false);

		a2d.hide(false);
		// On the last stage this warp goes past the end and calls clear.
		warp();
	}

	private System.Collections.IEnumerator openGate(Transform t)
	{
		Vector3 p = t.position;
		float d = 0.04f;
		while(true)
		{
			yield return new WaitForSeconds(0.03f);
			p.y += d;
			if (p.y > 4f)
			{
				yield break;
			}
			t.position = p;
		}
	}

	/// <summary>
	/// Player list admission. Existing entries are ignored, and a ghost is refused once 4 players
	/// are listed.
	/// </summary>
	public void addPlayer(ActionPlayer p)
	{
		if (players.Contains(p))
		{
			return;
		}
		int l = players.Count;
		if (p.isGhost() && l >= 4)
		{
			return;
		}
		// A real player replaces an entry with the same user id. If that entry is the player's own
		// character, the newcomer is deleted instead.
		if (!p.isGhost())
		{
			string id = p.getUserId();
			ActionPlayer delp = null;
			for(int j = 0; j < l; j++)
			{
				ActionPlayer o = players[j];
				if ( o.getUserId() == id )
				{
					if (o.isMyPlayer())
					{
						p.delPlayer();
						return;
					}
					delp = o;
					break;
				}
			}
			// When no entry matched and the list is full, the first ghost found is evicted to make
			// room.
			if (delp == null && l >= 4)
			{
				for(int j = 0; j < l; j++)
				{
					ActionPlayer o = players[j];
					if (o.isGhost())
					{
						delp = o;
						break;
					}
				}
			}
			if (delp != null)
			{
				removePlayer(delp);
			}
		}
		players.Add(p);
		// Players joining mid-run are placed and started once their loading ends.
		if (started)
		{
			StartCoroutine(startPlayer(p));
		}
	}

	/// <summary>
	/// Polls once a second until the player stops loading. It then places the player at the current
	/// stage start and starts it.
	/// </summary>
	private IEnumerator startPlayer(ActionPlayer p)
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			if (!p.isLoading())
			{
				Matching.Stage s = stage_data[now_stage];
				Vector3 start = s.start;
				start.y = 0;
				p.initPosition(start, s.angle, now_stage);
				p.start_game(true);
				yield break;
			}
		}
	}

	public void removePlayer(ActionPlayer p)
	{
		if (players.Contains(p))
		{
			players.Remove(p);
			if (a2d != null)
			{
				a2d.removePlayer(p.getUserId());
			}

			// Only the host deletes the removed player's networked object. Everyone removes it
			// from the list and the HUD.
			if (isHost())
			{
				p.delPlayer();
			}
		}
	}

	/// <summary>
	/// Moves a player between per-stage lists. A negative from or to skips that side, so from -1 to
	/// 0 only adds the player to stage 0.
	/// </summary>
	public void setPlayerStage(ActionPlayer p, int from, int to)
	{
		if (from >= 0 && players_stage.ContainsKey(from))
		{
			List<ActionPlayer> fp = players_stage[from];
			if (fp.Contains(p))
			{
				fp.Remove(p);
			}
		}
		if (to >= 0)
		{
			if (!players_stage.ContainsKey(to))
			{
				players_stage.Add(to, new List<ActionPlayer>());
			}
			players_stage[to].Add(p);
		}
	}

	/// <summary>
	/// One shared list returned for unknown stages. Callers must not add to it.
	/// </summary>
	private List<ActionPlayer> empty = new List<ActionPlayer>();

	public List<ActionPlayer> getPlayers()
	{
		return players;
	}
	public List<ActionPlayer> getPlayers(int stage)
	{
		return players_stage.ContainsKey(stage) ? players_stage[stage] : empty;
	}
	
	public ActionPlayer getPlayer(string id)
	{
		foreach(ActionPlayer p in players)
		{
			if (p == null)
			{
				continue;
			}
			else if (p.getUserId() == id)
			{
				return p;
			}
		}
		return null;
	}

	/// <summary>
	/// Registers an enemy object. It returns true only when the network layer already knew the id.
	/// In that case the stage list must already exist and the object is added without a duplicate
	/// check.
	/// </summary>
	public bool addEnemy(int id, ActionEnemy p, int stage)
	{
		if (rpc.containsEnemy(id) && id >= 0)
		{
			Dorbetor.Log.landatia(" ActionMain.addEnemy rpc.contains id"+id+" stage"+stage);
			List<ActionEnemy> oe = enemies[stage];
			oe.Add(p);
			return true;
		}
		// A negative id is never registered with the network layer, but the enemy is still listed
		// locally.
		if (id >= 0)
		{
			Dorbetor.Log.landatia(" ActionMain.addEnemy rpc.addEnemy id"+id+" stage"+stage);
			rpc.addEnemy(id);
		}
		if(!enemies.ContainsKey(stage))
		{
			enemies.Add(stage, new List<ActionEnemy>());
		}
		List<ActionEnemy> e = enemies[stage];
		if (e.Contains(p))
		{
			Dorbetor.Log.landatia(" ActionMain.addEnemy enemies.contains id"+id+" x"+e.Count+ " stage"+stage);
			// Both remaining paths return false, whether or not the object was newly added.
			return false;
		}
		e.Add(p);
		Dorbetor.Log.landatia(" ActionMain.addEnemy Add id"+id+" x"+e.Count+ " stage"+stage);
		return false;
	}

	public void removeEnemy(ActionEnemy p, int stage)
	{
		if(!enemies.ContainsKey(stage))
		{
			Dorbetor.Log.landatia(" ActionMain.removeEnemy !enemies.ContainsKey(stage) id"+p.localId+" stage"+stage);
			return;
		}
		List<ActionEnemy> e = enemies[stage];
		if (!e.Contains(p))
		{
			Dorbetor.Log.landatia(" ActionMain.removeEnemy !enemies.Contains id"+p.localId+" x"+e.Count+ " stage"+stage);
			return;
		}
		e.Remove(p);
		Dorbetor.Log.landatia(" ActionMain.removeEnemy Remove id"+p.localId+" x"+e.Count+ " stage"+stage);
	}

	/// <summary>
	/// Returns the live list for a stage, defaulting to now_stage. Entries that compare equal to
	/// null, such as destroyed Unity objects, are pruned first.
	/// </summary>
	public List<ActionEnemy> getEnemies(int st=-1)
	{
		if (st<0)
		{
			st = now_stage;
		}
		if(!enemies.ContainsKey(st))
		{
			enemies.Add(st, new List<ActionEnemy>());
		}
		List<ActionEnemy> del = new List<ActionEnemy>();
		for(int i=0;i<enemies[st].Count;i++)
		{
			ActionEnemy e = enemies[st][i];
			if (e == null)
			{
				del.Add(enemies[st][i]);
			}
		}
		foreach(ActionEnemy e in del)
		{
			enemies[st].Remove(e);
		}
		return enemies[st];
	}

	/// <summary>
	/// Searches all stages and returns the first non-null match, or null when none is found.
	/// </summary>
	public ActionEnemy getEnemy(int local_id)
	{
		foreach(KeyValuePair<int,List<ActionEnemy>> kv in enemies)
		{
			foreach(ActionEnemy e in kv.Value)
			{
				if (e != null && e.localId == local_id)
				{
					return e;
				}
			}
		}
		return null;
	}

	/// <summary>
	/// The first registration for a local id and attack id pair wins. Later calls with the same
	/// pair are ignored.
	/// </summary>
	public void addGenerator(int local_id, int attack_id, EnemyParam e, Matching.LvData l)
	{
		if (!generator.ContainsKey(local_id))
		{
			generator.Add(local_id, new Dictionary<int, EnemyGenerator>());
		}
		Dictionary<int, EnemyGenerator> g_id = generator[local_id];
		if(!g_id.ContainsKey(attack_id))
		{
			g_id.Add(attack_id, new EnemyGenerator(e, l));
		}
	}

	public EnemyGenerator getEnemyGenerateData(int local_id, int attack_id)
	{
		if (!generator.ContainsKey(local_id))
		{
			return null;
		}
		Dictionary<int, EnemyGenerator> g_id = generator[local_id];
		if(!g_id.ContainsKey(attack_id))
		{
			return null;
		}
		return g_id[attack_id];
	}

	public bool isEquipParameterLoaded()
	{
		return equip != null;
	}

	/// <summary>
	/// Linear search on user id and NPC flag. It returns null when nothing matches and must only be
	/// called once isEquipParameterLoaded is true.
	/// </summary>
	public ActionPlayer.EquipParameter getEquipParameter(int _user_id, bool is_npc)
	{
		ActionPlayer.EquipParameter p = null;
		foreach(ActionPlayer.EquipParameter e in equip)
		{
			if (e.user_id == _user_id && e.is_npc == is_npc)
			{
				p = e;
				break;
			}
		}
		return p;
	}

	void MemoryWarning()
	{
		mem_warn = true;
	}
	
	/// <summary>
	/// Keeps the shared static parameters while GameParam is ready, and otherwise builds them
	/// again.
	/// </summary>
	public void loadDevParam()
	{
		if (devparam != null && devparam.isLoaded)
		{
			return;
		}

		devparam = new DevParam(this.loadDevParam);
	}

	public Matching.Obj getEnemyData(int id)
	{
		return enemy_data.ContainsKey(id) ? enemy_data[id] : null;
	}

	private bool loading_stage_data = true;

	public bool loadingStageData()
	{
		return loading_stage_data;
	}

	private void boss_appear_loaded(GameObject obj, GameObject pre)
	{
		loading_boss_appear = false;
	}

	/// <summary>
	/// Called once from Start. It launches player creation, records the room's stages and enemy
	/// entries, starts loading every stage scene and sets the session timer.
	/// </summary>
	public void setStageData(Matching m)
	{
		Matching.Room room = m.dungeon();
		CreatePlayer();
		stage_data = room.stage;
		bool loading = gimmicks.initialize(stage_data, boss_appear_loaded);
		// If the gimmick initializer returns false, nothing is pending and the flag drops at once.
		// Otherwise it stays until boss_appear_loaded runs.
		loading_boss_appear &= loading;
		enemy_data = new Dictionary<int,Matching.Obj>();
		mRoomId = room.room_id;
		result.ticket = room.room_id;
		tutorial = gimmicks.TutorialStage >= 0 && dungeon_data.nbClear == 0;
		for(int j=0, jl=stage_data.Count; j<jl; j++)
		{
			Dorbetor.Log.d(string.Format("Stage {0}", j));
			Matching.Stage s = stage_data[j];
			// Every stage scene is requested, but only the first one gates mStageLoading.
			loadStage(s.model, j == 0);
			List<Matching.Order> orders = s.order;
			for(int k=0; k<orders.Count; k++)
			{
				Dorbetor.Log.d(string.Format("Order {0}", orders[k].index));
				List<Matching.Obj> objs = orders[k].obj;
				for(int i=0; i<objs.Count; i++)
				{
					Matching.Obj o = objs[i];
					// Objects of type 0 are indexed by local id for setEnemy and getEnemyData. A
					// repeated local id would make Add throw.
					if (o.type == 0)
					{
						enemy_data.Add(o.local_id, o);
					}
				}
			}
		}
		game_timer = room.time;
		timeup_time = Time_realtimeSinceStartup + game_timer;
		// A zero or negative room time marks the run untimed, which update_game skips through its
		// game_timer >= 0 check.
		if (game_timer <= 0f)
		{
			game_timer = -1f;
		}
		loading_stage_data = false;
	}

	private void CreatePlayer()
	{
		StartCoroutine(createPlayer());
	}

	/// <summary>
	/// Builds the local player and, on the host, one entry per CPU companion. It waits for their
	/// equipment from the server and then network-instantiates one player object each.
	/// </summary>
	private System.Collections.IEnumerator createPlayer()
	{
		if (player_obj != null)
		{
			// A player object already exists, so a second call does nothing.
			yield break;
		}

		List<ActionPlayer.InitData> l = new List<ActionPlayer.InitData>();

		l.Add(new ActionPlayer.InitData(Singleton<UserStatus>.GetInstance()));

		if (isHost())
		{
			List<PlayerData.Friend> cpu = ActionSettings.getCpuDatas();
			int m = cpu.Count;
			for(int i=0; i<m; i++)
			{
				l.Add(new ActionPlayer.InitData(cpu[i], i));
			}
		}

		loadEquipParameter(l);
		while(!isEquipParameterLoaded())
		{
			yield return 0;
		}

		int n = l.Count;
		for(int i=0; i<n; i++)
		{
			GameObject obj = PhotonNetwork.Instantiate(PlayerBaseNmae, new Vector3(10f, 10f, 100f), Quaternion.identity, 0);
			ActionPlayer scr = obj.GetComponent<ActionPlayer>();
			scr.initPlayer(l[i]);
			// The first entry is always the local user, so its object becomes player_obj and
			// player_scr.
			if (i == 0)
			{
				player_obj = obj;
				player_scr = scr;
			}
		}
	}

	/// <summary>
	/// After host migration the enemies of the current stage are restarted. Only the first null
	/// entry of the player list is dropped.
	/// </summary>
	public void changeHost()
	{
		foreach(ActionPlayer a in players)
		{
			Dorbetor.Log.d(string.Format("{0}", a));
		}
		if (enemies.ContainsKey(now_stage))
		{
			List<ActionEnemy> em = getEnemies();
			foreach(ActionEnemy e in em)
			{
				e.restart();
			}
		}
		players.Remove(null);
	}

	public bool isHost()
	{
		return rpc.isHost();
	}

	private void startAllPlayer()
	{
		foreach(ActionPlayer p in players)
		{
			p.start_game(true);
		}
		List<ActionEnemy> le = getEnemies();
		foreach(ActionEnemy e in le)
		{
			e.start_game(1);
		}
	}

	/// <summary>
	/// Session setup before Start. instance is assigned only partway through, so
	/// Time_realtimeSinceStartup still returns 0 for code that runs earlier here.
	/// </summary>
	void Awake()
	{
		Dorbetor.Scene.DontDestroyOnLoad (gameObject);

		CommonActor common = MonoSingleton<CommonActor>.GetInstance();
		common.Create(Singleton<UserStatus>.GetInstance().userId, false, false);

		root = (new GameObject("root")).transform;
		root.parent = transform;

		rpc = ActionRPC.getInstance();

		gimmicks = rpc.getGimmick(this);

		meeting_trans = transform;

		// Seeds the pause-aware clock from real time. From then on Update advances it by scaled
		// frame time.
		mPauseTime = Time.realtimeSinceStartup;

		loadDevParam();

		BackgroundSystem bg = BackgroundSystem.instance();
		if (bg != null)
		{
			bg.addOnLowMemory(MemoryWarning);
		}

		instance = this;
		Dorbetor.Log.level(Dorbetor.Log.LEVEL.DEBUG);
		pause = false; 
		started = false;
		ended = false;
		mStageLoading = true;
		update_func = update_wait;
		
		dtmg = DataManager.@get();
		result = new ActionSettings.Result();
		result.setResultType(ActionSettings.ResultType.Dead);

		sound = ActionSoundPlayer.@get();

		dungeon_data = ActionSettings.getDungeon();
		players = new List<ActionPlayer>();
		players_stage = new Dictionary<int, List<ActionPlayer>>();
		enemies = new Dictionary<int, List<ActionEnemy>>();
		// Key -1 exists up front for lookups that use an unset stage.
		enemies.Add(-1, new List<ActionEnemy>());
		generator = new Dictionary<int, Dictionary<int, EnemyGenerator>>();

		player_prefab = (GameObject)Resources.Load(PlayerBaseNmae, typeof(GameObject));

		GameObject camera = (GameObject)Resources.Load("Action/Main Camera", typeof(GameObject));
		GameObject cam_obj = (GameObject)GameObject.Instantiate(camera);
		cam = cam_obj.GetComponent<Camera>();
		cam.enabled = false;
		Entry(cam_obj);

		enemy_base = (GameObject)Resources.Load("Action/EnemyBase", typeof(GameObject));
		enemy_gauge = (GameObject)Resources.Load("Action/EnemyGauge", typeof(GameObject));

		ActionPhotonHost.Create();

		UserStatus us = Singleton<UserStatus>.GetInstance();
		equipItem = us.equipItems;

		int ctype = Singleton<LocalSaveData>.GetInstance().m_controlType;
		// Saved control type 0 selects the auto virtual keys, and any other value selects swipe
		// input.
		ActionSettings.InputMode = ctype == 0 ? ActionSettings.Input.VirtualKeyAuto : ActionSettings.Input.Swipe;
	}

	/// <summary>
	/// Requests equipment for the players in list order using three parallel arrays. For the host
	/// with two CPUs the ids are me, c1, c2; the NPC flags are 0, 1, 1; and the last array marks
	/// the first entry 0 and the rest 1.
	/// </summary>
	private void loadEquipParameter(List<ActionPlayer.InitData> list)
	{
		List<int> l0 = new List<int>();
		List<int> l1 = new List<int>();
		List<int> l2 = new List<int>();
		for(int j=0; j<list.Count; j++)
		{
			l0.Add(list[j]._user_id);
			l1.Add(list[j].is_npc ? 1 : 0);
			l2.Add(j == 0 ? 0 : 1);
		}

		ServerComm.Request<UserEquipListResponse>(
			UserEquipListRequest.Create(l0.ToArray(), l1.ToArray(), l2.ToArray()),
			delegate(UserEquipListResponse data)
			{
				// Setting equip releases the wait loop in createPlayer.
				equip = ActionPlayer.EquipParameter.ssvActionEquipConv(data.equip_param);
			},
			delegate(ServerWebResponse res)
			{
				// On failure equip stays null, so createPlayer keeps waiting.
				Dorbetor.Log.e(">>> RequestOrderEquip Failure = " + res.exception.Message);
				return false;
			},
			null
		);
	}

	private System.Collections.IEnumerator delayReconnect(float sec, RequestManager.Reconnector recon)
	{
		yield return new WaitForSeconds(sec);
		recon();
	}

	/// <summary>
	/// Waits for both the HUD, which appears only in start_action, and the preset messages before
	/// filling the chat list.
	/// </summary>
	private System.Collections.IEnumerator loadPresetChatList()
	{
		UserStatus s = Singleton<UserStatus>.GetInstance();
		while(a2d == null || s.mPresetMsgs == null)
		{
			yield return 0;
		}
		a2d.initPresetList(s.mPresetMsgs);
	}

	private System.Collections.IEnumerator loadAutoWordList()
	{
		UserStatus s = Singleton<UserStatus>.GetInstance();
		while(s.mAutoWords == null)
		{
			yield return 0;
		}
		auto_word = new AutoWord(s.mAutoWords, this);
	}

	/// <summary>
	/// Auto words are skipped until loadAutoWordList has built the sender, and always in single
	/// play, where it is never started.
	/// </summary>
	public void sendAutoWord(AutoWord.ID id)
	{
		if (auto_word == null)
		{
			return;
		}
		auto_word.Send(id);
	}

	void Start()
	{
		// Read here rather than in Awake, after the matching settings are in place, since
		// setStageData depends on them.
		multiplay = ActionSettings.matchingType != Matching.ConnectType.SINGLE;
		matching = ActionSettings.Matching;

		setStageData(matching);

		FadeController.init();

		if (multiplay)
		{
			StartCoroutine(loadAutoWordList());
		}
		StartCoroutine(loadPresetChatList());
	}

	/// <summary>
	/// Switches from waiting to play. Called once the session is ready. It takes the start stage
	/// from the network, starts the clock, creates the HUD and starts all players and enemies.
	/// </summary>
	public void start_action()
	{
		Dorbetor.Log.d("ActionMain.start_action");

		Singleton<LocalSaveData>.GetInstance().SetActUseStamina(dungeon_data.stp);

		now_stage = rpc.NextStage;

		cam.enabled = true;

		ActionEnemy.Restart();
		update_func = update_game;
		started = true;

		// In multiplay the deadline is measured from this moment, so setup time does not eat into
		// the limit.
		if (multiplay && game_timer > 0f)
		{
			timeup_time = Time_realtimeSinceStartup + game_timer;
		}

		GameObject go = (GameObject)Instantiate(Resources.Load("Action/Action2D"));
		Entry(go);
		a2d = Action2D.@get();

		a2d.setTime((int)game_timer, true);
		a2d.setButtonDownEvent(Action2D.Button.Retire, retire, 0);
		a2d.setButtonDownEvent(Action2D.Button.ResetPos, resetPos, 0);

		startAllPlayer();
		initTutorial();

		// Initial warp of the local player, which is expected to lead into warp and so into the
		// first stage's setup.
		player_scr.warp(0, 0.1f);

		sound.StopBGM();

		rpc.sendLastMessage();

		sendAutoWord(AutoWord.ID.Start);
	}

	public float getDeltaTime()
	{
		return delta_time;
	}

	/// <summary>
	/// Order per frame: phase logic, then the boss-demo skip on any touch, sound, clear handling,
	/// and finally the pause-aware clock.
	/// </summary>
	void Update()
	{
		update_func();

		if (mIsBossAppearDemo && mCanSkipBossAppearDemo)
		{
			bool finger_touch = Input.touches.Length > 0;
			if (finger_touch)
			{
				endBossAppear();
			}
		}

		sound.update();
		WaitToClear();

		// Time.deltaTime is zero while timeScale is 0, so this clock stops during setPause pauses.
		mPauseTime += Time.deltaTime;
	}

	private bool loading_boss_appear = true;

	/// <summary>
	/// Runs until ready. Each check returns early with a status code, and the player id is
	/// published only once everything has passed.
	/// </summary>
	void update_wait()
	{
		if (!mStageLoading && player_scr != null && !ready)
		{
			if (players.Count == 0)
			{
				status = 2;
				return;
			}
			foreach(ActionPlayer p in players)
			{
				if (p.isLoading())
				{
					status = 2;
					return;
				}
			}
			if(loading_boss_appear)
			{
				status = 3;
				return;
			}

			if (MonoSingleton<RequestManager>.GetInstance().GetIsRequesting())
			{
				status = 4;
				return;
			}

			player_id = player_scr.getUserId();
			rpc.setPlayerId(player_id);

			ready = true;
			status = 5;
		}
	}

	private int last_sec = -1;
	private int num_meeting = -1;
	private List<long> friend_req = new List<long>();

	/// <summary>
	/// Every client clamps delta_time, but only the host runs the countdown, which it then
	/// broadcasts through rpc.setTime.
	/// </summary>
	private void update_game()
	{
		if (ended)
		{
			return;
		}

		delta_time = Time.deltaTime;
		if (delta_time > max_delta)
		{
			delta_time = max_delta;
		}

		bool host = isHost();
		if (!host)
		{
			return;
		}

		if (cleared)
		{
			return;
		}
		if (pause)
		{
			return;
		}

		// Untimed runs, where game_timer is -1, and runs someone has already cleared are not
		// counted down.
		if (game_timer >= 0f && !mAnyoneCleared)
		{
			if (multiplay)
			{
				// Multiplay derives the remaining time from the deadline so all clients stay in
				// step. Single play subtracts the clamped frame delta.
				game_timer = timeup_time - Time_realtimeSinceStartup;
			}
			else
			{
				game_timer -= delta_time;
			}

			if (game_timer < devparam.new_user_time)
			{
				stopNewUser();
				// Setting the threshold to -1 makes this trigger only once per run.
				devparam.new_user_time = -1;
			}
			if (game_timer < 0f)
			{
				// Players still in the tutorial, at step below 15, never receive a time-up.
				if (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep >= 15)
				{
					rpc.timeup();
				}
				return;
			}
			int sec = (int)game_timer;
			// Refreshes once per whole second by watching the second-of-minute. For example, 125 s
			// gives 5 and 124 s gives 4, so the change is caught.
			int s = sec % 60;
			if (s != last_sec)
			{
				last_sec = s;
				a2d.setTime(sec, false);
				rpc.setTime(sec);

				if (sec < 60)
				{
					SoundManager.GetInstance().PlayOneShot("Sound/SeSystem/sys_count01", 1f, 1f);
				}
			}
		}
	}

	/// <summary>
	/// Applies a time value from the network and rebuilds the local deadline from it. It is ignored
	/// before the HUD exists.
	/// </summary>
	public void setTime(int t)
	{
		if (a2d == null)
		{
			return;
		}
		game_timer = t;
		timeup_time = game_timer + Time_realtimeSinceStartup;
		a2d.setTime(t, false);
	}
	
	bool wait_continue = false;

	/// <summary>
	/// On death, tutorial players, at step below 15, revive automatically after a tutorial window.
	/// Others get the continue prompt. Nothing happens after retire or time-up.
	/// </summary>
	public void dead()
	{
		if (retired || timeover)
		{
			return;
		}
		wait_continue = true;

		sendAutoWord(AutoWord.ID.Dead);
		
		bool is_tutorial = Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep < 15;
		if (is_tutorial)
		{
			StartCoroutine(reborn());
		}
		else
		{
			a2d.countinue();
		}
	}

	/// <summary>
	/// Waits until the tutorial window closes and then continues without using an elixir.
	/// </summary>
	private System.Collections.IEnumerator reborn()
	{
		openTutorial(156, -1, 0, 0, true);
		do
		{
			yield return 0;
		}
		while (a2d.isTutorialOpen());
		Continue(false);
	}

	public void Continue(bool use_elixir)
	{
		wait_continue = false;
		setPause(false);
		if (use_elixir)
		{
			Singleton<LocalSaveData>.GetInstance().SetActContinue();
		}
		player_scr.Continue(use_elixir);
	}

	/// <summary>
	/// Retire button handler. The confirm callback checks cleared again because the stage may have
	/// been cleared while the window was open.
	/// </summary>
	private void retire(int id)
	{
		if (retired || cleared)
		{
			return;
		}
		SoundManager sm = SoundManager.GetInstance();
		sm.PlayOneShot("Sound/SeSystem/sys_touch01", 1f, 1f);
		MonoSingleton<CommonWindow>.GetInstance().Open("DungeonExit",
			delegate()
			{
				setPause(false);
				if (!cleared)
				{
					retired = true;
					result.setResultType(ActionSettings.ResultType.Retire);
					a2d.game_over();
				}
				sm.PlayOneShot("Sound/SeSystem/sys_touch01", 1f, 1f);
			},
			delegate()
			{
				sm.PlayOneShot("Sound/SeSystem/sys_touch_no01", 1f, 1f);
			}
		);
	}

	private void resetPos(int id)
	{
		getActionPlayer().resetPos();
		a2d.closeMenu();
	}

	public bool isRetired()
	{
		return retired;
	}

	public int MeetingPlayerNum
	{
		get{ return num_meeting; }
	}
	private List<ActionPlayer> meeting_players;
	private int restart_num;
	private bool restarted;
	public List<ActionPlayer> getMeetingPlayers()
	{
		return meeting_players;
	}

	/// <summary>
	/// Jumps to the final stage and loads its model, used as the backdrop for the meeting room.
	/// </summary>
	private void warpLastStage()
	{
		now_stage = stage_data.Count - 1;
		Matching.Stage s = stage_data[now_stage];
		gimmicks.setMeetingPos(s.order);
		ActionSettings.StageModel = s.model;
		Dorbetor.Scene.LoadLevel(s.model, true);
	}

	/// <summary>
	/// Creates a new meeting anchor. Models and the main camera already under it keep their local
	/// offsets, so they move along with the new anchor.
	/// </summary>
	public void setMeetingPos(Vector3 pos, float rot)
	{
		GameObject go = new GameObject("MeetingPos");
		go.transform.position = pos;
		go.transform.rotation = Quaternion.Euler(0f, rot, 0f);
		Entry(go);

		meeting_trans = go.transform;

		if (meeting_players != null)
		{
			foreach(ActionPlayer p in meeting_players)
			{
				Transform t = p.getModel().transform;
				Vector3 lp = t.localPosition;
				Quaternion lr = t.localRotation;
				t.parent = meeting_trans;
				t.localPosition = lp;
				t.localRotation = lr;
			}
			Transform tc = GameObject.Find("Main Camera").camera.transform;
			Vector3 clp = tc.localPosition;
			Quaternion clr = tc.localRotation;
			tc.parent = meeting_trans;
			tc.localPosition = clp;
			tc.localRotation = clr;
		}
	}

	private Vector3[] modelPoses;

	/// <summary>
	/// Ends the run. A plain failure reports code 2 for retire, 4 for time-over or 3 otherwise,
	/// then finishes and loads the menu. The res path gathers players for the meeting or result
	/// scene.
	/// </summary>
	public void endDungeon(bool res = false)
	{
		if (a2d != null)
		{
			a2d.endDungeon();
		}
		gimmicks.clear();
		ResourceManager.@get().Clear();

		SoundManager sndMgr = SoundManager.GetInstance();
		sndMgr.Stop(SoundManager.KEY_AMBIENT);
		sndMgr.Stop(SoundManager.KEY_SE_LOOP);
		sndMgr.Stop("ENV");


		ActionSoundPlayer.@get().StopLoop();
		
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (timeover)
		{
			Matching.ConnectType t = ActionSettings.matchingType;
			// A multiplayer time-over still goes to the meeting room, after reporting code 4.
			if (t != Matching.ConnectType.SINGLE)
			{
				int ct = Singleton<LocalSaveData>.GetInstance().action.contCt;
				MonoSingleton<RequestManager>.GetInstance().RequestOrderEndDungeon(false, 0, 4, result.usedItems, new List<long>(), 0, 0, ct, current_stage_id);
				res = true;
			}
		}
		if (!res)
		{
			int ct = Singleton<LocalSaveData>.GetInstance().action.contCt;
			MonoSingleton<RequestManager>.GetInstance().RequestOrderEndDungeon(false, 0, retired ? 2 : timeover ? 4 : 3, result.usedItems, new List<long>(), 0, 0, ct, current_stage_id);
			finish();
			Dorbetor.Scene.LoadLevel("Menu", false);
		}
		else
		{
			if (tutorial)
			{
				int ts = us.playerBasic.tutorialStep;
				if (ts == 4)
				{
					MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 5, true);
				}
				else if (ts >= 3)
				{
					MonoSingleton<RequestManager>.GetInstance().RequestOrderWriteTutorialStep(null, 4, true);
				}
			}

			Destroy(ActionCamera.getInstance().gameObject);

			num_meeting = 0;
			meeting_players = new List<ActionPlayer>();
			float[] rots = {-62f, -45f, 14f, 32f};
			modelPoses = new Vector3[4];
			foreach(ActionPlayer p in players)
			{
				if (p == null)
				{
					continue;
				}
				try
				{
					p.endDungeon();
					if (p.isPlayer() && !p.isGhost())
					{
						GameObject model = p.getModel();
						if (model != null)
						{
							int id = a2d.get2dId(p.getUserId());
							// Models are lined up by HUD slot. For example, slot 2 sits at x = -2
							// + 1.34 × 2 = 0.68 and is turned 14 degrees.
							Vector3 pos = new Vector3(-2f, 0f, 0f);
							pos.x += 1.34f * id;
							Transform t = model.transform;
							t.parent = meeting_trans;
							t.localPosition = pos;
							// A slot outside 0 to 3 throws here, inside the try, and that player
							// is simply left out.
							t.localRotation = Quaternion.AngleAxis(rots[id], Vector3.up);
							model.SetActive(false);
							num_meeting++;
							modelPoses[id] = t.position;
							meeting_players.Add(p);
						}
					}
				}
				catch (System.Exception)
				{
				}
			}

			meeting = true;
			if (timeover)
			{
				foreach(ActionPlayer p in players)
				{
					if (p == null)
					{
						continue;
					}
					// Only the master client may clear buffered RPCs, so stale calls are not
					// replayed to others in the meeting room.
					if (PhotonNetwork.isMasterClient)
					{
						PhotonNetwork.RemoveRPCs(p.photonView);
					}
					if (p.isGhost())
					{
						p.gameObject.SetActive(false);
					}
				}
				foreach(ActionEnemy e in enemies[now_stage])
				{
					if (e == null)
					{
						continue;
					}
					PhotonNetwork.RemoveRPCs(e.photonView);
					e.gameObject.SetActive(false);
				}

				a2d.clean();

				if (MeetingPlayerNum >= 2)
				{
					SoundManager.GetInstance().PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "bgm_stage_result01", true, SoundManager.PlayMode.Normal);
				}

				if (Singleton<UserStatus>.GetInstance().AutoPlay)
				{
					StartCoroutine(setAutoPlay());
				}

				Dorbetor.Scene.LoadLevel("MeetingRoom", true);
			}
			else
			{
				foreach(ActionPlayer p in meeting_players)
				{
					p.startResult();
				}

				if (Singleton<UserStatus>.GetInstance().AutoPlay)
				{
					StartCoroutine(setAutoPlay());
				}

				Dorbetor.Scene.LoadLevel("Result", true);
			}

			// The player list is emptied. From here on only meeting_players holds the gathered
			// players.
			players.Clear();
		}
	}

	/// <summary>
	/// Sets up the meeting room around the saved anchor. It finds the highest damage, support and
	/// heal among the meeting players so each can be compared with those maxima.
	/// </summary>
	public void startMeetingRoom(Transform meetingRoomTran)
	{
		if (meeting_players == null)
		{
			return;
		}
		restart_num = 0;
		meetingRoomTran.position = meeting_trans.position;
		meetingRoomTran.rotation = meeting_trans.rotation;
		warpLastStage();

		Transform standTran = null;
		a2d.startMeetingRoom(meetingRoomTran, out standTran, meeting_players, modelPoses);

		ActionSettings.Result r = getInstance().getResult();
		ActionSettings.Result.PlayerInfo max = new ActionSettings.Result.PlayerInfo();
		foreach(ActionPlayer p in meeting_players)
		{
			ActionSettings.Result.PlayerInfo r1 = r.getPlayerInfo(p.ViewID);
			if (max.damage < r1.damage)
			{
				max.damage = r1.damage;
			}
			if (max.support < r1.support)
			{
				max.support = r1.support;
			}
			if (max.heal < r1.heal)
			{
				max.heal = r1.heal;
			}
		}
		foreach(ActionPlayer p in meeting_players)
		{
			ActionSettings.Result.PlayerInfo r1 = r.getPlayerInfo(p.ViewID);
			p.startMeeting(meetingRoomTran, standTran, max, r1);
		}
		// Only the host watches for everyone to finish, and the others idle.
		if (isHost())
		{
			update_func = update_meeting;
		}
		else
		{
			update_func = this.update_nop;
		}

		sendAutoWord(AutoWord.ID.Clear);

		// チュートリアル
		if (!Singleton<LocalSaveData>.GetInstance().GetIsSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_TUTORIAL_MEETING))
		{
			openTutorial(123, -1, 0, 0, true);
			Singleton<LocalSaveData>.GetInstance().SetSeqTutFlag(GameData.SEQ_TUTORIAL_FLAG.SHOW_TUTORIAL_MEETING);
		}
	}

	/// <summary>
	/// Returns until every meeting player has exited or reached the meeting state. It then enables
	/// restart once and goes idle.
	/// </summary>
	void update_meeting()
	{
		foreach(ActionPlayer p in meeting_players)
		{
			if (!p.isExited() && !p.isMeeting())
			{
				return;
			}
		}
		a2d.enableRestart();
		update_func = update_nop;
	}

	public void changeMeetingHost()
	{
		update_func = update_meeting;
	}

	private void update_nop()
	{
	}

	/// <summary>
	/// A non-empty name tells receivers that the host started the restart, and clients send an
	/// empty string.
	/// </summary>
	private void restart(bool host)
	{
		restarted = true;
		matching.prepareRematch();

		string name = host ? player_scr.PlayerName : string.Empty;
		rpc.restart(player_id, name);
	}

	/// <summary>
	/// Marks the restart in the HUD. Only a non-host receiving the host's signal gets the restart
	/// prompt, with the host's name put in front of the body text.
	/// </summary>
	public void restartRPC(string id, string name)
	{
		bool host = name != string.Empty;
		a2d.restart(id, host);

		if (host)
		{
			if (!isHost())
			{
				restartClient(name);
			}
		}
	}

	private void restartClient(string name = null)
	{
		CommonWindow common_window = MonoSingleton<CommonWindow>.GetInstance();
		common_window.Open("DungeonRestart",
			delegate()
			{
				SetStpWindow(false);
			},
			delegate()
			{
				MeetingRoom.Finish();
			});
		if (name != null)
		{
			string tmp_str = name + common_window.GetBodyStr();
			common_window.SetBodyStr(tmp_str);
		}
	}

	/// <summary>
	/// Without an agreed restart the meeting room just closes. Otherwise this session is torn down
	/// and a new match is awaited.
	/// </summary>
	public void connectRematch()
	{
		if (!restarted)
		{
			MeetingRoom.Finish();
			return;
		}
		instance = null;
		rpc.finish();
		Destroy(root.gameObject);
		StartCoroutine(waitMatching(matching));
	}

	/// <summary>
	/// Waits a frame before reconnecting, then polls the connection state. It reloads the action
	/// scene on success or the menu on error.
	/// </summary>
	private System.Collections.IEnumerator waitMatching(Matching m)
	{
		yield return 0;
		matching.connectRematch();
		while(true)
		{
			Matching.CONNECTION_STATE s = m.getConnectionState();
			if (s == Matching.CONNECTION_STATE.HAS_CONNECTION)
			{
				break;
			}
			else if (s == Matching.CONNECTION_STATE.ERROR)
			{
				AssetbundleLoader.getInstance().Debug("Matching Error!");
				Dorbetor.Scene.LoadLevel("Menu", false);
				Destroy(gameObject);
				yield break;
			}
			yield return 0;
		}
		Dorbetor.Scene.LoadLevel(SceneName, false);
		Destroy(gameObject);
	}

	/// <summary>
	/// Restart stamina check. With enough stamina it restarts at once. Otherwise it offers, in
	/// order, a medicine item, then CP, or shows an error. A maximum below the cost gives the
	/// short-stamina notice.
	/// </summary>
	public void SetStpWindow(bool host)
	{
		UserStatus us = Singleton<UserStatus>.GetInstance();
		if (us.playerState.stpUse >= dungeon_data.stp)
		{
			restart(host);
			return;
		}

		CommonWindow common_window = MonoSingleton<CommonWindow>.GetInstance();
		if (us.playerState.stpMax < dungeon_data.stp)
		{
			common_window.Open("MapShortStp", null, null);
		}
		else
		{
			int item_stock = us.ItemNum(StdId.ITEM_STP_MEDICINE);
			if (item_stock > 0)
			{
				common_window.Open("MapCureStpTicket", this.CureStpCallBack, this.ErrShortStp);
				string tmp_str = Utility.ConvMesString(common_window.GetBodyStr(), false);
				tmp_str = tmp_str.Replace("[stock]", item_stock.ToString());
				common_window.SetBodyStr(tmp_str);
			}
			else if (us.playerState.cp >= us.playerHomePub.cureStpCp)
			{
				common_window.Open("MapCureStpCp", this.CureStpCallBack, this.ErrShortStp);
				string tmp_str = Utility.ConvMesString(common_window.GetBodyStr(), false);
				tmp_str = tmp_str.Replace("[cost]", us.playerHomePub.cureStpCp.ToString());
				tmp_str = tmp_str.Replace("[stock]", us.playerState.cp.ToString());
				common_window.SetBodyStr(tmp_str);
			}
			else
			{
				MonoSingleton<CommonWindow>.GetInstance().Open("CmnErrShortStp", delegate(){ MeetingRoom.Finish(); }, null);
			}
		}
	}

	/// <summary>
	/// A confirmed stamina cure counts as agreeing to restart before the server call returns.
	/// </summary>
	private void CureStpCallBack()
	{
		restarted = true;
		MonoSingleton<RequestManager>.GetInstance().SendRecoverStpRequest(SuccessRecoverStpCallBack);
	}

	public void SuccessRecoverStpCallBack()
	{
		restarted = true;
		MonoSingleton<CommonWindow>.GetInstance().Open("MapCureStpComplete", delegate()
			{
				restart(isHost());
			}, null);
	}

	public void ErrShortStp()
	{
		if (!isHost())
		{
			restartClient(null);
		}
	}

	bool finished = false;

	/// <summary>
	/// Session teardown that runs at most once: pending friend requests, asset bundles, Photon
	/// components, the matching settings, coroutines and this object.
	/// </summary>
	public void finish()
	{
		if (!finished)
		{
			finished = true;
			instance = null;
			sendFriendRequest();
			CommonActor common = MonoSingleton<CommonActor>.GetInstance();
			common.SetEnd();
			common.SetLayerGui();

			AssetbundleLoader.Clear();

			PhotonRoot.DestroyComponent();
			ActionSettings.Matching = null;
			StopAllCoroutines();
			Destroy (gameObject);

			Utility.ClearMemory();
		}
	}
	
	bool retired = false;
	bool timeover = false;

	/// <summary>
	/// Waits on real time because timeup pauses timeScale, which would stall WaitForSeconds. ended
	/// stops update_game while the wait runs.
	/// </summary>
	private System.Collections.IEnumerator timeup_delay(float t)
	{
		ended = true;
		float tt = Time.realtimeSinceStartup + t; 
		while(Time.realtimeSinceStartup < tt)
		{
			yield return 0;
		}
		if (cleared) { yield break; }
		a2d.game_over();
	}

	/// <summary>
	/// Ignored once the meeting started or the stage was cleared. Otherwise it pauses, records the
	/// timeout, stops looping sounds and shows game over after 1.5 s.
	/// </summary>
	public void timeup()
	{
		if (meeting || cleared)
		{
			return;
		}
		timeover = true;
		setPause();
		result.setResultType(ActionSettings.ResultType.Timeout);
		a2d.time_up(true);
		SoundManager sndMgr = SoundManager.GetInstance();
		sndMgr.Stop(SoundManager.KEY_BGM);
		sndMgr.Stop(SoundManager.KEY_AMBIENT);
		sndMgr.Stop(SoundManager.KEY_SE_LOOP);
		ActionSoundPlayer.@get().StopLoop();

		StartCoroutine(timeup_delay(1.5f));
	}

	public bool isTimeup()
	{
		return timeover;
	}

	/// <summary>
	/// Marks the run ended, waits on scaled time, then moves to the meeting or result flow.
	/// </summary>
	private IEnumerator clear_delay(float t)
	{
		ended = true;
		yield return new WaitForSeconds(t);
		endDungeon(true);
		a2d.tutorial.Close();
	}

	/// <summary>
	/// Records success with the remaining time and reports the clear with code 1. mWaitEndRequest
	/// makes WaitToClear wait for that request to finish before the 3 s delay.
	/// </summary>
	private void clear()
	{
		if (retired)
		{
			return;
		}
		cleared = true;
		result.setResultType(ActionSettings.ResultType.Success);

		result.setTime((int)game_timer, matching.dungeon().time);
		a2d.closeMenu();

		int ct = Singleton<LocalSaveData>.GetInstance().action.contCt;

		ActionSettings.Result r = ActionSettings.LastResult;

		MonoSingleton<RequestManager>.GetInstance().RequestOrderEndDungeon(false, ActionSettings.getDungeon().stdId, 1, r.usedItems, r.GachaList,
			r.ClearTime, r.KillCount, ct, current_stage_id, r.CrossList);

		a2d.clear();

		SoundManager sndMgr = SoundManager.GetInstance();

		sndMgr.Stop(SoundManager.KEY_BGM);
		sndMgr.Stop(SoundManager.KEY_AMBIENT);
		sndMgr.Stop(SoundManager.KEY_SE_LOOP);

		ActionSoundPlayer.@get().StopLoop();
		sndMgr.PlayOneShot("Sound/SeAction/act_clear_logo01", 1f, 1f);
		sndMgr.PlayAb(SoundManager.KEY_BGM, SoundManager.VOL_BGM, "act_jingle_clear01", false, SoundManager.PlayMode.Normal);

		mWaitEndRequest = true;
	}

	private bool mWaitEndRequest = false;

	/// <summary>
	/// Checked every frame and starts clear_delay once, after the pending end request is done.
	/// </summary>
	private void WaitToClear()
	{
		if (mWaitEndRequest)
		{
			if (!MonoSingleton<RequestManager>.GetInstance().GetIsOrderRequesting())
			{
				StartCoroutine(clear_delay(3f));
				mWaitEndRequest = false;
			}
		}
	}

	/// <summary>
	/// Spawns a stage enemy from the room data unless the network already has it. The id must exist
	/// in enemy_data, and a negative stage means the current one.
	/// </summary>
	public ActionEnemy setEnemy(int id, int enemy_stage)
	{
		if (rpc.containsEnemy(id))
		{
			Dorbetor.Log.landatia(" ActionMain.setEnemy Already exist! id"+id);
			return null;
		}

		Matching.Obj d = enemy_data[id];
		Vector3 p = d.pos;
		Quaternion q = Quaternion.Euler(0f, d.rotate, 0f);
		GameObject obj = PhotonNetwork.Instantiate(EnemyBaseName, p, q, 0);
		ActionEnemy ae = obj.GetComponent<ActionEnemy>();
		int st = enemy_stage < 0 ? now_stage : enemy_stage;
		ae.setType(id, st);
		return ae;
	}

	/// <summary>
	/// Summons an enemy at a random point 2 units from t. It keeps retrying until a ray cast down
	/// from height 1 over 2 units hits the field layer, so the loop only ends on a hit.
	/// </summary>
	public ActionEnemy generateEnemy(int id, int aid, Transform t)
	{
		if (!generator.ContainsKey(id))
		{
			return null;
		}
		
		Vector3 p;
		while(true)
		{
			int rot = UnityEngine.Random.Range(0, 360);
			p = Utility.rotateVector(Vector3.forward * 2, Quaternion.Euler(0f, rot, 0f));
			p += t.position;
			p.y = 1f;
			
			RaycastHit hit = new RaycastHit();
			if(Physics.Raycast(p, Vector3.down, out hit, 2f, 1<<ActionLayer.FIELD))	// ステージレイヤーのみ
			{
				p.y = 0f;
				break;
			}
		}
		
		GameObject obj = PhotonNetwork.Instantiate(EnemyBaseName, p, t.rotation, 0);
		ActionEnemy ae = obj.GetComponent<ActionEnemy>();
		ae.setType(id, now_stage, aid);
		dtmg.PlayEffect(1136, p, new Quaternion(), null);

		return ae;
	}

	/// <summary>
	/// Creates a gauge under the HUD's parent with unit scale. It needs the HUD from start_action.
	/// </summary>
	public Action2DEnemyGauge getEnemyGauge()
	{
		GameObject go = (GameObject)Instantiate(enemy_gauge);
		Action2DEnemyGauge  go_gauge = go.GetComponent<Action2DEnemyGauge>();
		go_gauge.transform.parent = a2d.getParent();
		go_gauge.transform.localScale = Vector3.one;
		return go_gauge;
	}

	private bool mIsBossAppearDemo = false;
	private bool mCanSkipBossAppearDemo = false;

	public bool isPlayingDemo()
	{
		return mIsBossAppearDemo;
	}

	/// <summary>
	/// Boss intro coroutine. It waits for the effect to load and for a boss to be listed on the
	/// current stage, then plays the intro. Skipping by touch is allowed after 2 seconds of the
	/// pause-aware clock.
	/// </summary>
	public System.Collections.IEnumerator startBossAppear(Matching.Obj d, ActionGimmickManager g)
	{
		if (d.effect == null)
		{
			yield break;
		}
		if (cleared)
		{
			yield break;
		}

		mIsBossAppearDemo = true;
		mCanSkipBossAppearDemo = false;
		
		a2d.hide(true);
		
		int effect = d.effect.id;
		while(!g.isLoaded(effect))
		{
			yield return 0;
		}

		bool is_boss = false;
		while(!is_boss)
		{
			List<ActionEnemy> ee = getEnemies();
			foreach(ActionEnemy e in ee)
			{
				if (e.isBoss())
				{
					is_boss = true;
				}
			}
			yield return 0;
		}

		// Clearing can happen during the waits, which ends the intro without starting it.
		if (cleared)
		{
			yield break;
		}
		List<ActionEnemy> es = getEnemies();
		foreach(ActionEnemy e in es)
		{
			if (e.isBoss())
			{
				e.startBossAppear(d);
			}
		}

		g.activateBossAppear();

		foreach(ActionEnemy e in es)
		{
			if (e.isBoss())
			{
				e.waitBossAppear();
			}
		}
		EffectParam ep = dtmg.Effect(effect);

		float skip_time = Time_realtimeSinceStartup + 2f;
		float end_time = Time_realtimeSinceStartup + ep.time;
		while(Time_realtimeSinceStartup < end_time)
		{
			if (Time_realtimeSinceStartup > skip_time)
			{
				mCanSkipBossAppearDemo = true;
			}
			yield return 0;
		}
		
		// A touch skip has already called endBossAppear and cleared the flag, so the intro is not
		// ended twice.
		if (mIsBossAppearDemo)
		{
			endBossAppear();
		}
	}

	/// <summary>
	/// Ends the intro for every boss, restores the HUD and announces the boss. It does nothing once
	/// the stage is cleared.
	/// </summary>
	public void endBossAppear()
	{
		if (cleared)
		{
			return;
		}
		gimmicks.cancelBossAppear();
		
		List<ActionEnemy> es = getEnemies();
		foreach(ActionEnemy e in es)
		{
			if (e.isBoss())
			{
				e.endBossAppear();
			}
		}
		
		a2d.hide(false);

		sendAutoWord(AutoWord.ID.FindBoss);

		mIsBossAppearDemo = false;
	}

	public void sendIsTyping(bool isTyping)
	{
		if (player_id == null)
		{
			return;
		}
		rpc.sendIsTyping(player_id, isTyping);
	}

	public void sendChatMessage(string msg, bool auto)
	{
		if (player_id == null)
		{
			return;
		}
		rpc.sendChatMessage(player_id, msg, auto);
	}

	/// <summary>
	/// Collects each id once. The list is sent in a single request by finish.
	/// </summary>
	public void setFriendRequest(long id)
	{
		if (friend_req.Contains(id))
		{
			return;
		}
		friend_req.Add(id);
	}

	private void sendFriendRequest()
	{
		if (friend_req.Count > 0)
		{
			MonoSingleton<RequestManager>.GetInstance().RequestOrderFriendReq(friend_req);
		}
	}

	/// <summary>
	/// Hides the tutorial buttons for the stage and keeps the escape and item buttons hidden until
	/// the given tutorial steps.
	/// </summary>
	private void initTutorial()
	{
		if (tutorial)
		{
			a2d.hideTutorialButton(gimmicks.TutorialStage);
		}
		if (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep <= 5)
		{
			a2d.showTutorialButton(Action2D.TutorialButton.Escape, false);
		}

		if (Singleton<UserStatus>.GetInstance().playerBasic.tutorialStep <= 8)
		{
			a2d.showTutorialButton(Action2D.TutorialButton.Items, false);
		}
	}
	/// <summary>
	/// Outside tutorial runs only forced calls open a window. The follow-up actions run in
	/// waitTutorial after it closes.
	/// </summary>
	public void openTutorial(int id, int cursor, int btn, int target, bool force = false)
	{
		if (!tutorial&&!force)
		{
			return;
		}

		a2d.openTutorial(id,btn);
		StartCoroutine(waitTutorial(id, cursor, btn, target));
	}

	/// <summary>
	/// Polls until the window closes, then applies the per-id effect. With btn 0 the target gimmick
	/// runs at once; otherwise it waits until the player's keys are enabled plus 1 second.
	/// </summary>
	private System.Collections.IEnumerator waitTutorial(int id, int cursor, int btn, int target)
	{
		while(true)
		{
			yield return 0;
			if (!a2d.isTutorialOpen())
			{
				if (btn == 0)
				{
					gimmicks.Activate(target, -1, false);
				}
				if (cursor >= 0)
				{
					TutorialCursor.@get().Activate(cursor, true);
				}

				if (id == 8)
				{
					player_scr.setTutorialSP();
				}
				else if (id == 34)
				{
					player_scr.recoverSkill(true, 1f);
				}
				else if (id == 13 || id == 46 || id == 130)
				{
					cpu_pause = true;
				}
				else if (id == 108 || id == 44)
				{
					cpu_pause = false;
				}
				else if (id == 113)	// target enemy
				{
					TutorialCursor.@get().targetEnemy();
				}
				else if (id == 6)
				{
					TutorialCursor.@get().targetEnemy();
				}
				else if (id == 33 || id == 43)
				{
					ActionCamera.getInstance().lookWarpZone(true);
				}
				if (btn != 0)
				{
					do
					{
						yield return 0;
					}
					while (player_scr.KeyDisabled);
					yield return new WaitForSeconds(1f);
					gimmicks.Activate(target, -1, false);
				}
				break;
			}
		}
	}

	/// <summary>
	/// In multiplay a pause only takes effect when forced, while unpausing always works. For
	/// example, setPause() alone does nothing in multiplay.
	/// </summary>
	public void setPause(bool b = true, bool force = false)
	{
		if (force || !b || !multiplay)
		{
			pause = b;
			Time.timeScale = b ? 0 : 1;
		}
	}

	public bool Connected
	{
		get{ return rpc.Connected; }
	}

	public bool isMuteki()
	{
		return false;
	}

	public void setMuteki()
	{
	}

	private void test()
	{
		GameObject[] games = FindObjectsOfType (typeof(GameObject)) as GameObject[];
		int i = 0;
		foreach (GameObject g in games)
		{
			if (g.transform.parent == null)
			{
				Dorbetor.Log.d(string.Format("[{0:d3}] {1}", i, g.name));
				++i;
			}
		}
	}

	private AttackColliManager mAttackColliManager = new AttackColliManager();

	public void addAttackCollision(int player_unique_id, int player_attack_id, int enemy_unique_id, Collider col)
	{
		mAttackColliManager.add(player_unique_id, player_attack_id, enemy_unique_id, col);
	}

	public bool checkAttackCollision(int player_unique_id, int player_attack_id, int enemy_unique_id, Collider col)
	{
		return mAttackColliManager.check(player_unique_id, player_attack_id, enemy_unique_id, col);
	}

	/// <summary>
	/// Hands a view this client owns to the first other non-ghost player on the given stage, or on
	/// any stage when it is negative, whose owner is still in the room. It returns whether a
	/// transfer happened.
	/// </summary>
	public bool transferOwner(PhotonView photon_view, int stage)
	{
		bool ret = false;
		if (photon_view.isMine)
		{
			int owner_id = -1;
			string owner_name = string.Empty;
			foreach(ActionPlayer p in getPlayers())
			{
				if (p == null) { continue; }
				else if(p.isPlayer() && !p.isMyPlayer())
				{	// ゴーストじゃない他プレイヤー
					if (stage < 0 || p.getStage() == stage)
					{
						bool living = false;
						foreach(PhotonPlayer li in PhotonNetwork.playerList)
						{
							if(p.photonView.ownerId == li.ID)
							{
								living = true;
								break;
							}
						}

						if (!living)
						{
							continue;
						}

						owner_id = p.photonView.ownerId;
						owner_name = p.PlayerName;
						break;
					}
				}
			}
			if (owner_id >= 0)
			{
				Dorbetor.Log.landatia("TransferOwnership "+player_scr.PlayerName+"->"+owner_name+":"+owner_id);
				photon_view.TransferOwnership(owner_id);
				ret = true;
			}
		}
		return ret;
	}

	float mPauseTime;
	public float realtimeSinceStartup()
	{
		return mPauseTime;
	}

	/// <summary>
	/// Pause-aware clock used by timers in this file. It falls back to 0 when no session exists.
	/// </summary>
	public static float Time_realtimeSinceStartup
	{
		get
		{
			return instance == null ? 0f : instance.realtimeSinceStartup();
		}
	}

	public bool isCleared()
	{
		return cleared;
	}

	public bool isShowMenu()
	{
		return a2d.isShowMenu();
	}

	/// <summary>
	/// Auto-play helper that clicks through the result and meeting screens every second by finding
	/// their objects by name.
	/// </summary>
	System.Collections.IEnumerator setAutoPlay()
	{
		while (true)
		{
			yield return new WaitForSeconds(1);

			GameObject goMain = GameObject.Find("ResultStatusMainMulti");
			if (goMain != null)
			{
				ResultStatusMain resultMain = goMain.GetComponent<ResultStatusMain>();
				resultMain.OkBtnClicked(null);

				yield return new WaitForSeconds(1);

				if (GameObject.Find("PlyerLvUpAnim") != null)
				{
					resultMain.LvUpAnimClicked(null);

					yield return new WaitForSeconds(1);
				}
			}

			goMain = GameObject.Find("ResultRewardMain");
			if (goMain != null)
			{
				ResultRewardMain rewardMain = goMain.GetComponent<ResultRewardMain>();

				if (GameObject.Find("GetFrame") != null)
				{
					rewardMain.CloseNewGetItemFrame();

					yield return new WaitForSeconds(1);
				}

				rewardMain.PressOpenButton();
			}

			goMain = GameObject.Find("Meeting_Image/TopRight/Exit");
			if (goMain != null)
			{
				goMain.GetComponent<Action2DButton>().OnPress(true);

				yield return new WaitForSeconds(1);
			}
		}
	}

	/// <summary>
	/// Plain holder of per-session counters, handed out by getApolloData.
	/// </summary>
	public class ApolloData
	{
		public int mLastPlayerNum = 1;

		public int mAttackCount;
		public int mSoulCount;

		public int mLastHp;

		public int mTotalDamage;
		public bool mIsDisconnected;

		public int mEscapeCount;

		public int[] mSkillCount = new int[2];
	}

	private ApolloData mApolloData = new ApolloData();

	public ApolloData getApolloData()
	{
		return mApolloData;
	}
}
