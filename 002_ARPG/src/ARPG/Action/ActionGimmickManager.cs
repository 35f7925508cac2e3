/*
 * Runs a stage's scripted gimmick chain. initStage groups each order's objects by order index and
 * then starts order 1, or replays orders reserved for that stage. Activating an order passes each
 * of its objects through gim_list by type, which can play an effect and can start a named
 * coroutine. The coroutines wait for a condition (player distance, timer, enemy death, counter,
 * zero enemies) and then activate their target order, which continues the chain. The reserved and
 * deleted maps, keyed by stage, hold orders activated early and orders whose effects were removed.
 * Non-host clients watch enemies rather than spawn them, and Update spawns them once this client
 * is host.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using static Matching;

namespace ARPG.Action{
  public class ActionGimmickManager : Photon.MonoBehaviour {
	/// <summary>
	/// The tutorial IDs are compared with obj.tutorialID, both to choose tutorial_stage in
	/// initialize and to choose the highlighted button in openTutorial.
	/// </summary>
	const int TutorialID_Item = 31;
	const int TutorialID_Atk = 4;
	const int TutorialID_Skl = 34;
	const int TutorialID_Cam = 39;
	const int TutorialID_Esc = 62;

	/// <summary>
	/// Holds enemies whose spawn was deferred because this client was not host. Update spawns each
	/// one once, if this client is host and the RPC layer does not already hold it.
	/// </summary>
	List<SavedEnemy> mSavedEnemies = new List<SavedEnemy>();
	ActionRPC rpc = null;
	ActionMain main = null;
	public void setMain(ActionMain m) { main = m; }
	DataManager man;
	/// <summary>
	/// Maps each order index to objects that have not run yet. Activate removes the entry, so an
	/// order's objects run at most once per initStage.
	/// </summary>
	Dictionary<int, List<Obj>> datas;
	/// <summary>
	/// Holds the GameObjects spawned for each order, so deleteEffect can destroy all of them
	/// together.
	/// </summary>
	Dictionary<int, List<GameObject>> effects;
	/// <summary>
	/// Maps an order to its remaining count. While an entry exists, activating that order with no
	/// stage decrements the count instead of running the order's objects.
	/// </summary>
	Dictionary<int, int> counter;
	List<int> loaded;
	Gimmick[] gim_list;
	/// <summary>
	/// Maps a stage to the orders activated before that stage was reached. initStage replays them,
	/// and only clear() empties the map.
	/// </summary>
	Dictionary<int, List<int>> reserved;
	/// <summary>
	/// Maps a stage to the orders whose effects were deleted. Activate skips these orders, and
	/// effect callbacks destroy their late instances.
	/// </summary>
	Dictionary<int, List<int>> deleted;
	int now_stage = -1;
	int tutorial_stage = -1;
	public int TutorialStage { get { return tutorial_stage; } }
	GameObject camera_effect = null;
	GameObject boss_appear_effect = null;
	bool zero_enemy = false;
	bool remove_boss_appear = false;
	/// <summary>
	/// Holds the local ids of enemies already spawned, so that Activate and Update never spawn the
	/// same enemy twice. Entries are only added.
	/// </summary>
	Dictionary<int,int> mSetEnemies = new Dictionary<int,int>();
	
	void Awake() {
	  rpc = ActionRPC.getInstance();
	  man = DataManager.get();
	  datas = new Dictionary<int, List<Obj>>();
	  effects = new Dictionary<int, List<GameObject>>();
	  counter = new Dictionary<int, int>();
	  loaded = new List<int>();
	  reserved = new Dictionary<int, List<int>>();
	  deleted = new Dictionary<int, List<int>>();
	  // The table is indexed by obj.type, so entry order must match the type values. Each entry
	  // holds an effect routine used when the object has an effect, and a coroutine name. Starting
	  // coroutines by name is what lets initStage stop them by name.
	  gim_list = new Gimmick[] {
		new Gimmick(null, "setEnemy"),//0
		new Gimmick(playEffect, "setSwitch"),//1
		new Gimmick(playEffect, "deleteEffect"),//2
		new Gimmick(playEffect, "setTimer"),//3
		new Gimmick(playEffect, null),//4
		new Gimmick(null, "setWarp"),//5
		new Gimmick(playTreasure, null),//6
		new Gimmick(playEffect, "zeroEnemy"),//7
		new Gimmick(playEffect, "setRandom"),//8
		new Gimmick(playEffect, null),//9
		new Gimmick(null, "bossWarning"),//10
		new Gimmick(null, "setCounter"),//11
		new Gimmick(playBossEffect, "bossEffect"),//12
		new Gimmick(null, "openTutorial"),//13
		new Gimmick(null, "setTarget"),//14
		new Gimmick(null, "meetingPos"),//15
		new Gimmick(null, "stopNewUser"),//16
		new Gimmick(playDamage, null)//17
	  };
	}
	/// <summary>
	/// Empties the reserved and deleted maps for every stage, so a later initStage has nothing to
	/// replay.
	/// </summary>
	public void clear() {
	  reserved.Clear();
	  deleted.Clear();
	}
	/// <summary>
	/// Holds the first EFFECT-type effect id that initialize finds. For example, initialize records
	/// 7; initStage(0) discards it; initStage(2) instead plays 7 under order 1 and then resets it.
	/// </summary>
	int bgm = -1;
	/// <summary>
	/// Scans every object in every stage. It preloads start-type boss effects (the return value
	/// says whether there were any), picks tutorial_stage and records bgm.
	/// </summary>
	public bool initialize(List<Stage> data, ResourceManager.LoadCallback cb) {
	  setCameraEffect(null);
	  bool boss_effect = false;
	  remove_boss_appear = false;
	  for (int i=0, size=data.Count; i<size; ++i) {
		Stage stage = data[i];
		List<Order> orders = stage.order;
		foreach (Order order in orders) {
		  foreach (Obj obj in order.obj) {
		if (obj.type == (int)Gimmick.Type.BOSS_EFFECT
			&& obj.bossType == BossType.Start) {
			man.LoadEffect(obj.effect.id, cb);
			boss_effect = true;
		}
		if (obj.type == (int)Gimmick.Type.TUTORIAL) {
		  // tutorial_stage can still change while it is unset or 3. If an unmatched tutorial id
		  // comes first, it becomes 3, and a later Atk object still sets it to 0. Once it is 0 to
		  // 2, it stays.
		  if (tutorial_stage < 0 || tutorial_stage > 2) {
			if (obj.tutorialID == TutorialID_Atk) { tutorial_stage = 0; }
			else if (obj.tutorialID == TutorialID_Esc) { tutorial_stage = 1; }
			else if (obj.tutorialID == TutorialID_Item) { tutorial_stage = 2; }
		  }
		  if (tutorial_stage < 0) { tutorial_stage = 3; }
		}
		if (obj.type == (int)Gimmick.Type.EFFECT
			&& bgm < 0 && obj.effect != null) {
			bgm = obj.effect.id;
		}
		  }
		}
	  }
	  return boss_effect;
	}
	/// <summary>
	/// Resets per-stage state and stops the named gimmick coroutines, so stale waits cannot fire
	/// into the new stage. It then regroups the orders, preloads their assets, and either replays
	/// reserved orders or starts order 1.
	/// </summary>
	public void initStage(List<Order> data, int stage) {
	  Dorbetor.Log.landatia("ActionGimmicManager.initStage stage:"+stage);
	  now_stage = stage;
	  datas.Clear();
	  this.effects.Clear();
	  counter.Clear();
	  loaded.Clear();
	  StopCoroutine("setSwitch");
	  StopCoroutine("zeroEnemy");
	  StopCoroutine("setTimer");
	  StopCoroutine("setCounter");
	  StopCoroutine("deleteEffect");
	  ResourceManager rm = ResourceManager.get();
	  rm.Clear(false);
	  // This local effects list shadows the field, which is why the line above uses this.effects.
	  // Here it only makes each effect id load once.
	  List<int> enemies = new List<int>();
	  List<int> effects = new List<int>();
	  if (stage == 0) {
		bgm = -1;
	  } else if (bgm >= 0) {
		playEffect(1, bgm, Vector3.zero, Quaternion.identity, false);
		bgm = -1;
	  }
	  foreach (Order order in data) {
		int id = order.index;
		Dorbetor.Log.landatia(" ActionGimmicManager.initStage order:"+id);
		foreach (Obj obj in order.obj) {
		  if (obj.type == (int)Gimmick.Type.TIMER) {
			Dorbetor.Log.landatia("  ActionGimmicManager.initStage type:" + (Gimmick.Type)obj.type + " timer:" + obj.time + "s ->" + obj.target);
		  } else if (obj.type == (int)Gimmick.Type.COUNTER) {
			Dorbetor.Log.landatia("  ActionGimmicManager.initStage type:" + (Gimmick.Type)obj.type + " count:" + obj.countOrder +"x"+ obj.countSize + " ->" + obj.target);
		  } else if (obj.type == (int)Gimmick.Type.RANDOM) {
			Dorbetor.Log.landatia("  ActionGimmicManager.initStage type:" + (Gimmick.Type)obj.type + " true->" + obj.trueTarget + " false->" + obj.falseTarget);
		  } else {
			Dorbetor.Log.landatia("  ActionGimmicManager.initStage type:" + (Gimmick.Type)obj.type + " ->" + obj.target);
		  }
		  if (!datas.ContainsKey(id)) {
			datas.Add(id, new List<Obj>());
		  }
		  datas[id].Add(obj);
		  if(obj.effect != null)
		  {
			int effect_id = obj.effect.id;
			if(!effects.Contains(effect_id))
			{
			  man.LoadEffect(effect_id, null);
			  effects.Add(effect_id);
			}
		  }
		  // Preloads each enemy id once: its resource data and every attack effect with an id
		  // above zero, across all EffectType values below SIZE.
		  if (obj.type == (int)Gimmick.Type.ENEMY) {
			if (obj.enemy == null) {
			  Dorbetor.Log.e("enemy obj is null.");
			}
			int enemy = obj.enemy.id;
			if (!enemies.Contains(enemy)) {
			  Obj e = main.getEnemyData(obj.local_id);
			  if (e != null) {
				EnemyParam param = e.enemy;
				rm.Load(param.data, null);
				int type_size = (int)EnemyAttackParam.EffectType.SIZE;
				foreach(EnemyAttackParam eap in param.attack)
				{
				  for(int i = 0; i < type_size; i++)
				  {
					EnemyAttackParam.EffectData d = eap.effect((EnemyAttackParam.EffectType)i);
					if(d!=null && d.effect!=null && d.effect.id > 0)
					  man.LoadEffect(d.effect.id, null);
				  }
				}
				enemies.Add(enemy);
			  }
			}
		  }
		}
	  }
	  // Before replaying, DELETE_EFFECT targets in reserved orders are recorded as deleted and
	  // dropped from the list. For example, with reserved {5, 8} where order 5 deletes 8, only 5
	  // runs. reserve=true keeps the replay from being broadcast again.
	  if (reserved.ContainsKey(stage)) {
		List<int> reserver = reserved[stage];
		if (!deleted.ContainsKey(stage)) {
		  deleted.Add(stage, new List<int>());
		}
		List<int> del = deleted[stage];
		foreach (int o in reserver) {
		  if (datas.ContainsKey(o)) {
			List<Obj> list = datas[o];
			foreach (Obj obj in list) {
			  if (obj.type == (int)Gimmick.Type.DELETE_EFFECT) {
				if (!del.Contains(obj.target)) {
				  del.Add(obj.target);
				}
			  }
			}
		  }
		}
		foreach (int check in del) {
		  Dorbetor.Log.landatia(" ActionGimmicManager.initStage delete order:" + check);
		  reserver.Remove(check);
		}
		foreach (int activate in reserver) {
		  Activate(activate, stage, true);
		}
	  } else {
		// With nothing reserved, the chain starts at order 1. Since reserve is false, the
		// activation is also broadcast through the RPC.
		Activate(1, -1, false);
	  }
	}

	void Update()
	{
		if (rpc.isHost()) {
		  foreach (SavedEnemy e in mSavedEnemies) {
			// mActive is cleared before spawning, so each saved enemy is handled once even if the
			// spawn fails.
			if (e != null && e.mActive) {
			  if (!rpc.containsEnemy(e.mLocalId)) {
				Dorbetor.Log.landatia("ActionGimmicManager.Update setEnemy ID:" + e.mLocalId + " Stage:" + e.mStage);
				e.mActive = false;
				if (mSetEnemies.ContainsKey(e.mLocalId)) {
					Dorbetor.Log.landatia(" ActionGimmicManager.Activate already set! id" + e.mLocalId);
				}
				else {
					mSetEnemies.Add(e.mLocalId, e.mLocalId);
					main.setEnemy(e.mLocalId, e.mStage);                    
				}
			  }
			}
		  }
		}
	}

	/// <summary>
	/// Passes the stage from Activate to setEnemy and setEnemyEmpty. Those coroutines read and
	/// reset it before their first yield, and StartCoroutine runs code up to that yield right away,
	/// so the next Activate cannot overwrite it first.
	/// </summary>
	int enemy_stage = -1;
	/// <summary>
	/// Holds the enemy local ids whose death is already being watched, so each one chains to its
	/// target only once.
	/// </summary>
	Dictionary<int, int> mEnemyEmptyCheck = new Dictionary<int, int>();

	/// <summary>
	/// Runs one object of an order. If the order is deleted for the stage, it stops. Otherwise it
	/// starts the gimmick coroutine and plays the object's effect.
	/// </summary>
	void Activate(Obj d, int order, bool reserve, bool ignore_enemy=false, int stage=-1) {
	  Dorbetor.Log.landatia("ActionGimmicManager.Activate type:"+(Gimmick.Type)d.type + " order:"+order + " reserve:" + reserve);
	  if (stage < 0) {
		stage = now_stage;
	  }
	  if (deleted.ContainsKey(stage)) {
		List<int> del = deleted[stage];
		if (del.Contains(order)) {
		  Dorbetor.Log.landatia(" ActionGimmicManager.Activate already deleted!");
		  return;
		}
	  }
	  Gimmick g = gim_list[d.type];
	  if (!String.IsNullOrEmpty(g.script)) {
		Dorbetor.Log.landatia(" ActionGimmicManager.Activate script:" + g.script);
		// On a non-host, an enemy is not spawned here. It is saved for Update, and setEnemyEmpty
		// waits for it to appear and then die.
		if (ignore_enemy && d.type == (int)Gimmick.Type.ENEMY) {
		  SavedEnemy enemy = new SavedEnemy();
		  enemy.mLocalId = d.local_id;
		  enemy.mStage = stage;
		  mSavedEnemies.Add(enemy);
		  Dorbetor.Log.landatia(" ActionGimmicManager.Activate Ignore Enemy!");
		  StartCoroutine("setEnemyEmpty", new ActivateParam(order, d, reserve));
		} else {
		  if (d.type == (int)Gimmick.Type.ENEMY) {
		  // A repeat spawn returns before the effect step, so the object's effect is skipped as
		  // well.
		  if (mSetEnemies.ContainsKey(d.local_id)) {
			Dorbetor.Log.landatia(" ActionGimmicManager.Activate already set! id" + d.local_id);
			return;
		  }
		  else {
			mSetEnemies.Add(d.local_id, d.local_id);
		  }
		}
		  StartCoroutine(g.script, new ActivateParam(order, d, reserve));
		}
	  }
	  if (d.effect != null) {
		g.PlayEffect(d, order);
	  }
	}
	/// <summary>
	/// Order 0 means no target and is ignored. If a stage is given and reserve is false: a past
	/// stage drops the call; a future stage is reserved and its enemies are spawned now; the
	/// current stage runs without broadcasting. With no stage and reserve false, the call is
	/// broadcast and then run.
	/// </summary>
	public void Activate(int order, int stage=-1, bool reserve=false) {
	  Dorbetor.Log.landatia("ActionGimmicManager.Activate order:"+order + " stage:"+stage + " now_stage:"+now_stage + " reserve:"+reserve);
	  if (order == 0) { return; }
	  bool ig_stage = (stage >= 0);
	  if (!reserve) {
		if (ig_stage) {
		  if (stage < now_stage) {
			Dorbetor.Log.landatia(" ActionGimmicManager.Activate past stage!");
			return;
		  } else if (stage > now_stage) {
			if (!reserved.ContainsKey(stage)) {
			  reserved.Add(stage, new List<int>());
			}
			List<int> list = reserved[stage];
			if (!list.Contains(order)) {
			  list.Add(order);
			}
			Dorbetor.Log.landatia(" ActionGimmicManager.Activate rpc add reserved!");
			if (main != null) {
			  Stage s = main.getStageData(stage);
			  // Enemies of a future-stage order are created at once: the host spawns them, and
			  // other clients save them and watch for them.
			  foreach (Order o in s.order) {
				if (o.index == order) {
				  List<Obj> objs = o.obj;
				  foreach (Obj obj in objs) {
					if (obj.type == (int)Gimmick.Type.ENEMY) {
					if (rpc.isHost()) {
					  enemy_stage = stage;
					  Activate(obj, order, reserve, false, stage);
					} else {
					  enemy_stage = stage;
					  Activate(obj, order, reserve, true, stage);
					}
					}
				  }
				}
			  }
			}
			return;
		  }
		} else {
		  Dorbetor.Log.landatia(" ActionGimmicManager.Activate rpc.activateGimmick!");
		  rpc.activateGimmick(order, now_stage);
		}
	  }
	  // Only activations with no stage decrement the count. For example, with setCounter at 3 for
	  // order 12, three such activations bring it to 0 and setCounter fires its target.
	  if (counter.ContainsKey(order)) {
		if (!ig_stage) {
		  int down = counter[order];
		  counter[order] = down - 1;
		  Dorbetor.Log.landatia(" ActionGimmicManager.Activate count:"+counter[order]);
		}
	  } else if (datas.ContainsKey(order)) {
		List<Obj> list = datas[order];
		foreach (Obj obj in list) {
		  // Non-host clients pass ignore_enemy, so enemy objects go through the saved/watch path.
		  bool reserveEx = !rpc.isHost() ? true : false;
		  enemy_stage = (stage < 0) ? now_stage : stage;
		  Activate(obj, order, reserve, reserveEx, -1);
		}
		datas.Remove(order);
	  } else {
		Dorbetor.Log.landatia(" ActionGimmicManager.Activate order:"+order+" doesn't exist!");
	  }
	}

	public bool isLoaded(int id) {
	  return loaded.Contains(id);
	}
	/// <summary>
	/// Records the instance under its order for deleteEffect. loaded gets the id on every add, so
	/// ids can repeat.
	/// </summary>
	void addEffect(int order, GameObject obj, int id, bool lp) {
	  if (!effects.ContainsKey(order)) {
		effects.Add(order, new List<GameObject>());
	  }
	  effects[order].Add(obj);
	  loaded.Add(id);
	  if (lp) { main.setLightProbesAmount(obj, true); }
	}
	void playEffect(int order, int id, Vector3 pos, Quaternion rot, bool lp) {
	  // The spawn callback can arrive after the order was deleted. In that case the instance is
	  // destroyed rather than recorded.
	  man.PlayEffect(id, pos, rot, (GameObject obj, GameObject prefab) => {
		if (hasDeleted(order)) {
		  Dorbetor.Log.landatia("ActionGimmickManager.playEffect order:"+order + " already DELETED!");
		  Destroy(obj);
		} else {
		  addEffect(order, obj, id, lp);
		}
	  });
	}
	void playEffect(Obj d, int order) {
	  // A non-area effect, or one with no parent, is placed at d.pos with a y rotation, and light
	  // probes are used when effect.time <= 0. Area effects with a parent attach to the player or
	  // the camera and are not stored in effects.
	  if (d.type != (int)Gimmick.Type.AREA_EFFECT || d.parent == ObjParent.NO) {
		Dorbetor.Log.landatia("ActionGimmickManager.playEffect ifA type:"+d.type + " order:"+order);
		playEffect(order, d.effect.id, d.pos, Quaternion.Euler(0, d.rotate, 0), d.effect.time <= 0);
	  } else {
		Dorbetor.Log.landatia("ActionGimmickManager.playEffect ifB type:"+d.type + " order:"+order);
		int id = d.effect.id;
		Transform t = (d.parent == ObjParent.Player) ? main.getActionPlayer().transform : ActionCamera.getInstance().transform;
		man.PlayEffect(id, t, true, (GameObject obj, GameObject prefab) => {
		  if (hasDeleted(order)) {
			Dorbetor.Log.landatia("ActionGimmickManager.playEffect order:"+order + " already DELETED!");
			Destroy(obj);
		  } else {
			if (d.parent == ObjParent.Camera) {
			  setCameraEffect(obj);
			}
		  }
		});
	  }
	}
	/// <summary>
	/// Keeps at most one camera effect by destroying the previous one. Passing null just removes
	/// it.
	/// </summary>
	void setCameraEffect(GameObject obj) {
	  if (camera_effect != null) {
		Destroy(camera_effect);
	  }
	  camera_effect = obj;
	}

	void playDamage(Obj d, int order) {
	  int id = d.effect.id;
	  man.PlayEffect(id, d.pos, Quaternion.Euler(0, d.rotate, 0), (GameObject obj, GameObject prefab) => {
		if (hasDeleted(order)) {
		  Dorbetor.Log.landatia("ActionGimmickManager.playDamage order:"+order + " already DELETED!");
		  Destroy(obj);
		} else {
		  addEffect(order, obj, id, true);
		  // The damage amount reaches the spawned effect through SendMessage after the effect is
		  // recorded.
		  obj.SendMessage("setDamage", d.damageValue);
		}
	  });
	}

	public void activateBossAppear() {
	  if (boss_appear_effect != null) {
		boss_appear_effect.SetActive(true);
	  }
	}

	public void cancelBossAppear() {
	  if (boss_appear_effect != null) {
		Destroy(boss_appear_effect);
	  }
	}

	/// <summary>
	/// A start-type effect spawns at d.pos and is kept as boss_appear_effect for activateBossAppear
	/// and cancelBossAppear. Any other type plays at the first boss found, turned 180 degrees about
	/// y. With no boss it falls back to LoadEffect.
	/// </summary>
	void playBossEffect(Obj d, int order) {
	  if (d.bossType == BossType.Start) {
		man.PlayEffect(d.effect.id, (Transform)null, d.pos, Quaternion.Euler(0, d.rotate, 0), (GameObject obj, GameObject prefab) => {
		  addEffect(order, obj, d.effect.id, false);
		  boss_appear_effect = obj;
		}, false);
	  } else {
		GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		foreach (GameObject o in enemies) {
		  ActionEnemy ae = o.GetComponent<ActionEnemy>();
		  if (ae == null || !ae.isBoss()) { continue; }
		  Transform tr = ae.transform;
		  Vector3 eul = tr.rotation.eulerAngles;
		  eul.y += 180;
		  Quaternion rot = Quaternion.identity;
		  rot.eulerAngles = eul;
		  playEffect(order, d.effect.id, tr.position, rot, false);
		  return;
		}
		man.LoadEffect(d.effect.id, (GameObject obj, GameObject prefab) => {
		  addEffect(order, obj, d.effect.id, false);
		});
	  }
	}
	
	void playTreasure(Obj d, int order) {
	  if (d.effect == null) { return; }
	  TreasureBox.Instantiate(
		 d.gacha,
		 d.effect.id,
		 d.pos,
		 Quaternion.Euler(0, d.rotate, 0),
		 d.target,
		 (GameObject obj) => {
			// The treasure box's instance is recorded under the order, like other effects.
			addEffect(order, obj, d.effect.id, true);
		 }
	  );
	}

	/// <summary>
	/// Waits for main and the connection, then spawns the enemy. If there is no enemy at all, the
	/// target is activated at once. Otherwise it waits for the enemy to be alive and then for it to
	/// die. A stage is passed on only when it differs from now_stage.
	/// </summary>
	IEnumerator setEnemy(ActivateParam p) {
	int stage = enemy_stage;
	enemy_stage = -1;
	while (main == null) { yield return 0; }
	Obj d = p.data;
	while(!rpc.Connected){
		yield return 0;
	}
	ActionEnemy e = main.setEnemy(d.local_id, stage);
	if (e == null) {
		Dorbetor.Log.landatia(" ActionGimmicManager.setEnemy ActionEnemy null!");
		e = main.getEnemy(d.local_id);
		if (e == null) {
			Dorbetor.Log.landatia(" ActionGimmicManager.setEnemy next order:" + d.target);
			Activate(d.target, (stage != now_stage) ? stage : -1, false);
			yield break;
		}
	}
	if (d.target == 0) { yield break; }
	if (mEnemyEmptyCheck.ContainsKey(d.local_id)) {
	  Dorbetor.Log.landatia("ActionGimmickManager.setEnemy id:" + d.local_id + " already exists!");
	  yield break;
	}
	mEnemyEmptyCheck.Add(d.local_id, d.local_id);
	while (e != null && !e.isAlive()) { yield return 0; }
	while (true) {
	  if (e == null || !e.isAlive()) {
		Dorbetor.Log.landatia(" ActionGimmicManager.setEnemy next order:"+d.target);
		Activate(d.target, (stage != now_stage) ? stage : -1, false);
		yield break;
	  }
	  yield return 0;
	}
	}
	/// <summary>
	/// Used by non-hosts. It marks the id before checking the target, then waits for its stage to
	/// be current. It polls up to 600 frames for a live enemy; if none appears, e is null and the
	/// target fires at once.
	/// </summary>
	IEnumerator setEnemyEmpty(ActivateParam p) {
	int stage = enemy_stage;
	enemy_stage = -1;
	Obj d = p.data;
	if (mEnemyEmptyCheck.ContainsKey(d.local_id)) {
	  Dorbetor.Log.landatia("ActionGimmickManager.setEnemyEmpty id:" + d.local_id + " already exists!");
	  yield break;
	}
	mEnemyEmptyCheck.Add(d.local_id, d.local_id);
	if (d.target == 0) { yield break; }
	while (main == null) { yield return 0; }
	Dorbetor.Log.landatia("ActionGimmickManager.setEnemyEmpty now_stage:" + now_stage +" stage:"+stage);
	while (now_stage != stage) { yield return 0; }	// 来てない面で走りだしたら空いた不味い
	ActionEnemy e = null;
	for (int i = 0; i < 600; ++i) {
		e = main.getEnemy(d.local_id);
		if (e != null && e.isAlive()) { break; }
		yield return 0;
	}
	while (true) {
	  if (e == null || !e.isAlive()) {
		Dorbetor.Log.landatia(" ActionGimmicManager.setEnemyEmpty next order:"+d.target);
		Activate(d.target, -1, false);
		yield break;
	  }
	  yield return 0;
	}
	}
	IEnumerator setSwitch(ActivateParam p) {
	  Dorbetor.Log.landatia("ActionGimmicManager.setSwitch");
	  Obj d = p.data;
	  // The check is strict: with range 3, a player 2.5 away triggers it, and a range of 0 never
	  // triggers.
	  float range = d.range;
	  while (main == null || main.getActionPlayer() == null) { yield return 0; }
	  while (true) {
	ActionPlayer player = main.getActionPlayer();
	if (player != null && player.isValid(now_stage)) {
	  Vector3 pos = player.transform.position;
	  float dis = Vector3.Distance(d.pos, pos);
	  if (dis < range) {
		// If the switch's own order was deleted while waiting, it ends without chaining.
		if (!hasDeleted(p.order)) {
		  Dorbetor.Log.landatia(" ActionGimmicManager.setSwitch ON! next order:"+d.target);
		  Activate(d.target, -1, false);
		}
		yield break;
	  }
	}
	yield return 0;
	  }
	}

	/// <summary>
	/// Always keyed by now_stage, so deletions made here apply to the current stage only.
	/// </summary>
	void addDeleted(int order) {
	  if (!deleted.ContainsKey(now_stage)) {
		deleted.Add(now_stage, new List<int>());
	  }
	  List<int> d = deleted[now_stage];
	  if (!d.Contains(order)) {
		d.Add(order);
		Dorbetor.Log.landatia("ActionGimmicManager.addDeleted order:"+order);
	  }
	}
	bool hasDeleted(int order) {
	  if (deleted.ContainsKey(now_stage)) {
		List<int> d = deleted[now_stage];
		if (d.Contains(order)) { return true; }
	  }
	  return false;
	}
	IEnumerator deleteEffect(ActivateParam p) {
	  Obj d = p.data;
	  // After d.time seconds it destroys the target order's recorded effects and marks the order
	  // deleted. That stops late effect spawns and any switch, counter or zeroEnemy waiting on
	  // that order.
	  yield return new WaitForSeconds((float)d.time);
	  if (effects.ContainsKey(d.target)) {
		List<GameObject> objs = effects[d.target];
		foreach (GameObject o in objs) {
		  Destroy(o);
		}
		effects.Remove(d.target);
	  }
	  addDeleted(d.target);
	}
	
	IEnumerator setTimer(ActivateParam p) {
	  Obj d = p.data;
	  Dorbetor.Log.landatia(" ActionGimmicManager.setTimer " + d.time);
	  yield return new WaitForSeconds((float)d.time);
	  Dorbetor.Log.landatia(" ActionGimmicManager.setTimer next order:" + d.target);
	  Activate(d.target, -1, false);
	}

	IEnumerator setWarp(ActivateParam p) {
	  Obj d = p.data;
	  if (d.effect == null) { yield break; }
	  while (main == null) { yield return 0; }
	  // Hands the zeroEnemy clear flag to the warp zone and then consumes it.
	  main.setWarpZone(d.pos, d.effect.id, now_stage, zero_enemy);
	  zero_enemy = false;
	}

	IEnumerator zeroEnemy(ActivateParam p) {
	Dorbetor.Log.landatia(" ActionGimmicManager.zeroEnemy Start stage" + now_stage);
	while (main == null) { yield return 0; }
	while (AssetbundleLoader2.getInstance().isBusy()) { yield return 0; }	// 先にエネミーロードしてるので絶対消えないはずなので安心してください
	Obj d = p.data;
	// Waits up to 300 unpaused frames for enemies to appear; i-- means paused frames do not count.
	// If none appear, the loop below clears on the first connected frame.
	for (int i = 0; i < 300; ++i) {
	  if (main.getEnemies(now_stage).Count > 0) {
		Dorbetor.Log.landatia(" ActionGimmicManager.zeroEnemy Enemy appear x" + main.getEnemies(now_stage).Count + " stage" + now_stage);
		break;
	  }
	Dorbetor.Log.landatia(" ActionGimmicManager.zeroEnemy wait " + i);
	if (ActionMain.getInstance().isPaused()) i--;
	  yield return 0;
	} 
	int tmp_enemy_count= 0;
	while (true) {
	yield return 0;
	while (!rpc.Connected) { yield return 0; }
	  int enemy_count = main.getEnemies(now_stage).Count;
	  if (tmp_enemy_count != enemy_count) {
		Dorbetor.Log.landatia(" ActionGimmicManager.zeroEnemy enemy count " + (tmp_enemy_count) + "->" +  (enemy_count) + " stage" + now_stage);
		tmp_enemy_count = enemy_count;
	  }
	if (main.getEnemies(now_stage).Count == 0) {
		if (!hasDeleted(p.order)) {
		  Dorbetor.Log.landatia(" ActionGimmicManager.zeroEnemy Clear! stage" + now_stage + " next order:"+d.target);
		  // Tells the next setWarp that this stage was cleared by defeating all enemies.
		  zero_enemy = true;
		  Activate(d.target, -1, false);
		}
		yield break;
	  }
	}
	}

	IEnumerator setRandom(ActivateParam p) {
	  Obj d = p.data;
	  yield return 0;
	  // Picks the branch after one frame. A false target runs only when it is above zero.
	  if (d.isEnable) {
		Dorbetor.Log.landatia(" ActionGimmicManager.setRandom true! next order:"+d.trueTarget);
		Activate(d.trueTarget, -1, false);
	  } else {
		if (d.falseTarget > 0) {
		  Dorbetor.Log.landatia(" ActionGimmicManager.setRandom false! next order:"+d.falseTarget);
		  Activate(d.falseTarget, -1, false);
		}
	  }
	}

	IEnumerator setCounter(ActivateParam p) {
	  Obj d = p.data;
	  int od = d.countOrder;
	  // Registers the count against countOrder, not this object's order. initStage's counter.Clear
	  // ends the wait through the ContainsKey check.
	  counter.Add(od, d.countSize);
	  Dorbetor.Log.landatia(" ActionGimmicManager.setCounter order"+od+" count"+d.countSize);
	  while (true) {
	yield return 0;
	if (!counter.ContainsKey(od)) {
	  Dorbetor.Log.landatia(" ActionGimmicManager.setCounter break!");
	  yield break;
	}
	if (counter[od] <= 0) {
	  counter.Remove(od);
	  if (!hasDeleted(od)) {
		Dorbetor.Log.landatia(" ActionGimmicManager.setCounter order"+od+" Clear! next order:"+d.target);
		Activate(d.target, -1, false);
	  }
	  yield break;
	}
	  }
	}

	IEnumerator bossWarning(ActivateParam p) {
	  Obj d = p.data;
	  // warningID 0 waits up to 60 frames for enemies and shows the warning only if enemies exist
	  // and the boss appearance was not removed. warningID 1 opens the gate, and other values do
	  // nothing.
	  if (d.warningID == 0) {
	while (main == null) { yield return 0; }
	for (int i = 0; i < 60; ++i) {
	  if (main.getEnemies(now_stage).Count > 0) {
		break;
	  }
	  yield return 0;
	}
	if (remove_boss_appear || main.getEnemies(now_stage).Count == 0) yield break;
	yield return 0;
	  Action2D.get().bossWarning(d.time);
	  ActionSoundPlayer.get().Play(96, 0.0f, 1, false);
	} else if (d.warningID == 1) {
	  Action2D.get().gateOpen();
	}
	}

	/// <summary>
	/// Any assignment sets the flag, whatever the value. Only initialize resets it.
	/// </summary>
	public bool removeBossAppear { set { remove_boss_appear = true; } }

	IEnumerator bossEffect(ActivateParam p) {
	while (main == null) { yield return 0; }
	  Obj d = p.data;
	  // A start-type object runs the appearance unless it was removed. Any other type broadcasts
	  // removeBossAppear and then runs the death sequence.
	  if (d.bossType == BossType.Start) {
	if (remove_boss_appear) yield break;
	StartCoroutine(main.startBossAppear(d, this));
	} else {
	  rpc.removeBossAppear();
	  StartCoroutine(main.startBossDead(d, this));
	}
	yield break;
	}

	private class SavedEnemy
	{
	  public int mLocalId;
	  public int mStage;
	  public bool mActive = true;
	}

	IEnumerator openTutorial(ActivateParam p) {
	  while (main == null) { yield return 0; }
	  Obj d = p.data;
	  // Movement stays locked until the common window closes and asset loading is idle, and only
	  // then does the tutorial open. The cursor is passed shifted down by one.
	  main.getActionPlayer().disableMove(true);
	  while (CommonWindow.GetInstance().GetActive()
		  || AssetbundleLoader2.getInstance().isBusy())
	  {
	yield return 0;
	  }
	  main.getActionPlayer().disableMove(false);
	  main.openTutorial(d.tutorialID, d.tutorialCursor-1, d.tutorialButton, d.target);
	  // Num means that no tutorial button is highlighted.
	  Action2D.TutorialButton tb  = Action2D.TutorialButton.Num;
	  if (d.tutorialID == TutorialID_Item) { tb = Action2D.TutorialButton.Items; }
	  else if (d.tutorialID == TutorialID_Atk) { tb = Action2D.TutorialButton.Attack; }
	  else if (d.tutorialID == TutorialID_Skl) { tb = Action2D.TutorialButton.Skill; }
	  else if (d.tutorialID == TutorialID_Cam) { tb = Action2D.TutorialButton.Camera; }
	  else if (d.tutorialID == TutorialID_Esc) { tb = Action2D.TutorialButton.Escape; }
	  if (tb != Action2D.TutorialButton.Num) {
		Action2D.get().showTutorialButton(tb, true);
	  }
	}

	IEnumerator setTarget(ActivateParam p) {
	  while (main == null) { yield return 0; }
	  // Waits 1 second, then up to 5 more seconds for any enemy. It then points every enemy in
	  // getEnemies() at d.pos.
	  yield return new WaitForSeconds(1f);
	  Obj d = p.data;
	  for (int i = 0; i < 5; ++i) {
		if (main.getEnemies().Count > 0) {
		  break;
		}
		yield return new WaitForSeconds(1f);
	  }
	  List<ActionEnemy> enemies = main.getEnemies();
	  foreach (ActionEnemy e in enemies) {
		e.setTarget(d.pos);
	  }
	}

	IEnumerator meetingPos(ActivateParam p) {
	  while (main == null) { yield return 0; }
	  Obj d = p.data;
	  main.setMeetingPos(d.pos, d.rotate);
  }

	IEnumerator stopNewUser(ActivateParam p) {
	  while (main == null) { yield return 0; }
	  main.stopNewUser();
  }
	/// <summary>
	/// Applies only the first SET_POS object found and activates nothing.
	/// </summary>
	public void setMeetingPos(List<Order> data) {
	  foreach (Order order in data) {
		foreach (Matching.Obj obj in order.obj) {
		  if (obj.type == (int)Gimmick.Type.SET_POS) {
			main.setMeetingPos(obj.pos, obj.rotate);
			return;
		  }
		}
	  }
  }
  }
}
