/*
 * Runs one networked enemy from start to finish: it loads its data and model, wanders, finds and
 * chases players, picks and runs attacks, takes damage, gets knocked down and dies. Setup happens
 * in steps. Awake starts wait_main, a buffered setType call loads the enemy data and then the
 * model, and start_game begins behaviour only once all three StartFlag bits have arrived. Each
 * frame, Update checks ownership and stage, then runs the current MODE through m_mode. Only the
 * client for which isMine() is true makes AI choices; it sends them to the other clients as RPCs,
 * while position and yaw travel through OnPhotonSerializeView. Nested helper classes hold target
 * tracking, line of sight, invulnerability, damage and down-gauge math, attack tables with their
 * effects, and attack choice.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ARPG.Action;
using ARPG.Action.Utility;
using ARPG.Action.Enemy;

/// <summary>
/// Photon.MonoBehaviour supplies photonView, which this class uses for ownership checks, for RPCs
/// through RPCWrapper and for streaming position.
/// </summary>
public class ActionEnemy : Photon.MonoBehaviour
{
	/*======================================================================================================================//
	//        															定数宣言													//
	//======================================================================================================================*/
	#region ENUM
	enum MODE
	{
		/// <summary>
		/// Values of the mode held in m_mode and changed through setProc. Each method named
		/// MODE_&lt;value&gt;_Proc below is the handler for the value of the same name.
		/// </summary>
		MODE_nop,
		MODE_network,
		MODE_vanish,
		MODE_special_attack,
		MODE_attack,
		MODE_wandering,
		MODE_move,
		MODE_dead,
	};

	/// <summary>
	/// Chosen per attack inside attack(). Bullet applies when the table has a bullet effect,
	/// Special when the attack type has the Forward bit, and Normal otherwise. The values are
	/// compared one at a time, never combined.
	/// </summary>
	[Flags]
	public enum AttackType
	{
		Normal	= 0,
		Special	= 1,
		Bullet	= 2
	};

	/// <summary>
	/// Bit set read from m_edata.hate. Phisical and Magical decide whether a hit without or with a
	/// skill retargets the enemy. AttackEnd makes the enemy pick a target again after each attack.
	/// Attacker, Random and Boss choose the retarget rule used in changeTarget.
	/// </summary>
	[Flags]
	public enum HateType
	{
		Phisical	= 1,
		Magical		= 2,
		AttackEnd	= 4,
		Attacker	= 8,
		Random		= 16,
		Boss		= 32
	};

	/// <summary>
	/// Bit set read from m_edata.yoroke. Guard lets the enemy block a guard-flagged hit. Phisical
	/// (value 1) is tested for near hits and for far non-physical hits, and Wand (value 4) for far
	/// physical hits. A match makes the hit stagger the enemy and cancel its attack.
	/// </summary>
	[Flags]
	public enum YorokeType
	{
		Phisical = 1,
		Magical = 2,
		Wand = 4,
		Guard = 8
	};

	[Flags]
	public enum CollisionType
	{
		Normal = 0,
		Off
	};
	[Flags]
	public enum AttackSelect
	{
		Order = 0,
		Random
	};

	/// <summary>
	/// Attack behaviour stored in EnemyAttackParam.type. Every value from Forward upward carries
	/// the 512 bit, so testing against Forward selects the special-movement branch of attack().
	/// Sequencial and CollisionSeq share the 256 bit, which makes collision windows and effects
	/// step through a sequence.
	/// </summary>
	[Flags]
	public enum SpecialAttack
	{
		Normal = 0,
		Rush		= 5,
		Rush2		= 6,
		Rush3		= 11,
		Sequencial	= 256,
		CollisionSeq = 257,
		Forward		= 512,
		Backward	= 513,
		RightLeft	= 514,
		Warp		= 515,
		Turn		= 516,
		TargetTurn	= 517,
		TargetTurn2	= 518,
		NewRush		= 519,
		NewRush2	= 520,
		Generate	= 521,
		Vanish		= 522,
		Rise		= 523,
		FallAttack	= 524,
		Fall		= 525,
	};

	/// <summary>
	/// Readiness bits merged by start_game. Waiting comes from wait_main once the stage is reached,
	/// and LoadEnd from loadMModelCB once the model is built. ActionStart comes from either of them
	/// when the action has already started, or from an outside call. Ready is all three bits, so
	/// 2|4 = 6 still waits for the 1.
	/// </summary>
	[Flags]
	public enum StartFlag
	{
		ActionStart = 0x1,
		Waiting = 0x1 << 0x1,
		LoadEnd = 0x1 << 0x2,
		Ready = 0x7,
	};
	#endregion

	public GameObject debug_name_prefab;
	/// プロパティ
	#region Property
	private static int m_enemy_count = 0;
	/// <summary>
	/// localId is -1 for generated enemies and the table id for fixed ones; uniqueId comes from a
	/// static counter that Restart resets.
	/// </summary>
	public int localId { get { return m_local_id; } }
	public int uniqueId { get { return m_unique_id; } }
	public int Stage { get { return m_stage; } }
	public int ViewID { get { return photonView.viewID; } }
	#endregion

	/*======================================================================================================================//
	//        														変数宣言													//
	//======================================================================================================================*/
	/// 定数
	#region Const
	// ダメージ計算係数
	DamageParameter dparam;
	// anim
	private string m_anim_idle = "idle";
	private string m_anim_walk = "walk";
	private string m_anim_guard = "guard";
	private string m_anim_damaged = "yarare";
	private string m_anim_dead = "die";
	private string m_anim_down = "die";
	#endregion

	/// enum
	#region Enum

	private Util.Mode<ActionEnemy, MODE> m_mode;

	#endregion

	/// フィールド変数
	#region Member

	// データ
	private GameObject	m_model;				// モデル
	private int			m_maxHP;				// 最大HP
	private int			m_HP;					// 現在のHP
	private float		m_move_speed;			// 移動速度
	/// <summary>
	/// Recomputed every Update: true only while the enemy's stage is the current one and no meeting
	/// is shown. When false, the model and collider are hidden.
	/// </summary>
	private bool		m_valid;				// 有効フラグ
	/// <summary>
	/// Set by MODE_dead_Proc on its first frame. After that, setProc ignores unforced changes and
	/// get_damaged returns at once.
	/// </summary>
	private bool		m_dead;					// 死亡開始フラグ
	private EnemyParam m_edata;					// 敵データ
	private EnemyStatus m_estatus;              // 状態異常
	private static DevParam m_devparam;
	private long		m_gacha_id;				// ドロップガチャID
	private int			m_treasure_effect;
	private bool		m_boss_effect = false;
	private AI.Type		m_AIType;				// 目標検出タイプ
	private AI			m_ai;					// 目標検出情報

	// 状態制御
	private bool		m_walking;				// 歩行中フラグ
	private bool		m_idling;				// 待機中フラグ
	private bool		m_only_myplayer = false;// 自プレイヤーのみを狙う
	private PlayerData	mPlayerData;			// ターゲット情報
	private ActionPlayer m_hate_target;			// 強制ターゲット情報
	private Quaternion	m_walk_dir;				// 歩行方向
	private bool		m_last_dir;				// 歩行方向
	private bool		m_now_rotate;			// 移動中に回転中
	private Animation	m_anim;					// アニメーション
	private bool		m_anim_end;				// アニメーション終了フラグ
	private bool		m_anim_wait_finish;		// アニメーション終了を待つフラグ
	private int			m_damagecnt;			// ダメージヒットカウンタ
	private Vector3		m_wandering_target;		// 徘徊目的地
	private bool		m_wandering;			// 徘徊中フラグ
	private bool		m_setTarget = false;	// 目的地設定フラグ
	private float		m_colliRad;
	/// <summary>
	/// Cosine threshold for the view cone in selectTargetNormal. On the controlling client,
	/// start_game replaces it with cos(find_angle / 2); for example, 90 degrees gives about 0.707.
	/// </summary>
	private float		m_search_angle = 0.7f;          // なんとなく索敵角度
	private Vector3[]	m_wandering_base = new Vector3[2];	// 基本位置
	private float		m_wandering_angle = -1;			// 徘徊角度
	/// <summary>
	/// -1 means wandering in random directions around m_wandering_base[0]. 0 or 1 means patrolling
	/// between the two base points; see setTarget and wandering_next.
	/// </summary>
	private int			m_wandering_id = -1;			// 徘徊ID
	private NavMeshAgent m_agent;					// ナビゲーションメッシュエージェント

	// ネットワーク
	private bool		m_synch_wait = true;	// 同期待ち
	private Vector3		m_synch_pos;			// 同期位置
	private Vector3		m_synch_vec;			// 同期角度
	private bool		m_synch;				// 同期開始
	private float		m_synch_next = -1f;

	// 座標
	private bool		m_started;				// 行動開始フラグ
	private bool		m_contact;				// プレイヤー距離フラグ
	private float		m_roty;					// Y座標回転角度
	private Vector3		m_rush_pos;				// 突っ込んでく座標
	private Vector3		m_addVec = Vector3.zero;// 移動力
	private Vector3		m_addRot = Vector3.zero;// 回転力
	private Vector3		m_last_pos;				// 前回の座標
	private float		m_Vy;					// Y軸速度
	/// <summary>
	/// Scaled frame time from ActionMain.getDeltaTime(), refreshed near the start of each Update.
	/// All mode handlers and timers use it.
	/// </summary>
	private float		m_delta_time = 1f;		// フレーム経過時間

	// 攻撃		
	private float		m_attackTimer = -1f;	// 攻撃時間
	/// <summary>
	/// Incremented each time an attack starts. An attack coroutine keeps its own copy and stops at
	/// its next wait once the two differ, so a newer attack ends an older one.
	/// </summary>
	private int			m_attack_id;			// 攻撃ID
	private SpecialAttack m_attack_type;		// 攻撃内容
	private AttackSelector m_attack_selector;	// 攻撃選択
	private bool		m_attacking;			// 攻撃中フラグ
	private float		m_counter_timer = -1;	// カウンタータイマー
	private bool		m_counter_attack;		// カウンター攻撃
	private AttackCollision m_atackCollision;	// 攻撃判定
	private BoxCollider m_boxCollision;			// ダメージ判定
	private CollisionChecker m_collisionChecker;// 見えるかどうかを判定する
	private CollisionStatus m_collision_status;	// コリジョンの状態
	private Vector3 m_collisionSize;			// 当たり判定サイズ
	private float		m_collision_offset_z;	// 当たり判定を前後にどれだけずらしているか
	private float		m_fire_height;			// エフェクトの発生位置の高さが当たり判定サイズのどの位置にあるか

	// 2D
	private Action2D	m_act2D;				// 2D表示情報
	private Action2DEnemyGauge m_2Dgauge;       // 2Dゲージ
	private Vector2		m_scr;					// スクリーンサイズ
	private bool		mDestroied = false;			// もう存在しない。

	// フェード
	private FadeController m_fade;				// フェード制御

	// その他
	private ActionSoundPlayer m_sound;		// 音
	private bool		m_demo;					// ボス登場演出中フラグ
	private Vector3		m_demo_p;				// 座標バックアップ
	private Quaternion	m_demo_q;				// 回転バックアップ
	private Matching.LvData m_level;			// レベル情報
	private ActionPlayer m_lastAttackPlayer;    //前回攻撃してきたプレイヤー
	private bool        m_isPlayLoop            = false;   // ループ再生中フラグ

	private RPCWrapper 	m_rpc;					// RPCラッパー
	private PhotonPlayer m_owner;				// オーナーチェック
	private int			m_stage = -1;           // 出現ステージ
	/// <summary>
	/// StartFlag bits gathered so far. start_game goes ahead only when this equals StartFlag.Ready.
	/// </summary>
	private int			m_start_flg = 0;		// 行動許可フラグ

	// 参照
	private ActionMain	m_game;					// ゲームメイン
	private Camera		m_cam;					// カメラ
	private ActionCamera m_actCam;             // カメラ制御
	private int			m_local_id = -1;		// 管理番号
	private int         m_unique_id;            // 敵の固有ID(敵リスト全体で被さらない)
	private int m_enemyType = -1;

	// ゲージ表示位置
	private Transform target_base = null;
	private float		base_offset_y = -1f;
	/// <summary>
	/// Set by debugKill and consumed at the end of the next Update, which calls death there.
	/// </summary>
	private bool		mPerformKill;

	private GameObject	mCenterParts;
	private bool		m_vibling = false;			// 震え中
	private int			m_boss_id = -1;				// ボスHPID

	#endregion

	/*======================================================================================================================//
	//!		初期化処理関係
	//======================================================================================================================*/
	#region Init

	private void initStatus()
	{
		// Picks a body joint and a row of values for the status-effect holder. The rank from
		// m_edata.boss is clamped to 0..2 and selects one row of the table below. The joint is
		// j_kao for rank 2 and j_kosi otherwise, falling back to j_kubi_b, then j_kao_mid, then
		// the model root.
		int[][] n = new int[][]
		{
			new int[] { 167, 155, 552 },
			new int[] { 312, 310, 553 },
			new int[] { 313, 311, 554 }
		};
		int t = (int)m_edata.boss;
		t = t < 0 ? 0 : t > 2 ? 2 : t;
		string j = t == 2 ? "j_kao" : "j_kosi";
		Transform tr = Utility.FindChild(m_model.transform, j);

		if (tr == null)
		{
			string[] ss = new string[] { "j_kubi_b", "j_kao_mid" };
			for (int i = 0; i < ss.Length; ++i)
			{
				tr = Utility.FindChild(m_model.transform, ss[i]);
				if(tr != null)
				{
					break;
				}
			}

			if(tr == null)
			{
				// jointが見つからなかったら モデルのtransform を渡す
				tr = m_model.transform;
			}
		}

		// EnemyStatus receives endStatusTrouble as its callback together with the chosen row.
		m_estatus = new EnemyStatus(tr, (s) =>
		{
			endStatusTrouble(s);
		}, n[t]);

		// Poison ticks run in a coroutine that lives as long as this component. It reads
		// m_estatus, so it may only start after m_estatus is built.
		this.StartCoroutine(damagePoison());
	}

	/// <summary>
	/// Runs before any setup data arrives. The static counter hands out a unique id; Restart resets
	/// that counter to 0, so ids start again from 1. The navigation agent is switched off with zero
	/// speed, and wait_main starts polling for ActionMain.
	/// </summary>
	void Awake()
	{
		/// DontDestroyの設定
		Dorbetor.Scene.DontDestroyOnLoad( gameObject );

		if( m_devparam == null )
		{
			m_devparam = new DevParam();
		}

		/// 固有ID
		m_unique_id = ++m_enemy_count; // やみくもにローカルIDを使用すると呼ばれた順に採番され、プレイヤーのIDとかぶる

		/// 敵情報更新
		m_dead = false;
		m_collisionChecker = new CollisionChecker( transform );
		m_sound = ActionSoundPlayer.get();
		m_rpc = new RPCWrapper( photonView );
		m_owner = photonView.owner;
		m_agent = GetComponent<NavMeshAgent>();
		m_agent.speed = 0.0f;
		m_agent.enabled = false;
		this.StartCoroutine( wait_main() );

		// The mode is set directly rather than through setProc, because setProc refuses changes
		// while m_synch_wait is still true.
		m_mode = new Util.Mode<ActionEnemy , MODE>( this );
		m_mode.Set( MODE.MODE_nop );
	}

	/// <summary>
	/// The box collider stays off until m_started is true; start_game switches it on.
	/// </summary>
	void Start()
	{
		setProc(MODE.MODE_nop);
		GetComponent<BoxCollider>().enabled = m_started;
		DataManager dm = DataManager.get();

		dm.LoadEffect(8);
	}

	/// <summary>
	/// Resets the static counter behind uniqueId, so ids handed out afterwards start again at 1.
	/// </summary>
	public static void Restart() { m_enemy_count = 0; }

	/// <summary>
	/// Called when ownership changes. The new controller clears m_synch_wait and starts wandering,
	/// and circle AI also restarts its strafe coroutine. Every other client forces network mode so
	/// it follows the controller's stream.
	/// </summary>
	public void restart()
	{
		if( isMine() )
		{
			m_synch_wait = false;
			start_wandering();

			if( m_AIType == AI.Type.Circle )
			{
				this.StartCoroutine( setWalkDir() );
			}
		}
		else
		{
			setProc( MODE.MODE_network , -1 , true );
		}
	}

	/// <summary>
	/// 削除
	/// </summary>
	private void destroyObject()
	{
		// PhotonNetwork.Destroy removes the object for the whole room. destroyRPC calls this only
		// on the client for which isMine() is true.
		Dorbetor.Log.landatia( " ActionEnemy.destroyObject id" + localId );

		PhotonNetwork.Destroy( gameObject );
	}

	/// <summary>
	/// ResourceManager loads the model named by m_edata.data and hands the instance to
	/// loadMModelCB.
	/// </summary>
	private void loadMModel()
	{
		ResourceManager.get().Play( m_edata.data , loadMModelCB );
	}

	/// <summary>
	/// Builds the runtime enemy once its model exists. It registers with ActionMain, parents and
	/// scales the model, and reads HP, AI, speed, animations and collider sizes from m_edata. It
	/// then creates the attack selector and the status holder, hides the model and reports LoadEnd
	/// to start_game.
	/// </summary>
	private void loadMModelCB( GameObject _obj , GameObject _prefab )
	{
		// this == null は、リソース制御をゲーム最後まで行わないため、
		// ステージ移動などによるオブジェクト削除後にしか起こりえない
		if( this == null )
		{
			// Unity's overloaded == reports a destroyed component as null, so the freshly loaded
			// instance is freed here and nothing else is built.
			GameObject.Destroy( _obj );
			return;
		}

		m_model = _obj;
		if( m_model == null )
		{
			return;
		}

		// When addEnemy returns true, the host destroys the loaded model and broadcasts
		// destroyRPC, while other clients log and keep building. Enemies whose stage is still -1
		// skip registration.
		if( m_stage >= 0 && m_game.addEnemy( m_local_id , this ,m_stage) )
		{
			if (m_game.isHost())
			{
				Dorbetor.Log.landatia(" ActionEnemy.loadMModelCB already exist -> destroy id" + localId);
				GameObject.Destroy(m_model);
				m_rpc.RPC("destroyRPC", PhotonTargets.AllBuffered);
				return;
			}
			else
			{
				Dorbetor.Log.landatia(" ActionEnemy.loadMModelCB already exist but through id" + localId);
			}
		}

		Transform t = m_model.transform;
		m_atackCollision = new AttackCollision( t , col_hit , Layer.ID.EnemyAttack , AttackCollision.Offset.None );
		t.parent = transform;
		t.localPosition = new Vector3( 0 , m_edata.model_offset_y , 0 );

		float s = m_edata.scale;
		transform.localScale = new Vector3( s , s , s );
		// The model is turned 180 degrees about y relative to the root. The scale goes on the
		// root, so the colliders and the model scale together.
		t.localRotation = Quaternion.Euler( 0 , 180 , 0 );
		m_anim = m_model.animation;

		float t0 = ActionMain.Time_realtimeSinceStartup;

		/// フェード設定
		Transform t1 = t.FindChild("polymsh");
		if (t1 != null)
		{
			Renderer r = t1.GetComponent<Renderer>();
			m_fade = new FadeController(r);

			if(m_boss_effect)	// ボス出現演出済みフラグがあったら出現させる
			{
				m_fade.cancel_fade_in();
			}
		}

		/// HP関連設定
		initTargetOffsetY(t);
		// HP scales with the level factor and is truncated, with a floor of 1. For example, hp 150
		// with level factor 1.5 gives 225, and a factor of 0 still gives 1.
		int hp = (int)(m_edata.hp * m_level.hp);
		m_HP = m_maxHP = hp > 0 ? hp : 1;

		m_AIType = (AI.Type)m_edata.ai;
		m_move_speed = m_edata.move;
		m_anim_idle	= m_edata.anim_idle;
		m_anim_walk = m_edata.anim_walk;
		m_anim_guard = m_edata.anim_guard;
		m_anim_damaged = m_edata.anim_damaged;
		m_anim_dead = m_edata.anim_dead;
		m_anim_down = m_edata.anim_down;

		// NoMove enemies get zero speed and play idle wherever walk would play, so the chase code
		// can run unchanged.
		if (m_AIType == AI.Type.NoMove)
		{
			m_move_speed = 0;
			m_anim_walk = "idle";
		}

		t0 = ActionMain.Time_realtimeSinceStartup;

		m_boxCollision = GetComponent<BoxCollider>();
		m_boxCollision.size = m_collisionSize = m_edata.collider_size;
		// The collider rests on the ground: its centre y is half its height, and its centre z
		// comes from the data.
		m_boxCollision.center = new Vector3( 0 , m_edata.collider_size.y * 0.5f , m_edata.collider_center_z );
		// m_fire_height is the scaled collider height: size.y 2 at scale 1.5 gives 3.
		// m_collision_offset_z is the unscaled distance from the root to the collider's front
		// face: depth 2 with centre z 0.5 gives 1.5.
		m_fire_height = m_edata.collider_size.y * s;
		m_collision_offset_z = m_edata.collider_size.z * 0.5f + m_edata.collider_center_z;
		m_collision_status = new CollisionStatus( m_boxCollision , m_edata.collision_type == (int) CollisionType.Normal );

		t0 = ActionMain.Time_realtimeSinceStartup;

		// When attack_select equals AttackSelect.Random, the selector starts each normal search at
		// a random index instead of just after the last one.
		bool ran = m_edata.attack_select == (int)AttackSelect.Random;
		m_attack_selector = new AttackSelector( m_local_id , m_level , m_edata.attack , ran , m_maxHP , t);

		t0 = ActionMain.Time_realtimeSinceStartup;
		initStatus();
		// The model stays hidden until start_game activates it.
		m_model.SetActive( false );

		/// 重心系パーツを発見。
		mCenterParts = null;
		// Walks the children. The first object visited becomes the centre part, and any later
		// object whose name contains j_kosi replaces it, so the last match wins.
		Utility.OperateChildren.exec( gameObject, ( obj ) =>
		{
			if (mCenterParts == null || obj.name.Contains("j_kosi"))
			{
				mCenterParts = obj;
			}
		} );

		// Reports LoadEnd, plus ActionStart when the action is already running; wait_main supplies
		// Waiting.
		int flg = (int)StartFlag.LoadEnd;

		if( ActionMain.hasStarted() == true )
		{
			flg |= (int)StartFlag.ActionStart;
		}
		start_game( flg );
	}

	/// <summary>
	/// Merges readiness bits and runs the one-time start once all three are present. Later calls
	/// return early because m_started is true, except after a boss demo left it false.
	/// </summary>
	public void start_game( int _flg = (int) StartFlag.ActionStart )
	{
		if( m_started ) { return; }

		m_act2D = Action2D.get();
		m_start_flg |= _flg;
		if( m_start_flg != (int)StartFlag.Ready ) { return; }

		if (m_model == null ) { loadMModel(); }
		enabled = true;
		GetComponent<BoxCollider>().enabled = true;
		m_model.SetActive( true );
		// During a boss demo m_started stays false, so isNotStarted keeps updates and RPCs off
		// until endBossAppear.
		m_started = ( m_demo )? false : true;

		initRotation();
		m_ai = new AI( m_AIType );
		m_attackTimer = -1f;
		m_attacking = false;
		m_scr = new Vector2( Screen.width , Screen.height );
		m_sound.Play( 10 , 0 , 1 );
		// A boss takes a boss HP bar slot, and m_boss_id then marks the enemy as a boss for
		// isBoss, OnDestroy and dispDamageRPC. Other enemies get a floating gauge, which Update
		// repositions each frame.
		if( m_edata.boss == EnemyParam.Rank.Boss )
		{
			m_boss_id = m_act2D.getBossID();
			m_act2D.enableBossHP( m_boss_id, true );
		}

		if( m_boss_id >= 0 )
		{
			if (m_act2D != null)
			{
				m_act2D.setBossHP(m_boss_id, m_HP, m_maxHP);
			}
		}
		else
		{
			m_2Dgauge = m_game.getEnemyGauge();
			m_2Dgauge.setAttribute( m_edata.attw );
			m_2Dgauge.setMaxHP( m_maxHP );
		}

		if( isMine() )
		{
			m_synch_wait = false;
			// Only the controlling client turns the data view angle, given in degrees, into a
			// cosine. For example, find_angle 120 gives cos 60 degrees = 0.5.
			m_search_angle = Mathf.Cos( m_edata.find_angle * Mathf.Deg2Rad / 2 );

			start_wandering();
			if( m_AIType == AI.Type.Circle )
			{
				this.StartCoroutine( setWalkDir() );
			}
		}
		else
		{
			setProc( MODE.MODE_network , -1 , true );
		}

		if( mPlayerData.Valid )
		{
			transform.LookAt( mPlayerData.Pos );
		}

		// On a stage that is already cleared, the enemy is turned round, given one update and
		// killed at once, so it goes through the normal death path.
		if( m_game.isCleared() )
		{
			transform.Rotate( 0 , 180 , 0 );
			m_roty = transform.rotation.eulerAngles.y;
			
			Update();
			death( true );
		}

		// Runs for the life of the component and checks once a second that the enemy is still on
		// the ground.
		StartCoroutine( checkOnTheGround() );
	}

	/// <summary>
	/// Returns true while the enemy must not act: before it has started, or during the boss demo.
	/// When chk_bossdead is set, it is also true after the boss has died. Update passes false so
	/// that dying enemies keep running their modes after a boss death; the RPC handlers pass true.
	/// </summary>
	bool isNotStarted(bool chk_bossdead = true )
	{
		bool isStart = false;
		if( !m_started || m_demo ) { isStart = true; }
		if( chk_bossdead && m_game != null && m_game.BossDead ) { isStart = true; }
		return isStart;
	}
	#endregion

	/*======================================================================================================================//
	//!		更新処理
	//======================================================================================================================*/

	//!	オーナー切断処理
	private void Update()
	{
		//!	オーナーチェック
		if( (object) m_owner != (object) photonView.owner )
		{
			// The owner has changed. The comparison above is cast to object so it tests identity,
			// and restart rebuilds the state for the new owner.
			m_owner = photonView.owner;
			restart();
		}

		if( m_game != null )
		{
			// When the player is on another stage and transferOwner succeeds, this client gives up
			// control and follows the stream.
			if( m_game.getStage() != m_stage && isMine() && m_game.transferOwner( photonView , m_stage ) )
			{
				setProc( MODE.MODE_network , -1 , true );
			}
		}

		// Nothing below runs before start, during the demo, or while the game is retired or
		// paused; timers do not advance then either.
		if( isNotStarted( false ) ) { return; }
		if( m_game.isRetired() || m_game.isPaused() ) { return; }

		bool m;
		int st = m_game.getStage();
		m = m_valid;
		// Model and collider visibility follow m_valid every frame.
		m_valid = ( st == m_stage && !m_game.Meeting ) ? true : false;
		m_model.SetActive( m_valid );
		m_boxCollision.enabled = m_valid;
		if( m_valid )
		{
			if( !m_collision_status.Started )
			{
				m_collision_status.start();
			}

			// On the frame the enemy becomes valid again, an HP of zero left over from while it
			// was hidden is turned into a death.
			if( !m && m_valid )
			{
				// 入る前に死んでたら、存在しなかったことにする（入らないようにしているけど念のため）
				if (m_HP <= 0)
				{
					death(true);
				}
			}
		}

		// Rotation is rebuilt from m_roty every frame. Code that wants a turn to last must write
		// m_roty, not only transform.rotation.
		transform.rotation = Quaternion.Euler( 0 , m_roty , 0 );

		// m_attackTimer counts down with no floor, and a negative value means an attack may start.
		// When a counter timer set in get_damaged runs out, m_counter_attack is raised and the
		// attack timer is zeroed, so the next move check starts a counter attack.
		m_delta_time = m_game.getDeltaTime();
		m_attackTimer -= m_delta_time;
		if( m_counter_timer >= 0 )
		{
			m_counter_timer -= m_delta_time;
			if( m_counter_timer < 0 )
			{
				m_counter_attack = true;
				m_attackTimer = 0;
			}
		}
		// With no valid target, the enemy searches every frame using the start distance and the
		// view cone.
		if (!mPlayerData.Valid)
		{
			selectTargetNormal(m_edata.start_dist, m_search_angle, true);
		}

		// Clears the line-of-sight cache so that MODE_move_Proc casts its ray again this frame.
		m_collisionChecker.update();
		m_estatus.update();

		m_mode.Proc();
		if(m_fade != null) m_fade.update( m_delta_time );

		Vector3 p = transform.position;
		// Anything below ground is lifted to y 0 before the position is stored as m_last_pos,
		// which MODE_nop_Proc uses to push the enemy back out of walls.
		if( transform.position.y < 0 )								//調整 地面より下だったら地面まで戻す
		{
			p.y = 0; transform.position = p;
		}
		m_last_pos = p;

		// The gauge follows a point at the enemy's x and z and at the data height hpb_vpos,
		// converted to screen space.
		if( m_actCam != null && m_2Dgauge != null && m_2Dgauge.isActive() )
		{
			p.y = m_edata.hpb_vpos;
			m_2Dgauge.transform.position = m_actCam.worldTo2d( p );
		}

		if( mPerformKill )
		{
			mPerformKill = false;
			Dorbetor.Log.landatia( " ActionEnemy.Update performKill" );
			death( true );
		}
	}

	/// <summary>
	/// Changes the mode only while the enemy is synched and alive, unless _force is set. A
	/// non-negative _t also resets m_attackTimer; for example, setProc(MODE_move, 0.1f) starts
	/// moving and allows an attack 0.1 seconds later.
	/// </summary>
	private void setProc( MODE mode , float _t = -1, bool _force = false )
	{
		if( ( !m_synch_wait && !m_dead ) || _force )
		{
			m_mode.Set( mode );
			if( _t >= 0 )
			{
				m_attackTimer = _t;
			}
		}
	}

	/*======================================================================================================================//
	 //!     ターゲットの設定
    //！    ここでのplayerは動かしてるテレビバンとかではなくアクションプレイヤーです
	//======================================================================================================================*/

	private void setTargetPlayer(ActionPlayer _ap )
	{
		// A request for the current target is dropped, so no RPC is sent when nothing changed.
		if( mPlayerData.equal(_ap) )
		{
			return;
		}

		if( m_only_myplayer && !_ap.isMyPlayer() )
		{
			return;
		}

		// A null player becomes an empty id, which receivers treat as clearing the target. The
		// change is applied locally first, then sent to the other clients.
		string id = (_ap == null) ? string.Empty : _ap.getUserId();
		setTargetPlayerRPC( id );
		m_rpc.RPC("setTargetPlayerRPC", PhotonTargets.Others, id );
	}

	/// <summary>
	/// Resolves the id through ActionMain. When the player is found, the AI starts tracking its
	/// transform; an empty or unknown id sends the enemy back to wandering.
	/// </summary>
	[RPC]
	private void setTargetPlayerRPC( string _id )
	{
		if( isNotStarted(true) ) { return; }

		ActionPlayer player = string.IsNullOrEmpty( _id ) ? null : m_game.getPlayer( _id );
		mPlayerData.set( player );

		if( player != null )
		{
			if( m_ai != null )
			{
				m_ai.setPlayer( mPlayerData.Trans );
			}
		}
		else
		{
			start_wandering();
		}
	}

	/// <summary>
	/// Returns the nearest valid player on this stage inside _min and the view cone, or the forced
	/// hate target if one is set; with _select it also makes that player the target. _min shrinks
	/// to each hit's distance, so later players must be closer. Within 2 units the cone widens to
	/// cos -0.5. Example with _min 10 and _cos 0.7: a player at 6 with dot 0.8 is taken and _min
	/// becomes 6; one at 1.5 with dot -0.3 passes -0.5 and replaces it.
	/// </summary>
	private ActionPlayer selectTargetNormal( float _min , float _cos , bool _select = true )
	{
		if (m_hate_target != null)
		{
			setTargetPlayer(m_hate_target);
			return m_hate_target;
		}

		List<ActionPlayer> al = m_game.getPlayers( m_stage );
		ActionPlayer player = null;
		Vector3 pos = transform.position;
		Vector3 f = Utility.rotateVector( Vector3.forward , transform.rotation );
		for( int n = al.Count , i = 0; i < n; i++ )
		{
			ActionPlayer ap = al[i];
			if( ap != null && ap.isValid(m_stage) )
			{
				if( m_only_myplayer && !ap.isMyPlayer() )
				{
					continue;
				}

				Vector3 v = ap.transform.position - pos;
				float d = v.magnitude;
				if( d < _min )
				{
					v.Normalize();
					float dot = Vector3.Dot( v , f );
					float cos = d < 2 ? -0.5f : _cos;
					if( dot > cos )
					{
						player = ap;
						_min = d;
					}
				}
			}
		}

		if (_select && player != null) { setTargetPlayer(player); }

		return player;
	}

	/// <summary>
	/// Used by the Random hate rule. Chooses uniformly among valid players closer than start_dist,
	/// with no view cone. With nobody in range, the target is left unchanged.
	/// </summary>
	private void selectTargetRandom()
	{
		if( m_hate_target != null )
		{
			setTargetPlayer( m_hate_target );
			return;
		}

		float _min = m_edata.start_dist;
		List<ActionPlayer> al = m_game.getPlayers( m_stage );
		List<ActionPlayer> alt = new List<ActionPlayer>();
		Vector3 pos = transform.position;
		for( int n = al.Count , i = 0; i < n; i++ )
		{
			ActionPlayer ap = al[i];
			if( ap != null && ap.isValid(m_stage) )
			{
				float d = Vector3.Distance( ap.transform.position , pos );
				if( d < _min )
				{
					alt.Add( ap );
				}
			}
		}

		/// 距離内のプレイヤーからランダムで1人を選ぶ。
		int num = alt.Count;
		if( num > 0 )
		{
			int rnd = UnityEngine.Random.Range( 0 , num );
			ActionPlayer ap = alt[ rnd ];

			setTargetPlayer( ap );
		}
	}

	/// <summary>
	/// Sets a forced target that every selection method returns first. Only the controlling client
	/// sends the change.
	/// </summary>
	public void testTarget( ActionPlayer _ap )
	{
        m_hate_target = _ap;
        if (isMine())
            setTargetPlayer(_ap);
	}

	/*======================================================================================================================//
	//!		モデルの再設定
	//======================================================================================================================*/
	public void setType( int _id , int _stg , int _gen = 0 )
	{
		// Sent buffered to all clients, so players who join later also receive the type and build
		// the same enemy.
		Dorbetor.Log.landatia( " ActionEnemy.setType id" + _id + " stg" + _stg + " gen" + _gen );
		m_rpc.RPC( "setTypeRPC" , PhotonTargets.AllBuffered , _id , _stg , _gen );
	}

	/// <summary>
	/// Loading has to wait for stage data, so it runs as a coroutine.
	/// </summary>
	[RPC]
	public void setTypeRPC( int _id , int _stg , int _gen )
	{
		Dorbetor.Log.landatia( " ActionEnemy.setTypeRPC id" + _id + " stg" + _stg + " gen" + _gen );

		StartCoroutine( setTypeCoroutine( _id , _stg , _gen ) );
	}

	/// <summary>
	/// 敵を削除する
	/// </summary>
	public void destroyEnemy()
	{
		// mDestroied makes repeated calls send only one buffered destroyRPC.
		if (!mDestroied)
		{
			mDestroied = true;
			m_rpc.RPC("destroyRPC", PhotonTargets.AllBuffered);
		}
	}

	/// <summary>
	/// Every client receives this, but only the controlling one removes the networked object.
	/// </summary>
	[RPC]
	private void destroyRPC()
	{
		Dorbetor.Log.landatia(" ActionEnemy.destroyRPC id" + localId);

		if (isMine())
		{
			destroyObject();
		}
	}

	/// <summary>
	/// Loads the data for this enemy. _gen 0 means a fixed stage enemy whose _id is its local id;
	/// _gen above 0 means a generated one, which keeps local id -1 and reads generator data. It
	/// waits each frame until ActionMain exists and the stage data has loaded. It then preloads
	/// effects, builds DamageParameter and target tracking, and loads the model.
	/// </summary>
	private IEnumerator setTypeCoroutine( int _id , int _stg , int _gen )
	{
		/// 固定IDの場合のみローカルIDに値を代入
		m_local_id = ( _gen > 0 )? -1 : _id;
		m_stage = _stg;

		/// ロード待ち
		while( m_game == null || m_game.loadingStageData() )
		{
			yield return 0;
		}

		DataManager dm = DataManager.get();

		/// 敵の元データ取得
		if( _gen == 0 )
		{
			Matching.Obj obj = m_game.getEnemyData( _id );
			m_edata = obj.enemy;
			m_level = obj.lvData;
			m_gacha_id = obj.gacha;
			m_treasure_effect = (obj.effect == null) ? 0 : obj.effect.id;
		}
		else
		{
			ActionMain.EnemyGenerator eg = m_game.getEnemyGenerateData( _id , _gen );
			m_edata = eg.enemy;
			m_level = eg.level;
			m_gacha_id = 0;
			m_treasure_effect = 0;

			// トゲゲゲはエフェクトを予めロードしておく
			// ViewIdが変わるのでエフェクトが生成時にまた再ロードされる。
			// 他の敵もそーかも知れんけど、一旦はパフォーマンス最悪だった、トゲゲゲのみ対処します。
			int MAX_EFFECT = 5;
			// For generated enemies, every effect slot of every attack (five per attack) is
			// preloaded when it has a positive id, so spawning does not load them later.
			foreach(EnemyAttackParam e in m_edata.attack)
			{
				for(int i=0; i < MAX_EFFECT; i++)
				{
					EnemyAttackParam.EffectData ef = e.effect((EnemyAttackParam.EffectType)i);
					if( ef != null && ef.effect != null && ef.effect.id > 0 )
					{
						dm.LoadEffect( ef.effect.id );
					}
				}
			}
			
		}
		m_enemyType = m_edata.id;

		if( m_edata.down_effect != null )
		{
			dm.LoadEffect( m_edata.down_effect.id );
		}

		// The down threshold uses the level HP factor looked up by _id in the fixed-enemy table.
		dparam = new DamageParameter( m_edata , m_game.getEnemyData( _id ).lvData.hp );

		mPlayerData.init( m_stage , m_edata.miss_time );
		// A boss in single play only ever targets the local player.
		m_only_myplayer = m_edata.boss == EnemyParam.Rank.Boss && !m_game.Multiplay;

		loadMModel();
		yield break;
	}

	/*======================================================================================================================//
	//!		ユーティリティ系
	//======================================================================================================================*/
	#region Util
	private void initRotation( bool _boss_appear = false )
	{
		// With _boss_appear, the enemy first turns fully toward the target. In both cases m_roty
		// is resynced from the transform so Update does not undo the turn.
		if( _boss_appear ) { setRotation( true ); }

		Vector3 v = transform.rotation.eulerAngles;
		m_roty = v.y;
	}

	/// <summary>
	/// Switches wandering to a two-point patrol between the current base and _v. With the id set to
	/// 0, wandering_next advances it to 1, so the first leg heads to _v.
	/// </summary>
	public void setTarget( Vector3 _v )
	{
		m_wandering_base[1] = _v;
		m_wandering_id = 0;
		wandering_next();
	}

	/// <summary>
	/// Plays _key with a crossfade, or queues it while m_anim_wait_finish is set. Clips with
	/// Default wrap are switched to ClampForever so they hold their last frame. _break latches
	/// m_anim_end, after which every later request is ignored; deathRPC uses this so nothing
	/// overrides the dying animation.
	/// </summary>
	private void animPlay( string _key , float _blend, bool _break = false )
	{
		if( m_anim_wait_finish )
		{
			animCrossFadeQueued( _key , _blend );
			return;
		}

		if( !m_anim_end && m_anim != null )
		{
			AnimationState a = m_anim[_key];
			WrapMode w = a.wrapMode;
			if( w == WrapMode.Default )
			{
				a.wrapMode = WrapMode.ClampForever;
			}
			m_anim.CrossFade( _key , _blend );
			m_anim_end = _break;
		}
	}

	/// <summary>
	/// Restarts _key from the beginning without blending, as with the guard pose on every blocked
	/// hit. It is still ignored after the death latch.
	/// </summary>
	private void animPlayForce( string _key )
	{
		if( !m_anim_end && m_anim != null )
		{
			m_anim.Stop( _key );
			m_anim.Play( _key );
		}
	}

	/// <summary>
	/// 高度なアニメ再生
	/// ・ループ中は切り替えない。
	/// ・ループアニメはすぐに切り替わる
	/// ・ループでないアニメはひと段落してから
	/// </summary>
	/// <param name="_key"></param>
	/// <param name="_blend"></param>
	private void animCrossFadeQueued( string _key , float _blend )
	{
		// Clears the wait flag that a guard sets, so only one request is queued per guard.
		m_anim_wait_finish = false;
		if( !m_anim_end && m_anim != null )
		{
			foreach( AnimationState asp in m_anim )
			{
				if( m_anim.IsPlaying( asp.name ) )
				{
					WrapMode wm = asp.wrapMode;
					if( wm == WrapMode.Loop )
					{
						animPlay( _key , _blend , false );
						return;
					}
					break;
				}
			}

			AnimationState t = m_anim[_key];
			WrapMode w = t.wrapMode;
			if( w == WrapMode.Default )
			{
				t.wrapMode = WrapMode.ClampForever;
			}
			m_anim.CrossFadeQueued(_key, _blend);
		}
	}

	/// <summary>
	/// Plays locally and sends an RPC so every client switches to idle. _queued lets a running
	/// one-shot animation finish first.
	/// </summary>
	private void animStartIdle( bool _queued = false )
	{
		animStartIdleRPC( _queued );
		m_rpc.RPC( "animStartIdleRPC" , PhotonTargets.Others , _queued );
	}
	[RPC]
	private void animStartIdleRPC( bool _queued )
	{
		// Ignored while stiff, so the stiffness pose stays.
		if( isNotStarted(true) || m_estatus.Down.Stiff ) { return; }

		if( _queued ) { animCrossFadeQueued( m_anim_idle, 0.5f); }
		else animPlay( m_anim_idle , 0.5f );
		m_walking = false;
		m_idling = true;
	}

	/// <summary>
	/// Also stops strafe rotation, so circle AI picks a new side later.
	/// </summary>
	private void animStartWalk()
	{
		animStartWalkRPC();
		m_rpc.RPC( "animStartWalkRPC" , PhotonTargets.Others );
	}
	[RPC]
	private void animStartWalkRPC()
	{
		if( isNotStarted(true) ) { return; }

		animPlay( m_anim_walk , 0.2f);
		m_walking = true;
		m_idling = false;
		m_now_rotate = false;
	}

	/// <summary>
	/// Matches the walk cycle to ground speed: speed = move_speed * _rate / (move_anim_distance *
	/// scale / clip length). For example, speed 1, rate 6, distance 2, scale 1.5 and length 1 give
	/// 6 / 3 = 2. With move_anim_distance 0 or less, the speed is left alone.
	/// </summary>
	private void updateWalkAnimSpeed( float _rate )
	{
		if( m_edata.move_anim_distance > 0 )
		{
			AnimationState asp = m_anim[ m_anim_walk ];
			asp.speed = ( m_move_speed * _rate ) / ( m_edata.move_anim_distance * m_edata.scale / asp.length );
		}
	}

	/// <summary>
	/// Receiving end of animation broadcasts. Skipped once the enemy is dead, so the dying clip is
	/// kept.
	/// </summary>
	[RPC]
	private void playAnimRPC(string _key, float _blend )
	{
		if( isNotStarted(true) ) { return; }

		if( !m_dead )
		{
			animPlay( _key , _blend );
		}
	}

	/// <summary>
	/// 最初に同期が終わるまで待つ
	/// </summary>
	/// <returns></returns>
	private IEnumerator wait_main()
	{
		// Polls each frame until ActionMain exists, then registers with it. It then waits until
		// setType has set a stage and the game has reached that stage before reporting Waiting.
		// The enemy count and camera references are filled only after that.
		while( m_game == null )
		{
			yield return 0;
			m_game = ActionMain.getInstance();
		}
		m_game.Entry( gameObject );

		while( m_stage < 0 || m_game.getStage() < m_stage )
		{
			yield return 0;
		}

		int flg = (int) StartFlag.Waiting;
		if( ActionMain.hasStarted() == true )
		{
			flg |= (int) StartFlag.ActionStart;
		}
		start_game( flg );

		m_game.setEnemyNum( m_enemy_count );
		GameObject mc = GameObject.FindWithTag( "MainCamera" );
		m_cam = mc.GetComponent<Camera>();
		m_actCam = mc.GetComponent<ActionCamera>();
	}

	/// <summary>
	/// プレイヤーの方をみる
	/// </summary>
	/// <param name="_once"></param>
	private void setRotation( bool _once = false )
	{
		// Does nothing without a valid target.
		if( mPlayerData.Valid )
		{
			Vector3 v = mPlayerData.Pos - transform.position;
			setRotation( v , _once );
		}
	}

	[RPC]
	private void synchPositionRPC( Vector3 _pos , float _ry )
	{
	}

	/// <summary>
	/// ベクトルの方向に回転
	/// </summary>
	/// <param name="_target_vec"></param>
	/// <param name="_once"></param>
	private void setRotation( Vector3 _target_vec , bool _once = false )
	{
		// Turns about y toward _target_vec by the signed angle difference, scaled by m_edata.turn
		// on each call unless _once is set. For example, a 90 degree gap with turn 0.1 turns 9
		// degrees this frame. Stiff enemies do not turn.
		if( m_estatus == null || m_estatus.Down.Stiff ) { return; }

		float ry = Quaternion.LookRotation( _target_vec ).eulerAngles.y;
		float a = adjustAngle(ry - transform.rotation.eulerAngles.y);
		if( !_once ) { a *= m_edata.turn; }
		transform.Rotate( Vector3.up , a );
		m_roty = transform.rotation.eulerAngles.y;
	}

	/// <summary>
	/// Wraps a difference into -180..180 so turns take the short way: 350 becomes -10, and -270
	/// becomes 90. Only one wrap is applied, so inputs are expected within -360..360.
	/// </summary>
	private float adjustAngle( float _r )
	{
		if( _r > 180 ) { _r -= 360; }
		if( _r < -180 ) { _r += 360; }
		return _r;
	}

	/// <summary>
	/// Circle AI strafing. Every 1 to 3 seconds it rerolls the strafe side, but only while in
	/// contact and not in the demo, attacking, stiff or downed. The first reroll is forced.
	/// </summary>
	private IEnumerator setWalkDir()
	{
		bool first = true;
		while( true )
		{
			if( m_contact && !m_demo && !m_attacking && !m_estatus.Down.Stiff && !dparam.isDowned() )
			{
				resetWalkDir( first );
				first = false;
			}
			float t =  1 + UnityEngine.Random.value * 2;
			yield return new WaitForSeconds( t );
		}
	}

	/// <summary>
	/// Picks left or right at random. The side changes only when forced or when the pick differs
	/// from the last side, so a same-side pick keeps the current walk. Left uses walk_l and -90
	/// degrees, right uses walk_r and +90, which turns the chase direction sideways in
	/// MODE_move_Proc.
	/// </summary>
	private void resetWalkDir( bool _force )
	{
		bool bl = UnityEngine.Random.value < 0.5f;
		if( _force || bl != m_last_dir )
		{
			string s = bl ? "walk_l" : "walk_r";
			float f = bl ? -90 : 90;

			m_walk_dir = Quaternion.Euler( 0 , f , 0 );
			playAnimRPC( s , 0.2f );
			m_rpc.RPC( "playAnimRPC" , PhotonTargets.Others , s , 0.2f );

			m_last_dir = bl;
			m_now_rotate = true;
		}
	}
	#endregion

	/*======================================================================================================================//
	//!		標準コールバック
	//======================================================================================================================*/
	private void OnDestroy()
	{
		Dorbetor.Log.landatia( " ActionEnemy.OnDestroy id" + localId );

		m_atackCollision = null;
		// Frees the boss HP slot or the floating gauge and unregisters from ActionMain. This runs
		// on every client when the object goes away.
		if( m_boss_id >= 0 )
		{
			m_act2D.enableBossHP( m_boss_id , false );
		}

		if( m_2Dgauge != null )
		{
			Destroy( m_2Dgauge.gameObject );
		}

		if (m_game != null)
		{
			m_game.removeEnemy(this, m_stage);
		}
	}

	/// <summary>
	/// Retargets after a hit, and the forced hate target always wins. Otherwise only the Boss,
	/// Attacker and Random bits count, and they must match exactly. Attacker targets the hitter,
	/// Random picks at random, and Boss keeps the current target. Any other value, including none
	/// or a mix such as Attacker|Random = 24, falls back to nearest-in-cone.
	/// </summary>
	private void changeTarget( ActionPlayer _ap )
	{
		if (m_hate_target != null)
		{
			setTargetPlayer(m_hate_target);
			return;
		}

		int forced = (int)HateType.Boss | (int)HateType.Attacker | (int)HateType.Random;
		HateType type = (HateType)( m_edata.hate & forced );

		if( type == HateType.Attacker )
		{
			setTargetPlayer( _ap );
		}
		else if( type == HateType.Random )
		{
			selectTargetRandom();
		}
		else if( type != HateType.Boss )
		{
			selectTargetNormal( m_edata.start_dist , m_search_angle );
		}
	}

	/*======================================================================================================================//
	//!		外部呼び出しコールバック
	//======================================================================================================================*/
	/// <summary>
	/// 攻撃開始時にEnemyAnimationEventから呼ばれる
	/// </summary>
	public void attack_start()
	{
	}

	/// <summary>
	/// 攻撃終了時にEnemyAnimationEventから呼ばれる
	/// </summary>
	public void attack_end()
	{
	}

	/// <summary>
	/// Remembers the attacker for 0.3 seconds, then clears it.
	/// </summary>
	private IEnumerator lastAttackPlayer( ActionPlayer _ap )
	{
		m_lastAttackPlayer = _ap;
		yield return new WaitForSeconds( 0.3f );
		m_lastAttackPlayer = null;
	}

	/// <summary>
	/// Handles a player hit in order. It wakes the enemy from wandering, drops repeated hits from
	/// the same attack collider, and checks invulnerability and guard. It then computes damage with
	/// weapon and guard scaling, may cancel the current attack, and applies the HP loss. Status
	/// effects, retargeting, the down gauge, counter setup and knockback follow. Each visible
	/// result is applied locally and sent to the other clients as an RPC.
	/// </summary>
	public void get_damaged( ActionPlayer.AttackData _ad )
	{
		//!	既に死んでいたら弾く
		if( m_dead || m_edata == null ) { return; }

		//!	ゲーム終了後弾く
		if (m_game != null && m_game.isTimeup()) { return; }

		// A hit while wandering starts the chase with a fresh attack timer and a target chosen by
		// the hate rule.
		if( m_wandering )
		{
			start_move(true);
			changeTarget( _ad.player );
		}

		/// ここから物理挙動
		// 再判定を弾く
		if( ActionMain.getInstance().checkAttackCollision( _ad.player_unique_id , _ad.player_attack_id , m_unique_id , _ad.collider ) )
		{
			return;
		}

		// attackデータの追加
		ActionMain.getInstance().addAttackCollision( _ad.player_unique_id , _ad.player_attack_id , m_unique_id , _ad.collider );

		Vector3 v = _ad.vec;
		if( ( m_edata.hate & (int)HateType.AttackEnd ) == 0 )
		{
			transform.rotation.SetLookRotation( -v );
		}
		//!	ヒット時のエフェクト位置調整
		Vector3 epos = transform.position - v;
		epos.y += 1;

		// Under full invulnerability (the Perfect collision state), the hit only shows a deflect
		// effect when visible and deals nothing.
		DataManager dm = DataManager.get();

		//attackType判定ここから
		if( m_collision_status.NoDamage )
		{
			if( m_valid )
			{
				dm.PlayEffect( 8 , epos , default(Quaternion) , null );
			}
			return;
		}

		bool yor1 = ( m_edata.yoroke & (int)YorokeType.Guard ) != 0;
		const int flagBit = 4;
		// Picks which stagger bit applies: near hits test bit 1, far physical hits test bit 4, and
		// far non-physical hits test bit 1 again.
		int on = ( _ad.Near )? 1 : (_ad.Physical)? flagBit : 1;
		bool yor2 = ( m_edata.yoroke & on ) != 0;
		int oh = ( !_ad.Near )? 2 : 1;
		bool hate = ( m_edata.hate & oh ) != 0;
		bool gd = _ad.guard;

		bool down = dparam.isDowned();

		//!	ガード演出
		bool guarded = false;
		// A guard needs the Guard bit and a guard-flagged hit, with the enemy not attacking, stiff
		// or downed. It pushes the enemy back by v * 200, forces the guard pose, and makes the
		// next animation wait for the pose to end.
		if( yor1 && !m_attacking && gd && !m_estatus.Down.Stiff && !down )
		{
			if( m_valid )
			{
				dm.PlayEffect( 8 , epos , default(Quaternion) , null );
				_ad.player.playGuardSe();
			}

			Vector3 addvec = v * 200;
			animPlayForce( m_anim_guard );
			m_anim_wait_finish = true;
			resetAnim();
			addForce( addvec );

			guarded = true;
		}

		//!	ダメージ計算
		bool attacking = m_attacking;
		// r is dparam's shared DamageResult and is scaled in place below.
		DamageResult r = dparam.getDamageValue( _ad , m_estatus.Down );
		// Weapon resistance uses the hammer, shock stick or sword factor. Far non-physical hits
		// use the stick factor.
		float adjust = ( _ad.player.WeaponType == Weapon.Hammer )? m_edata.def_hammer:
			( _ad.player.WeaponType == Weapon.ShockStick )? m_edata.def_stick:m_edata.def_sword;

		if( !_ad.Physical && !_ad.Near ) { adjust = m_edata.def_stick; }	//スティック攻撃でも特殊は遠距離判定になるため、要修正

		// Example: val 100 and add 20 with factor 0.5 become 50 and 10. A guard then keeps a
		// tenth, 5 and 1, and drops the critical. The casts truncate, so small values can reach 0,
		// after which val is raised to 1.
		r.m_val = (int) ( r.m_val * adjust );
		r.m_add = (int) ( r.m_add * adjust );

		if( guarded )
		{
			r.m_val = (int) ( r.m_val * 0.1f );
			r.m_add = (int) ( r.m_add * 0.1f );
			r.m_critical = false;
		}
		//!	最低1ダメージは保証
		if( r.m_val < 1 ) { r.m_val = 1; }
		// Auto play multiplies the base part by ten, after the minimum has been applied.
		if( Singleton<UserStatus>.GetInstance().AutoPlay )
		{
			r.m_val *= 10;
		}

		int amount = r.m_val + r.m_add;
		Dorbetor.Log.d( "ダメージ量:" + amount + " (" + r.m_val + "+" + r.m_add + ")x" + adjust );

		//!	キャンセル処理
		if( !guarded )	//ガード成功時はキャンセルしない
		{
			// An unguarded hit cancels the attack in two cases: the enemy is in the normal
			// collision state and this hit type staggers it, or it is counter-attacking and the
			// total beats guard_lv.
			if( ( m_collision_status.Normal && yor2 ) || ( m_counter_attack && amount > m_edata.guard_lv ) )
			{
				cancel_attack( true );
			}
		}

		// Already dead: nothing more happens after the attack cancel.
		if( m_HP <= 0 ) { return; }
		Vector3 fp = epos; //ヒット時のエフェクト位置調整
		Vector3 from = _ad.player.transform.position;
		from.y++;
		RaycastHit rt = new RaycastHit();
		// The effect point is where a ray from the attacker, raised one unit, along the hit
		// direction meets layers in the mask. With no hit it stays at the point behind the enemy
		// computed above.
		if( Physics.Raycast( from , v , out rt , 100 , 0x20200 ) )
		{
			fp = rt.point;
		}

		// A resistance factor below 1 shows a resist effect and plays the guard sound, but still
		// deals the reduced damage.
		if( !guarded && adjust < 1 )
		{
			dm.PlayEffect( 1205 , fp , default(Quaternion) , null );
			_ad.player.playGuardSe();
		}

		// no_damage suppresses the hit sound, hit stop and knockback pushes. HP still drops below
		// whenever the amount is positive.
		bool no_damage = guarded || adjust < 1;

		if( !no_damage )
		{
			_ad.player.playHitSe();
			if( _ad.player.isMyPlayer() )  // ヒットストップは自分のプレイヤーのみに限定する。
			{
				_ad.PlayHitEffect(fp);
			}
		}

		if( amount > 0 )
		{
			Dorbetor.Log.landatia
			(
				" ActionEnemy.get_damaged " + ( r.m_val + r.m_add ) + " id" + localId
			);

			// Returns true on a kill. Non-boss enemies are then thrown by force_dead along the
			// hit, and nothing after this runs.
			if( damageHP( r.m_val , r.m_add , (int) r.m_attr , r.m_critical , r.m_spatk , _ad ) )
			{
				if( m_edata.boss != EnemyParam.Rank.Boss && !no_damage )
				{
					addForce( v * m_devparam.force_dead );
				}

				if( m_valid )
				{
					dm.PlayEffect( 556 , fp , default(Quaternion) , null );
				}

				return;
			}
		}
		if( guarded ) { return; }

		EnemyStatus.Parameter[] t = _ad.status;
		Vector3 vv = v * _ad.force;
		float dt = -1;

		//!	ぶっ飛ばしタイプ
		if( m_edata.boss == EnemyParam.Rank.Boss )
		{
			// Bosses get scaled knockback and never receive status effects from hits.
			vv *= m_devparam.force_boss;
		}
		else
		{
			if( t != null )
			{
				// If the first status is E_Down, its rate is rolled to set a down time dt.
				// Otherwise, when the enemy is not downed, the statuses are tried in order with
				// its stiff or poison rate and time factors. The first one EnemyStatus accepts is
				// sent to the other clients, and stiffness ends the hit there with knockback.
				EnemyStatus.Parameter e = t[0];
				if( e.status == Define.StatusTrouble.E_Down )
				{
					if( UnityEngine.Random.value < e.rate ) { dt = e.time; }
				}
				else if( !down )
				{
					e = null;
					foreach( EnemyStatus.Parameter p in t )
					{
						float r1 = p.status == Define.StatusTrouble.Stiff ?
							m_edata.stiff_rate : p.status == Define.StatusTrouble.Poison ?
							m_edata.poison_rate : 1;
						float r2 = p.status == Define.StatusTrouble.Stiff ?
							m_edata.stiff_time : p.status == Define.StatusTrouble.Poison ?
							m_edata.poison_time : 1;
						if( m_estatus.set( p , r1 , r2 ) )
						{
							e = p;
							break;
						}
					}

					if( e != null )
					{
						m_rpc.RPC( "statusRPC" , PhotonTargets.Others , (int) e.status , e.time , e.data );
						if( e.status == Define.StatusTrouble.Stiff )
						{
							startStiff();
							addForce( vv );
							return;
						}
					}
				}
			}
		}

		//!	ヘイト変更
		if( ( ( m_edata.hate & 1 ) != 0 && _ad.skill == null ) || ( ( m_edata.hate & 2 ) != 0 && _ad.skill != null ) )
		{
			// Hate bit 1 retargets on hits without a skill; bit 2 retargets on hits with one.
			changeTarget( _ad.player );
		}

		// ダウン状態になっていたら
		if( down )
		{
			// Already downed: the enemy only shakes, and the down gauge does not grow.
			animDamagedRPC( vv , true , true );
			m_rpc.RPC( "animDamagedRPC" , PhotonTargets.Others , vv , true , true );
			return;
		}

		//!	ダウンチェック
		bool is_down =  dparam.addDamage(amount) ;
		//!	スキルダウン
		if( !m_counter_attack )
		{
			// A successful E_Down roll can also force a down, with chance skill_down_rate, except
			// during a counter attack.
			bool is_skdown = ( dt > 0 && UnityEngine.Random.value < m_edata.skill_down_rate );
			is_down |= is_skdown;
		}

		// Under half invulnerability or during a counter attack, the hit only shakes the enemy.
		if( !is_down )
		{
			//!	全身コリジョン反応
			// 攻撃に当たり判定があるので、ダメージアニメがおかしくなったので修正
			if( !m_collision_status.Normal )
			{
				animDamagedRPC( vv , true , true );
				m_rpc.RPC( "animDamagedRPC" , PhotonTargets.Others , vv , true , true );
				return;
			}

			//!	カウンター反応
			if( m_counter_attack )
			{
				animDamagedRPC( vv , true , true );
				m_rpc.RPC( "animDamagedRPC" , PhotonTargets.Others , vv , true , true );
				return;
			}
			//!	カウンター
			if( m_edata.counter > 0 )
			{
				// Arms a counter when none is pending. With a counter_prob percent chance, and the
				// attacker within 3 units, m_counter_timer starts at m_edata.counter seconds.
				// Update fires the counter when that timer runs out.
				if( m_counter_timer < 0 )
				{
					int c = UnityEngine.Random.Range( 0 , 100 );
					if( c < m_edata.counter_prob )									//カウンター確率
					{
						float cp = Vector3.Distance( _ad.player.gameObject.transform.position , transform.position );
						if( cp < 3f )												//カウンター時の距離
						{
							m_counter_timer = m_edata.counter;
						}
					}
				}
			}
		}
		
		//!	ノックバック
		if( !no_damage ) { addForce( vv ); }
		// A down lasts the rolled dt when there is one, otherwise down_time.
		if( is_down )
		{
			float tt = ( dt > 0 )? dt : m_edata.down_time;
			downRPC( tt );
			m_rpc.RPC( "downRPC" , PhotonTargets.Others , tt );
		}
		else
		{
			// Stagger-type hits stop the attack and play the full damage reaction; other hits only
			// shake the enemy.
			if( yor2 )
			{
				cancel_attack( true );
				setProc( MODE.MODE_nop , -1 , false );
				animDamagedRPC( vv , true , false );
				m_rpc.RPC( "animDamagedRPC" , PhotonTargets.Others , vv , true , false );
			}
			else
			{
				animDamagedRPC( vv , true , true );

				m_rpc.RPC( "animDamagedRPC" , PhotonTargets.Others , vv , true , true );
			}
		}
	}

	/// <summary>
	/// Puts the enemy into the down state on each client. Raising m_damagecnt makes pending
	/// damage_anim coroutines quit. StopCoroutine by name only stops coroutines that were started
	/// by name, which is how end_wandering and damaged_wait are started.
	/// </summary>
	[RPC]
	private void downRPC( float t )
	{
		if( isNotStarted(true) ) { return; }

		++m_damagecnt;
		cancel_attack(true);
		setProc( MODE.MODE_nop , -1 , false );
		dparam.setDowned();

		if( m_edata.boss == EnemyParam.Rank.Boss )
		{
			m_sound.Play( 97 , 0 , 1 );
		}

		if( m_estatus.Down.Stiff )
		{
			m_estatus.reset();
		}

		StopCoroutine( "end_wandering" );
		StopCoroutine( "damaged_wait" );
		StartCoroutine( damaged_down( t ) );
	}

	/// <summary>
	/// Applies a status sent by the controlling client. Stiffness also stops the attack and plays
	/// the stiff pose.
	/// </summary>
	[RPC]
	private void statusRPC( int s , float t , float d )
	{
		if( isNotStarted(true) ) { return; }

		Define.StatusTrouble st = ( Define.StatusTrouble) s;
		m_estatus.set( st , t , d );
		if( st == Define.StatusTrouble.Stiff )
		{
			startStiff();
		}
	}

	/// <summary>
	/// Called both locally and from statusRPC, so every client stops attacking and shows the stiff
	/// pose.
	/// </summary>
	private void startStiff()
	{
		cancel_attack( true );
		setProc( MODE.MODE_nop );
		animPlay( m_edata.anim_stiff , 0.2f );
	}

	/// <summary>
	/// Does nothing when not attacking. Otherwise it turns off the attack collider, stops the
	/// attack coroutine that was started by name, resets invulnerability and stops attack effects.
	/// _start keeps the counter flag, because start_attack calls this just before a counter attack
	/// begins.
	/// </summary>
	private void cancel_attack( bool _damaged = false , bool _start = false )
	{
		if( !m_attacking ) { return; }

		m_atackCollision.setActive( false );
		StopCoroutine( "attack" );

		m_attacking = false;
		m_collision_status.reset( _damaged );
		m_attack_selector.stopEffect();

		if(!_start)
		{
			m_counter_attack = false;
		}
	}

	/// <summary>
	/// NetworkTest用 damage
	/// 全てをRPC化するとき用にしておく。
	/// </summary>
	/// <param name="_val"></param>
	/// <returns></returns>
	private bool damageHP( int _val , int _add = 0 , int _attr = 0, bool _critical = false, bool _sp = false, bool _pl = false, ActionPlayer _ap = null )
	{
		// Lowers HP by both parts, with a floor at 0, and credits the attacker with the HP
		// actually lost. For example, HP 30 and a 50 hit leave 0 and credit 30. It shows the
		// numbers locally and on the other clients, which always receive _mine false. At 0 HP it
		// starts death and returns true.
		bool res = false;
		int o = m_HP;
		m_HP -= _val + _add;
		if( m_HP < 0 ) { m_HP = 0; }

		Dorbetor.Log.d( "敵HP " + ( o ) + "→" + m_HP + "/" + m_maxHP );
		if( _ap != null )  // 会議室用の攻撃情報を加算
		{
			_ap.addMeetingRoomValueAttackAmount( o - m_HP );
		}

		Vector3 ar = _ap != null ? _ap.transform.position : transform.position;
		
		//!	2D表示はRPCで全員に送信↓
		dispDamageRPC( _val , _add , m_HP , _attr , _critical , _sp , _pl , ar );
		m_rpc.RPC( "dispDamageRPC" , PhotonTargets.Others , _val , _add , m_HP , _attr , _critical , _sp , false , ar );

		if( m_HP <= 0 )
		{
			Dorbetor.Log.landatia
			(
				" ActionEnemy.damageHP " + ( _val + _add ) + " "
				+ m_HP + " id" + localId
			);

			death( true );
			res = true;			// ダメージ処理終了
		}

		return res;
	}

	/// <summary>
	/// ローカル用 damage
	/// </summary>
	/// <param name="_val"></param>
	/// <param name="_ad"></param>
	/// <returns></returns>
	private bool damageHP( int _val , int _add , int _attr , bool _critical , bool _sp , ActionPlayer.AttackData _ad )
	{
		// Passes on whether the attacker is the local player and the attacker itself. It then
		// reports the hit to the attacker with fire_lv on a kill, or 0 otherwise.
		bool dead = damageHP( _val , _add , _attr , _critical , _sp , _ad.player.isMyPlayer() , _ad.player );

		int lv = dead ? m_edata.fire_lv : 0;
		_ad.player.addDamage( _val + _add , _ad , dead , lv );

		return dead;
	}

	/// <summary>
	/// After damage_time, clears invulnerability and, unless dead, keeps the stiff pose, or goes
	/// back to moving when neither downed nor attacking.
	/// </summary>
	private IEnumerator damaged_wait()
	{
		yield return new WaitForSeconds( m_edata.damage_time );

		if( m_HP <= 0 ) { yield break; }
		m_collision_status.reset();
		if( m_estatus.Down.Stiff )
		{
			animPlay( m_edata.anim_stiff , 0.2f );
		}
		else if( !dparam.isDowned() && !m_attacking )
		{
			start_move(false);
		}
	}

	/// <summary>
	/// Down sequence on every client. It plays the down clip and waits its length, shows the data
	/// down effect for _time while idling on the ground with a looping sound, then plays oki and
	/// waits its length. After that the enemy moves again after 0.1 seconds and the down gauge is
	/// cleared. Death ends the sequence at the checks after each wait, and m_isPlayLoop lets
	/// deathRPC stop the loop sound.
	/// </summary>
	private IEnumerator damaged_down( float _time )
	{
		string key = m_anim_down;
		float tm = m_anim[key].length;
		playAnimRPC( key , 0.2f );
		m_rpc.RPC( "playAnimRPC" , PhotonTargets.Others , key , 0.2f );

		yield return new WaitForSeconds( tm );
		if( m_HP <= 0 ) { yield break; }
		if( m_edata.down_effect != null )
		{
			DataManager.get().PlayLoadedEffect( m_edata.down_effect.id , m_model.transform , _time );
		}

		playAnimRPC( "didle" , 0.2f );
		m_rpc.RPC( "playAnimRPC" , PhotonTargets.Others , "didle" , 0.2f );

        string se = m_sound.getFileName( 165 );
        m_sound.PlayLoop(se);
        m_isPlayLoop            = true;

        yield return new WaitForSeconds(_time);

        m_isPlayLoop            = false;
        m_sound.StopLoop( se , false);  // ダウン時のループ再生を終了
		if( m_dead ) { yield break; }

		key = "oki";
		tm = m_anim[key].length;
		playAnimRPC( key , 0.2f );
		m_rpc.RPC( "playAnimRPC" , PhotonTargets.Others , key , 0.2f );

		yield return new WaitForSeconds( tm );
		if( m_dead ) { yield break; }

		m_collision_status.reset();
		setProc( MODE.MODE_move , 0.1f );
		dparam.resetDamage();
	}

	/// <summary>
	/// Shows damage numbers and the HP bar. An _hp larger than the stored HP is ignored, so HP only
	/// ever falls even if messages arrive out of order.
	/// </summary>
	[RPC]
	private void dispDamageRPC( int _val , int _add , int _hp , int _type , bool _critical , bool _sp , bool _mine , Vector3 _pos )
	{
		if( isNotStarted(true) || !m_valid ) { return; }
		if( m_actCam == null ) { return; }

		if ( m_HP < _hp )
		{
			return;
		}
		m_HP = _hp;

		Dorbetor.Log.landatia
		(
			" ActionEnemy.dispDamageRPC m_HP" + m_HP + " id" + localId
		);

		if( m_boss_id >= 0 )
		{
			m_act2D.setBossHP( m_boss_id , m_HP , m_maxHP );
		}
		else
		{
			if( m_2Dgauge != null )
			{
				// Floating gauges are updated only within 25 units of the camera.
				float d = m_actCam.getDistance( transform.position );
				if( d < 25 )
				{
					m_2Dgauge.setHP( m_HP );
				}
			}
		}

		Vector3 epos = transform.position;
		Vector3 v = _pos - epos;
		// Damage text sits halfway toward the attacker, at most 2 units away: an attacker 6 units
		// away gives 2, one 3 units away gives 1.5. It is raised by the collider height, capped at
		// 3.
		float dist = v.magnitude * 0.5f;
		if( dist > 2 ) { dist = 2; }
		epos = transform.position + v.normalized * dist;

		float th = 3;
		epos.y += m_fire_height < th ? m_fire_height : th;
		Vector3 p = m_actCam.worldTo2d( epos );
		if( p.y > 0.7f )
		{
			p.y = 0.7f;
		}

		// The screen point is clamped to 0.7 in y, and a positive z skips the display.
		if( p.z > 0 ) { return; }

        if (_critical) m_sound.Play( 120 , 0 , 1 );

		// Critical styling shows only on the local player's own hits; the critical sound plays for
		// everyone.
		_critical = _critical && _mine;
		m_act2D.dispDamage( _val , _add , _type , _critical , _sp , p , _mine );
	}

	/// <summary>
	/// _vibrate_only shakes the enemy without stopping the current animation. Otherwise a new
	/// damage count cancels older reactions and damaged_wait restarts.
	/// </summary>
	[RPC]
	private void animDamagedRPC( Vector3 _vec , bool _yoroke , bool _vibrate_only )
	{
		if( isNotStarted(true) ) { return; }

		if( _vibrate_only )
		{
			StartCoroutine( damage_anim( _vec , m_damagecnt , _yoroke , true ) );
			return;
		}

		++m_damagecnt;
		StopCoroutine( "end_wandering" );
		StopCoroutine( "damaged_wait" );
		StartCoroutine( "damaged_wait" );
		StartCoroutine( damage_anim( _vec , m_damagecnt , _yoroke ) );
	}

	private IEnumerator damage_anim( Vector3 _vec , int _cnt , bool _yoroke , bool _vibrate_only = false )
	{
		if( !_vibrate_only )
		{
			m_anim.Stop();
		}

		// 震え
		if( _vibrate_only && !m_vibling )
		{
			Transform t = m_model.transform.FindChild( "cha_shadow_01" );
			Vector3 shadow = t.position;
			shadow.y = 0.05f;
			m_vibling = true;

			// The shake lasts ActionPlayer.HitStopTime in real time. The body bobs at dest_y + pow
			// + sin(rad) * pow, with rad stepping a quarter turn and pow shrinking by 0.8 per
			// frame. That gives +0.2, +0.32, +0.128 and 0 above rest on the first four frames. The
			// shadow stays pinned at y 0.05, and m_vibling blocks overlapping shakes.
			float time = ActionMain.Time_realtimeSinceStartup + ActionPlayer.HitStopTime;
			float rad = 0;
			float pow = 0.2f;
			float dest_y = transform.position.y;
			while( time > ActionMain.Time_realtimeSinceStartup )
			{
				Vector3 p = transform.position;
				p.y = dest_y + pow + Mathf.Sin( rad ) * pow;
				rad += Mathf.PI/2;
				pow *= 0.8f;
				transform.position = p;
				t.position = shadow;
				yield return 0;
			}
			Vector3 pp = transform.position;
			pp.y = dest_y;
			transform.position = pp;
			t.position = shadow;

			m_vibling = false;
		}

		if( _vibrate_only )
		{
			yield break;
		}

		// A later hit raised m_damagecnt, so this older reaction stops.
		if( _cnt != m_damagecnt )
		{
			yield break;
		}

		animPlay( m_anim_damaged , 0.2f );
		addForce( _vec );

		resetAnim( _yoroke );
	}

	/// <summary>
	/// Skipped while paused, so forces do not pile up.
	/// </summary>
	private void addForce( Vector3 _vec )
	{
		if( m_game.isPaused() ) { return; }
		rigidbody.AddForce( _vec );
	}

	/// <summary>
	/// Circle AI in contact rerolls its strafe unless the hit staggered it. The walk and idle flags
	/// are cleared so MODE_move_Proc restarts the right animation.
	/// </summary>
	private void resetAnim( bool _yoroke = false )
	{
		if( m_AIType == AI.Type.Circle && m_contact && !_yoroke )
		{
			resetWalkDir( true );
		}
		m_walking = false;
		m_idling = false;
	}
	//!	部位コリジョンに攻撃ヒット時
	public void col_hit( Collider _colli )
	{
		// Callback from the attack collider. Only colliders whose PhotonView is owned on this
		// client are handled, so each player's client applies hits to its own player. Damage
		// values come from the selector's current attack.
		PhotonView pv = _colli.gameObject.GetPhotonView();
		if( pv != null && pv.isMine )
		{
			Vector3 v = ( _colli.transform.position - transform.position ).normalized;
			EnemyAttackParam eap = m_attack_selector.Attack;
			AttackData d = new AttackData( eap , m_level , m_estatus.Down , v , true );
			_colli.SendMessage( "getDamaged" , d );

			// Rush stops at first contact and returns to moving; NewRush2 freezes in nop.
			SpecialAttack a = (SpecialAttack) eap.type;

			//Rushは攻撃Collider出した瞬間に止まるように変更
			if( a == SpecialAttack.Rush )
			{
				start_move(true);
			}
			else if( a == SpecialAttack.NewRush2 )
			{
				setProc( MODE.MODE_nop , -1 , false );
			}
		}
	}

	/*======================================================================================================================//
	//!		実ロジック
	//======================================================================================================================*/

	public float getColliderHeight() { return m_fire_height; }
	public float getColliderOffsetZ() { return m_collision_offset_z; }

	/// <summary>
	/// Stores the j_kosi joint's local height at load time as the baseline for getTargetOffsetY.
	/// </summary>
	private void	initTargetOffsetY( Transform _t )
	{
		target_base = Utility.FindChild( _t , "j_kosi" );
		if( target_base != null )
		{
			base_offset_y = target_base.localPosition.y;
		}
	}

	/// <summary>
	/// Returns how far j_kosi has risen above its load height, but only when that is more than 1
	/// unit. With a baseline of 0.8, a current height of 2.1 gives 1.3, while 1.5 gives 0.
	/// </summary>
	public float getTargetOffsetY()
	{
		float ret = 0.0f;
		if( target_base != null )
		{
			float y = target_base.localPosition.y - base_offset_y;
			if( y > 1 )
			{
				ret = y;
			}
		}
		return ret;
	}

	/// <summary>
	/// Alive means HP above 0 and being on the current stage.
	/// </summary>
	public bool isAlive()
	{
		return m_HP > 0 && m_valid;
	}

	/// <summary>
	/// 位置座標と回転量を同期
	/// </summary>
	/// <param name="_stream"></param>
	/// <param name="_info"></param>
	public void OnPhotonSerializeView( PhotonStream _stream , PhotonMessageInfo _info )
	{
		// The owner sends position and yaw. Receivers store them as the target that MODE_move_Proc
		// and MODE_special_attack_Proc ease toward. While attacking, the yaw is applied at once so
		// the attack direction matches.
		if( _stream.isWriting )
		{
			_stream.SendNext( transform.position );
			_stream.SendNext( transform.rotation.eulerAngles.y );
		}
		else
		{
			Vector3 v = ( Vector3 ) _stream.ReceiveNext();
			float yr = ( float ) _stream.ReceiveNext();

			if( !isNotStarted(true) )
			{
				m_synch = true;
				m_synch_pos = v;

				/// 同期先の情報を格納
				Quaternion rr = Quaternion.Euler( 0 , yr , 0 );
				m_synch_vec = Utility.rotateVector( Vector3.forward , rr );
				if( m_attacking )
				{
					transform.rotation = rr;
					m_roty = yr;
				}
			}
		}
	}

	/// <summary>
	/// A departure can make this client the controller, since isMine is true when the owner is
	/// inactive, so it rebuilds the AI.
	/// </summary>
	private void OnPhotonPlayerDisconnected( PhotonPlayer _pl )
	{
		//!	オーナーが切断したら
		if( isMine() )
		{
			restart();
		}
	}

	/// <summary>
	/// Only logs contacts with players.
	/// </summary>
	void OnTriggerEnter( Collider _colli )
	{
		GameObject t = _colli.gameObject;
		if( _colli.tag == "Player" )
		{
			Dorbetor.Log.d( _colli.ToString() );
		}
	}

	/// <summary>
	/// When stiffness ends, the enemy returns to idle and moving, unless it is downed, in which
	/// case damaged_down takes over.
	/// </summary>
	private void endStatusTrouble( Define.StatusTrouble _st )
	{
		if( _st == Define.StatusTrouble.Stiff && !dparam.isDowned() )
		{
			animStartIdle();
			start_move(true);
		}

		Dorbetor.Log.d( _st.ToString() );
	}

	/// <summary>
	/// Every 3 seconds, deals the current poison value, truncated, as damage. This runs on every
	/// client and does nothing without poison.
	/// </summary>
	private IEnumerator damagePoison()
	{
		while( true )
		{
			if( m_estatus.Down.Poison > 0 )
			{
				int d = (int) m_estatus.Down.Poison;
				Dorbetor.Log.landatia
				(
					" ActionEnemy.damagePoison " + d + " id" + localId
				);
				damageHP( d );
			}

			yield return new WaitForSeconds( 3 );
		}
	}

	/// <summary>
	/// 壁判定チェック
	/// </summary>
	/// <param name="_from"></param>
	/// <param name="_to"></param>
	/// <param name="_h"></param>
	/// <returns></returns>
	private Vector3 checkCollision( Vector3 _from , Vector3 _to , float _h = 1 , int _layer = 1024 , bool _reflex = true )
	{
		// Keeps a move out of walls. A ray at height _h from _from toward _to, one unit longer
		// than the move, stops the target one unit out along the wall normal. A second,
		// non-reflecting check stops a slide into another wall, and the original y of _to is
		// restored.
		float y = _to.y;
		RaycastHit rt = new RaycastHit();
		_from.y = _h; _to.y = _h;
		Vector3 v = _to - _from;
		float len = v.magnitude + 1;

		Ray ray = new Ray( _from , v );
		if( Physics.Raycast( ray , out rt , len , _layer ) )
		{
			_to = rt.point + rt.normal;
			_to.y = 0;

			if( _reflex )
			{
				_to = checkCollision( _from , _to , _h , _layer , false );
			}
		}
		_to.y = y;

		return _to;
	}

	/// <summary>
	/// Casts the same ray as checkCollision, but only reports whether it hits.
	/// </summary>
	private bool hitCollision( Vector3 _from , Vector3 _to , float _h = 1 , int _layer = 1024 )
	{
		RaycastHit rt = new RaycastHit();
		_from.y = _h; _to.y = _h;
		Vector3 v = _to - _from;
		float len = v.magnitude + 1;

		Ray ray = new Ray( _from , v );
		if( Physics.Raycast( ray , out rt , len , _layer ) )
		{
			return true;
		}
		return false;
	}

	/*======================================================================================================================//
	//!		デバッグ用
	//======================================================================================================================*/
	public void debugKill()
	{
		// The kill is deferred so it runs inside Update.
		mPerformKill = true;
	}
    /// <summary>
    /// True once start_game has taken a boss HP slot.
    /// </summary>
    public bool isBoss()
    {
        return (m_boss_id >= 0);
    }
	public bool isDead() { return m_dead; }

	/// <summary>
	/// 重心系パーツの取得。存在しない可能性はある。
	/// </summary>
	/// <returns></returns>
	public GameObject getCenterParts()
	{
		return mCenterParts;
	}

	//==========================================================
	// モードコールバック
	//==========================================================
	private bool isMine()
	{
		// True on the owning client, or on any client once the owner is inactive, so the AI keeps
		// running after the owner leaves.
		return photonView.isMine || !photonView.isOwnerActive;
	}

	//!	ノーマルモード ←強制停止状態
	private void MODE_nop_Init()
	{
	}

	/// <summary>
	/// Idle mode still corrects position: movement since the last frame, from knockback for
	/// example, is cut at walls while the height is kept.
	/// </summary>
	private void MODE_nop_Proc()
	{
		float y = transform.position.y;
		Vector3 p = checkCollision( m_last_pos , transform.position );
		p.y = y;
		transform.position = p;
	}

	private void MODE_nop_Term()
	{

	}

	//!	ネットワークやってるときは相手が消えるまでまとう
	private void MODE_network_Proc()
	{
		// The controller starts wandering. Other clients wait for the first stream update, then
		// follow it in move mode with the walk animation.
		if( isMine() )
		{
			start_wandering();
		}
		else if( m_synch && m_model != null )
		{
			m_synch_wait = false;
			transform.position = m_synch_pos;
			start_move(true);
			animStartWalk();
		}
	}

	/// <summary>
	/// 徘徊開始
	/// </summary>
	private void start_wandering()
	{
		// Starts or restarts idle patrol. It anchors the base at the current position and sets a 2
		// second attack timer. It also computes the collider's half-diagonal: size 3 by 4 gives
		// 2.5.
		m_wandering = true;
		wandering_next( true );
		setProc( MODE.MODE_wandering , 2f );
		animStartWalk();

		m_colliRad = Mathf.Sqrt( m_collisionSize.x * m_collisionSize.x + m_collisionSize.z * m_collisionSize.z ) / 2.0f;
	}

	/// <summary>
	/// Plays the find animation on all clients and holds in nop, turning toward the target, until
	/// the clip ends in real time; then the chase starts.
	/// </summary>
	private IEnumerator end_wandering()
	{
		string key = m_edata.anim_find;
		playAnimRPC( key , 0.5f );
		m_rpc.RPC( "playAnimRPC" , PhotonTargets.Others , key , 0.5f );

		setProc( MODE.MODE_nop );
		float ft = ActionMain.Time_realtimeSinceStartup + m_anim[key].length;
		while( ActionMain.Time_realtimeSinceStartup < ft )
		{
			if( mPlayerData.Valid )
			{
				setRotation( mPlayerData.Pos - transform.position , false );
			}
			yield return 0;
		}
		start_move(true);
	}

	/// <summary>
	/// With _start, base 0 is anchored at the current position and the angle is set to m_roty.
	/// Later calls turn the angle by a random amount between a quarter and a half turn, in radians.
	/// In random mode the target is base 0 plus (cos, 0, sin) of the angle times wander. In patrol
	/// mode the id flips between 0 and 1, and the target is that base point.
	/// </summary>
	private void wandering_next( bool _start = false)
	{
		if( _start )
		{
			m_wandering_base[0] = transform.position;
			m_wandering_angle = m_roty;
		}
		else
		{
			m_wandering_angle += UnityEngine.Random.Range( Mathf.PI / 2 , Mathf.PI );
		}

		if (m_edata != null && m_wandering_id < 0)
		{
			m_wandering_target = new Vector3(
				Mathf.Cos(m_wandering_angle),
				0,
				Mathf.Sin(m_wandering_angle)
				) * m_edata.wander + m_wandering_base[0];
		}
		else
		{
			m_wandering_id = ++m_wandering_id % 2;
			m_wandering_target = m_wandering_base[m_wandering_id];
		}
	}

	private void MODE_wandering_Proc()
	{
		// Seeing any valid target ends wandering through end_wandering.
		selectTargetNormal( m_edata.start_dist , m_search_angle );
		if( mPlayerData.Valid )
		{
			StartCoroutine( "end_wandering" );
			return;
		}

		Vector3 p = transform.position;
		Vector3 v = m_wandering_target;
		Vector3 d = v - p;
		d.y = 0;
		float dist = d.magnitude;

		setRotation( d );

		// Within 0.1 units of the waypoint, the next one is chosen.
		if( dist < 0.1f )
		{
			wandering_next();
			m_setTarget = false;
		}

		if( !m_setTarget)
		{
			p.y = 1;
			RaycastHit rt = new RaycastHit();
			// A 2 unit ray at height 1 toward the waypoint that hits the mask layers means the way
			// is blocked. In patrol mode that base point is moved wander units out from the hit
			// along the wall normal; then the next waypoint is chosen.
			if( Physics.Raycast( p , d , out rt , 2.0f , 296448 ) )
			{
				if( m_wandering_id >= 0 )
				{
					m_wandering_base[ m_wandering_id ] = rt.point + rt.normal * m_edata.wander;
					m_wandering_base[ m_wandering_id ].y = 0;
				}
				wandering_next();
			}
		}

		d.Normalize();
		// Wandering speed is 3 times move speed per scaled second, and the walk cycle is matched
		// with rate 3.
		d *= 3.0f * m_move_speed * m_delta_time;
		
		transform.position += d;
		updateWalkAnimSpeed( 3 );
	}

	/// <summary>
	/// Leaves wandering and any attack; stiff or dead enemies stay where they are. With _reset, the
	/// attack timer becomes the selector's interval: 2 seconds when nothing is chosen, or
	/// float.MaxValue when there are no attacks.
	/// </summary>
	private void start_move( bool _reset )
	{
		m_wandering = false;
		cancel_attack();
		if( m_estatus.Down.Stiff || m_HP <= 0 ) { return; }

		float t = _reset? m_attack_selector.getTimer() : -1;
		setProc( MODE.MODE_move , t );
		resetAnim();
	}

	private void MODE_move_Proc()
	{
		Vector3 p = transform.position;
		// Non-controlling clients move 10 percent of the gap to the synched position each frame
		// and face the synched direction.
		if( !isMine() )
		{
			//!	行動開始前は座標を同期し続ける
			transform.position = p;
			Vector3 s = m_synch_pos - p;
			transform.position += s * 0.1f;
			setRotation( m_synch_vec );
			return;
		}

		//!	プレイヤー存在時
		bool see_enemy = m_collisionChecker.isVisible( mPlayerData.Obj , 1 );
		if( mPlayerData.Valid )
		{
			//!	プレイヤー変更チェック
			ActionPlayer ap = selectTargetNormal( m_edata.start_dist , m_search_angle , false );
			// The target is kept while it stays the nearest player in the cone. update counts the
			// time it is not, and after miss_time it drops the target and the enemy returns to
			// wandering.
			if( mPlayerData.update( ap , m_delta_time ) )
			{
				start_wandering();
				return;
			}

			//!	プレイヤーとの距離チェック
			Vector3 v = p;
			Vector3 t = mPlayerData.Pos - v;
			float dist = t.magnitude;

			// m_contact is true inside attack distance. Entering contact while the timer is not an
			// interval allows an attack at once.
			if( dist < m_edata.distance )
			{
				if( !m_contact )
				{
					m_contact = true;
					if( !m_attack_selector.Interval )
					{
						m_attackTimer = -1;
					}
				}
			}
			else
			{
				m_contact = false;
			}

			//!	攻撃チェック
			if( !m_attacking && m_attackTimer < 0 && m_counter_timer < 0 )
			{
				// With no attack running and both timers done, the selector picks an attack by HP
				// and distance. A pick runs here and on the other clients; otherwise the counter
				// flag clears and the timer restarts.
				int id = m_attack_selector.getNextAttack( m_HP , dist , m_counter_attack );
				if( id >= 0 )
				{
					start_attack( id );
					m_rpc.RPC( "start_attack" , PhotonTargets.Others , id );
					return;
				}
				m_counter_attack = false;
				start_move(true);
			}
		}
		else
		{
			start_wandering();
			return;
		}

		/// 目標物がプレイヤー位置ではない可能性がある
		Vector3 c = m_ai.update( p );					//調整 目標位置更新

		// The agent is used only when it already has a path. It steers around obstacles while the
		// target is hidden and stops once the target is seen.
		if( m_agent.hasPath )
		{
			if( !see_enemy )
			{
				m_agent.SetDestination( c );
				c = m_agent.steeringTarget;
			}
			else
			{
				m_agent.Stop();
			}
		}

		Vector3 d = c - p;								//調整 プレイヤーと自分の差
		d.y = 0;
		float len = d.magnitude;
		// With a target (except for Random AI), the facing changes while walking or for circle AI.
		// Otherwise the enemy faces its destination.
		if( mPlayerData.Valid && m_AIType != AI.Type.Random )
		{
			if( m_walking || m_ai.getType() == AI.Type.Circle )
			{
				setRotation( false );
			}
		}
		else
		{
			if( len < 0.1f ) { return; }
			setRotation( d );
		}

		if( len < 0.1f ) { return; }

		//!	移動
		// もし「m_contact」が「true」だと油断して、進んじゃう
		// m_contact メモ
		// ・距離が武器範囲外だったら　false
		// ・距離が武器範囲内だったら　true
		d.Normalize();									//調整 プレイヤーと自分の差
		d *= ( float ) 6.0;								//調整 移動レート

		// Out of range, the enemy chases at 6 times move speed. In range, circle AI strafes at
		// half speed along the rotated direction. Otherwise it stops and turns in place until the
		// target is within about 8 degrees of its facing (dot 0.99), then idles.
		if( len > m_edata.distance )				//!< プレイヤーとの距離が攻撃範囲外の場合
		{
			d *= m_move_speed * m_delta_time;
			if( !m_walking )
			{
				animStartWalk();
				updateWalkAnimSpeed( 6 );
			}
		}
		else if( m_AIType == AI.Type.Circle && m_now_rotate )      //!< Circle型の場合
		{
			d = Utility.rotateVector( d , m_walk_dir );
			d *= m_move_speed * 0.5f * m_delta_time;
			updateWalkAnimSpeed( 0.5f );

		}
		else//!一定の距離になった場合
		{
			d = Vector3.zero;                               // 移動命令をキャンセルする

			Vector3 v = mPlayerData.Pos - transform.position;
			Vector3 t1 = v.normalized;
			float dotv = Vector3.Dot( transform.forward , t1 );
			if( dotv < 0.99f )                              // Dot 判定(Dot値≦0.99fで動く)
			{
				if( !m_walking )
				{
					animStartWalk();
					updateWalkAnimSpeed( 6 );
				}
				setRotation( false );
			}
			else
			{
				if( !m_idling )
				{
					animStartIdle(false);
				}
			}
			return;
		}


		p += d;
		// The final step is cut against walls by checkCollision.
		transform.position = checkCollision( transform.position , p );
	}

	/// <summary>
	/// Starts attack _id on every client. It is skipped when the enemy has not started, is stiff,
	/// or is still waiting for synch. The selector is told the id so that remote clients agree on
	/// the current attack, which col_hit reads.
	/// </summary>
	[RPC]
	private void start_attack( int _id )
	{
		if( isNotStarted(true) ) { return; }
		if( m_estatus.Down.Stiff ) { return; }
		if( m_synch_wait ) { return; }

		cancel_attack(false,true);
		m_attacking = true;
		setProc( MODE.MODE_nop );

		m_attack_selector.setNextAttack( _id );
		this.StartCoroutine( "attack" , _id );
	}


	// 攻撃機構とか
	// ここから
	private IEnumerator attack( int _id )
	{
		// Runs one attack in phases: pre, then main (collision or movement by type), then the rest
		// of the animation, then post stiffness, then back to moving. After each wait it checks
		// m_attacking and aid, so a cancel or a newer attack ends this one.
		if( m_demo ) { yield break; }

		m_attack_id++;
		int aid = m_attack_id;
		
		// 何かのささいな手違いで、攻撃Idが無い場合がありそう。
		AttackTbl at = m_attack_selector.getAttackTbl(_id);
		if (at == null)yield break;

		// 攻撃に関連した情報を取得
		EnemyAttackParam ea = at.m_data;						
		m_attack_type = ( SpecialAttack ) ea.type;				
		Vector3 ap = transform.position;						// 自身の座標記憶
		bool co = m_counter_attack;								// カウンター攻撃か覚える

		// ターゲット捕捉攻撃
		if( m_attack_type == SpecialAttack.TargetTurn )			
		{
			// ターゲットがほぼ正面にいる場合は攻撃をやめて移動に戻る
			Vector3 v0 = ( mPlayerData.Pos - transform.position ).normalized;
			Vector3 v1 = transform.forward;
			float d = Vector3.Dot( v0 , v1 );
			// TargetTurn is skipped when the target is already within 20 degrees of the facing.
			if( d > Mathf.Cos( 20.0f * Mathf.Deg2Rad ) )
			{
				m_attacking = false;
				start_move(true);
				yield break;
			}
		}

		// 攻撃前演出
		if (m_valid)
		{
			StartCoroutine(at.PlayEffect(EnemyAttackParam.EffectType.PRE, transform));
		}
		// Invulnerability for this attack comes from nocoli. PreAttack applies it if that phase
		// bit is in the mask.
		m_collision_status.startAttack( (CollisionStatus.Type) ea.nocoli );
		m_collision_status.setStatus( CollisionStatus.Type.PreAttack );

		bool pre = false;
		float pt = ea.pre_time;
		string pa = ea.pre_anim;
		if( !string.IsNullOrEmpty( pa ) )
		{
			AnimationState asp = m_anim[ pa ];
			float len = asp.length;
			// A pre time of 0 means one play of pre_anim. Otherwise the clip is sped up to fit:
			// length 1.2 in 0.6 seconds plays at speed 2.
			if( pt == 0 )
			{
				pt = len;
			}
			else
			{
				asp.speed = len / pt;
			}
			animPlay( pa , 0.2f );
			pre = true;
		}

		if( pt > 0 ) { yield return new WaitForSeconds( pt ); }
		if( !m_attacking || aid != m_attack_id ) { yield break; }


		// 攻撃
		m_collision_status.setStatus( CollisionStatus.Type.Attacking );
		// Special attacks are the types that carry the Forward bit. Rush3 keeps its current mode,
		// and other non-special types switch to attack mode.
		bool spatk = ( m_attack_type & SpecialAttack.Forward ) != 0;
		float atime = m_anim[ea.anime].length;
		// 静止演出
		if( pre )
		{
			animPlay( ea.anime , 0.2f );
		}
		else
		{
			animPlay( ea.anime , 0.2f );
		}
		// 特殊攻撃
		if( spatk )
		{
			setProc( MODE.MODE_special_attack );
		}
		else if( m_attack_type != SpecialAttack.Rush3 ) // ダッシュ連続攻撃はここでは初期化しないでやる
		{
			setProc( MODE.MODE_attack );
		}
		// ダッシュ攻撃時の走る座標を確定させておく
		if (	m_attack_type == SpecialAttack.Rush ||
				m_attack_type == SpecialAttack.Rush2 ||
				m_attack_type == SpecialAttack.Rush3 )
		{
			// Rush types aim at where the target is now, or at the start position when there is no
			// target.
			if( !mPlayerData.Valid )
			{
				m_rush_pos = ap;
			}
			else
			{
				Vector3 tp = mPlayerData.Pos;
				m_rush_pos = tp;
			}
		}

		if (m_valid)
		{
			StartCoroutine(at.PlayEffect(EnemyAttackParam.EffectType.MAIN, transform));
		}

		// ダメージ判定
		float[] t0 = ea.time;
		EffectPlayer bullet = at.getEffect(EnemyAttackParam.EffectType.BULLET);
		// A bullet effect makes this a bullet attack even if the type would otherwise be special.
		AttackType ty = bullet != null ? AttackType.Bullet : !spatk ? AttackType.Normal : AttackType.Special;
		switch( ty ) // どうも攻撃事の当たり判定が処理で直接書かれているので、集中的に扱ってやることとする
		{
			case AttackType.Normal: // 攻撃
				{
					bool col_state = true;
					int col_seq = -1;
					// ea.time lists alternating waits: collider on, off, on, and so on, and atime
					// loses each wait. With the Sequencial bit, each on step uses the next
					// collision index. For example, times 0.3, 0.2, 0.4, 0.2 turn index 0 on at
					// 0.3 and off at 0.5, then index 1 on at 0.9 and off at 1.1. Without the bit,
					// the index stays -1.
					int col_add = ( ea.type & (int) SpecialAttack.Sequencial ) == 0 ? 0 : 1;

					int n = t0.Length;
					for( int i = 0; i < n; i++ )
					{
						float t = t0[i];
						atime -= t;
						yield return new WaitForSeconds( t );
						if( !m_attacking || aid != m_attack_id ) { yield break; }
						ActionEnemy.MODE md = MODE.MODE_nop;
						if( col_state )
						{
							md = MODE.MODE_attack;
							col_seq += col_add;
						}
						setProc( md );
						m_atackCollision.setActive( col_state , ea.collision , col_seq );
						col_state = !col_state;

						// Rush2 restarts its clip whenever it has finished, so the animation loops
						// through the steps.
						bool loop = m_attack_type == SpecialAttack.Rush2;
						if( loop && !m_anim.isPlaying )
						{
							animPlay( ea.anime , 0.2f );
						}
					}
				}
				break;

			case AttackType.Bullet: // プレイヤーに向かって直線状に進む弾
				if( mPlayerData.Valid )
				{
					GameObject obj = bullet.getPrefab();
					if( obj != null )
					{
						ap.y = 1;
						Transform[] origin = bullet.m_origin;

						Vector3 v = mPlayerData.Pos - transform.position;
						Vector3 vn = v.normalized;
						AttackData d = new AttackData( ea , m_level , m_estatus.Down , vn , true );
						int cnt = 0;
						bool seq = ( ea.type & (int) SpecialAttack.Sequencial ) != 0;
						// Fires one bullet per origin per step, or one bullet when there are no
						// origins. Sequencial attacks use origin[step] for each step instead.
						int num = origin == null || seq ? 1 : origin.Length;

						int n = t0.Length;
						float ry = transform.rotation.eulerAngles.y;
						// Bullet lifetime passed to fire: 3 for normal enemies, 10 for bosses.
						float timer = ( m_edata.boss != EnemyParam.Rank.Boss ) ? 3.0f : 10;	// これはボスとかで調整します。
						for( int i = 0; i < n; i++ )
						{
							float t = t0[i];
							atime -= t;
							yield return new WaitForSeconds( t );
							if( !m_attacking || aid != m_attack_id ) { yield break; }

							for( int j = 0; j < num; j++ )
							{
								if( origin != null )
								{
									int k = seq ? cnt : j;
									ap = origin[k].position;
								}

								if( ea.b_num <= 1 )
								{
									GameObject bo = (GameObject) Instantiate( obj , ap ,transform.rotation );
									bo.GetComponent<ActionEnemyBullet>().fire( mPlayerData.Obj , ea , d , timer );
								}
								else
								{
									// 扇状に弾を撃つ攻撃
									float a = ea.b_ang;
									// Fires a fan of b_num bullets, b_ang apart and centred on the
									// facing. For example, 3 bullets at 15 degrees fly at -15, 0
									// and +15.
									float r = ry - ( ea.b_num - 1 ) / 2 * a;
									for( int k = 0; k < ea.b_num; k++ )
									{
										Quaternion q = Quaternion.Euler( 0 , r , 0 );
										Vector3 vi = Utility.rotateVector( Vector3.forward , q );
										GameObject bo = (GameObject) Instantiate( obj , ap , transform.rotation );
										bo.GetComponent<ActionEnemyBullet>().fire( vi , mPlayerData.Obj , ea , d , timer );
										r += a;
									}
								}
							}
							cnt++;
						}
					}
				}
				break;

			case AttackType.Special: // 特殊攻撃
				{
					Vector3 s = Vector3.zero;
					float r = 0;
					switch( m_attack_type )
					{
						case SpecialAttack.Warp: // ワープ攻撃
							// If it is not mine, wait for the photon synch.
							if (isMine())
							{
								// The controller picks random points in a square of half-size
								// t0[0] (10 when there are no times) until a short downward ray
								// finds floor. It moves there locally, and the other clients get
								// the move by RPC.
								float md = t0.Length == 0 ? 10 : t0[0];
								while (true)
								{
									Vector3 p = new Vector3(
										UnityEngine.Random.Range(-md, md),
										0, UnityEngine.Random.Range(-md, md));
									p += transform.position;
									Vector3 sp = p;
									Vector3 sd = new Vector3(0, -2, 0);
									sp.y = 1;
									RaycastHit rt = new RaycastHit();
									if (Physics.Raycast(sp, sd, out rt, 2.0f, 1024))
									{
										Dorbetor.Log.landatia("ActionEnemy.attack Warp! " + p);
										setPositionRPC(p);
										m_rpc.RPC("setPositionRPC", PhotonTargets.Others, p);
										break;
									}
								}
							}

							// キャンセル処理
							if (m_actCam.lockonEnemy == gameObject)
							{
								// Any camera lock-on on this enemy is dropped after the warp.
								m_actCam.clearLockon(false);
							}
							break;

						case SpecialAttack.Generate: // 雑魚敵を召喚する
							// Waits t0[0], then the controller asks ActionMain to spawn from the
							// generator registered for this attack.
							yield return new WaitForSeconds(t0[0]);
							if (!m_attacking || aid != m_attack_id) { yield break; }

							if (isMine())
							{
								m_game.generateEnemy(m_local_id, ea.id, transform);
							}
							break;

						case SpecialAttack.Vanish: // 消えて数秒後に消失
							// Vanish stops movement and keeps the full animation time; the enemy
							// is removed after the post phase.
							m_addVec = Vector3.zero;
							m_addRot = Vector3.zero;
							break;

						case SpecialAttack.Rise: // 直上に上昇
							// Rise height is t0[0] when that is above 1, else 2. The enemy rises
							// at h / atime and waits until it reaches height h. For example, h 4,
							// atime 2 and y 1 give 2 units a second for 1.5 seconds. At or above
							// h, it goes back to moving.
							float h = t0[0] > 1 ? t0[0] : 2; // 上昇する距離
							float st1 = atime;
							float pt1 = h;
							Vector3 rp = transform.position;
							float t = st1 * ( pt1 - rp.y ) / h;
							if( t > 0 )
							{
								m_addVec = new Vector3( 0 , h / atime , 0 );
								m_addRot = Vector3.zero;
								yield return new WaitForSeconds( t );
							}
							else
							{
								start_move(true);
								yield break;
							}
							break;


						case SpecialAttack.Fall: // 直下に下降
							float d = 2; // 下降する距離
							float st2 = atime;
							float pt2 = d;
							Vector3 rp2 = transform.position;
							// Fall drops 2 / atime per second for atime * y / 2 seconds, which
							// ends at y 0; for example, atime 1 at y 2 falls for 1 second. An
							// enemy already on the ground goes back to moving.
							float t2 = st2 * ( rp2.y / pt2 );
							if( t2 > 0 )
							{
								m_addVec = new Vector3( 0 , -d / atime , 0 );
								m_addRot = Vector3.zero;
								yield return new WaitForSeconds( t2 );
							}
							else
							{
								start_move(true);
								yield break;
							}
							break;

						case SpecialAttack.FallAttack: // 上に上がってから下降しながら突進
							Vector3 pos = transform.position;
							Vector3 ep = transform.position;
							// Drops from the current height to 0 over atime while sliding toward
							// the target at t0[0] per second, with the collider on the whole time.
							m_addVec.y = -ep.y / atime;
							Vector3 dir0 = mPlayerData.Pos;
							dir0.y = pos.y;
							Vector3 df = dir0 - pos;
							Vector3 dirn = df.normalized;
							float spd = t0[0];
							m_addVec.x = dirn.x * spd;
							m_addVec.z = dirn.z * spd;
							m_addRot = Vector3.zero;
							m_atackCollision.setActive( true , ea.collision );
							yield return new WaitForSeconds( atime );
							m_atackCollision.setActive( false , ea.collision );
							break;

						default:
							// Timed moves: NewRush2 lasts the whole clip, others last t0[0]. Only
							// Turn and TargetTurn rotate. Turn spins at t0[1] degrees per second;
							// TargetTurn divides the angle to the target by the time, so it ends
							// facing the target. Every other type moves along the facing, turned
							// 90 degrees for RightLeft or 180 for Backward. The speed is t0[1] per
							// second, or t0[0] for NewRush2. NewRush types keep the collider on
							// while moving.
							float tt = m_attack_type == SpecialAttack.NewRush2 ? atime : t0[0];
							bool trn = m_attack_type == SpecialAttack.Turn || m_attack_type == SpecialAttack.TargetTurn;
							bool cli = m_attack_type == SpecialAttack.NewRush || m_attack_type == SpecialAttack.NewRush2;

							if (!trn)
							{
								float yr = m_attack_type == SpecialAttack.RightLeft ?
									90 : m_attack_type == SpecialAttack.Backward ? 180 : 0;
								Quaternion rr = Quaternion.Euler(0, yr + transform.rotation.eulerAngles.y, 0);
								s = Utility.rotateVector(Vector3.forward, rr);
								s *= m_attack_type == SpecialAttack.NewRush2 ? t0[0] : t0[1];
							}
							else if (m_attack_type == SpecialAttack.Turn)
							{
								r = t0[1];
							}
							else if (mPlayerData.Valid)
							{
								Vector3 v = mPlayerData.Pos - transform.position;
								float r0 = Quaternion.LookRotation(v).eulerAngles.y;
								float r1 = adjustAngle(r0 - transform.rotation.eulerAngles.y);
								r = r1 / tt;
							}
							s.y = 0;
							m_addVec = s;
							m_addRot = new Vector3(0, r, 0);
							if (cli)
							{ m_atackCollision.setActive(true, ea.collision); }
							yield return new WaitForSeconds(tt);

							if (cli)
							{ m_atackCollision.setActive(false, ea.collision); }
							if (!m_attacking || aid != m_attack_id) { yield break; }
							break;
					}
				}

				// Only Vanish still waits out the rest of the clip.
				if (m_attack_type != SpecialAttack.Vanish)
				{
					atime = 0;
				}
				break;
		}

		if (atime > 0) { yield return new WaitForSeconds(atime); }
		// The counter attack flag is cleared once this counter attack has played out.
		if( co ) { m_counter_attack = false; }
		if( !m_attacking || aid != m_attack_id ) { yield break; }

		// 攻撃後モーション
		m_collision_status.setStatus( CollisionStatus.Type.PostAttack );
		m_addVec = Vector3.zero;
		m_addRot = Vector3.zero;

		float st = ea.stiff_time;
		string sa = ea.stiff_anim;
		if( !string.IsNullOrEmpty( sa ) )
		{
			AnimationState asp = m_anim[ sa ];
			float len = asp.length;
			// A stiff time of 0 plays stiff_anim once at normal speed; otherwise the clip is sped
			// up to fit, as in the pre phase.
			if( st == 0 )
			{
				st = len;
				asp.speed = 1;
			}
			else
			{
				asp.speed = len / st;
			}
			animPlay( sa , 0.2f );
		}

		if (m_valid)
		{
			StartCoroutine(at.PlayEffect(EnemyAttackParam.EffectType.POST, transform));
		}
		if (st > 0)
		{
			setProc(MODE.MODE_nop);
			yield return new WaitForSeconds( st );
		}
		if( !m_attacking || aid != m_attack_id ) { yield break; }

		// A Vanish attack ends with the controller reporting the death and removing the object.
		if( m_attack_type == SpecialAttack.Vanish && isMine() )
		{
			ActionRPC.getInstance().deadEnemy( m_local_id );
			destroyObject();
			yield break;
		}
		start_move( true );

		// With AttackEnd hate, the enemy picks the nearest target again after every attack.
		if ((m_edata.hate & (int)HateType.AttackEnd) != 0)
		{
			selectTargetNormal(m_edata.start_dist, m_search_angle);
		}
	}

	/// <summary>
	/// Teleports on all clients. m_last_pos and m_synch_pos move too, so wall checks and
	/// interpolation do not pull the enemy back.
	/// </summary>
	[RPC]
	private void setPositionRPC( Vector3 _pos )
	{
		if( isNotStarted(true) ) { return; }

		Dorbetor.Log.landatia( "ActionEnemy.setPositionRPC " + _pos );
		transform.position = _pos;
		m_last_pos = _pos;
		m_synch_pos = _pos;
		if( !m_game.getActionPlayer().isLoading() )
		{
			m_sound.Play( "act_enemy_atk_magic_use01" , 0 , 1 );
		}
	}

	private void MODE_attack_Proc()
	{
		if( !mPlayerData.Valid ) { return; }
		Vector3 tp = mPlayerData.Pos;

		if( m_attack_type == SpecialAttack.Rush || 
			m_attack_type == SpecialAttack.Rush2 ||
			m_attack_type == SpecialAttack.Rush3 )
		{
			Vector3 p = transform.position;
			Vector3 v = m_rush_pos - p;
			p.y++;
			RaycastHit rt = new RaycastHit();
			// Rush moves 10 units a second toward m_rush_pos. It stops in nop within 1 unit of the
			// point or when a wall lies in between.
			if( v.magnitude < 1
				|| Physics.Raycast( p , v , out rt , v.magnitude , 1024 ) )
			{
				//!	壁にぶつかったらキャンセル
				setProc( MODE.MODE_nop );
				return;
			}
			transform.position += v.normalized * m_delta_time * 10;
			tp = m_rush_pos;
		}
	}

	/// <summary>
	/// Applies the m_addVec and m_addRot set by the attack, per scaled second, never going below
	/// ground. A wall between the old and new position blocks the move, and non-controlling clients
	/// ease toward the stream instead.
	/// </summary>
	private void MODE_special_attack_Proc()
	{
		Vector3 p = transform.position + ( m_addVec * m_delta_time );
		if( p.y < 0 )
		{
			p.y = 0;
		}
		bool check = hitCollision( transform.position , p );
		// 移動制限判定を入れる
		if( !check )
		{
			if( !isMine() )
			{
				Vector3 d = m_synch_pos - transform.position;
				transform.position += d * 0.1f;
				setRotation( m_synch_vec );
			}
			else
			{
				transform.position = p;
			}
		}

		Vector3 r = m_addRot * m_delta_time;
		transform.Rotate( r );
		m_roty = transform.rotation.eulerAngles.y;

		if( m_addRot.sqrMagnitude > 0 )
		{
			Dorbetor.Log.d
			(
				string.Format
				(
					"SpecialTurn({0})->({1})"
					, r.y
					, transform.rotation.eulerAngles.y
				)
			);
		}
	}

	private void death(bool _kill)
	{
		Dorbetor.Log.landatia(" ActionEnemy.death id" + localId);
		int index = -1;
		deathRPC(index);
		// Starts death locally and, buffered, on the other clients, so players who join later also
		// see the enemy dead. The item index passed is always -1.
		m_rpc.RPC("deathRPC", PhotonTargets.OthersBuffered, index);
	}

	/// <summary>
	/// Runs on every client. It stops the down loop sound, ends any boss demo, unregisters and sets
	/// HP to 0. If the enemy never started or is already dead, it stops there. Otherwise it plays
	/// the death clip with the latch and moves to dead mode with a timer of the clip length, capped
	/// at 5 seconds. Non-bosses then drop any treasure.
	/// </summary>
	[RPC]
	private void deathRPC( int _item )
	{
		Dorbetor.Log.landatia(" ActionEnemy.deathRPC id" + localId);

		if( m_game != null && m_game.isTimeup() ) { return; }	// ゲーム終了後、死亡命令がきても処理を無視

		if( m_isPlayLoop )
		{
            string se = m_sound.getFileName( 165 );
            m_sound.StopLoop( se , false);  // ダウン時のループ再生を終了
            m_isPlayLoop = false;
		}

		if( m_game != null && ( m_demo ) )
		{
			m_game.endBossAppear();
		}

		if (m_game != null)
		{
			m_game.removeEnemy(this, m_stage);
		}
		m_HP = 0;

		if( isNotStarted(true) || m_dead )
		{
			Dorbetor.Log.landatia(" ActionEnemy.deathRPC return " + m_started + " " + m_demo + " " + m_dead + " id" + localId);
			return;
		}

		cancel_attack();										//調整 ループ脱出

		m_collision_status.death();
		animPlay( m_anim_dead , 0.2f , true );
		float t = m_anim[m_anim_dead].length;
		if( t > 5 ) { t = 5; }
		setProc( MODE.MODE_dead , t , true );
		m_attack_selector.releaseEffect();

		if( m_2Dgauge != null )
		{
			m_2Dgauge.death();
		}

		if( m_edata.boss == EnemyParam.Rank.Boss )
		{
			m_sound.Play( 97 , 0 , 1 );

			Dorbetor.Log.landatia(" ActionEnemy.deathRPC Boss id" + localId);
			switch( m_edata.data )
			{
				case "mon069_a00":
				case "mon019_a01":
				case "mon019_a00":
					m_sound.Play( "menu_dir_roar05" , 0 , 1 );//ボス鳴き声
					break;
				case "mon009_a00":
				case "mon050_a01":
					m_sound.Play( "menu_dir_roar06" , 0 , 1 );//ボス鳴き声
					break;
				default:
					m_sound.Play( "menu_dir_roar04" , 0 , 1 ); //ボス鳴き声
					break;
			}
		}

        if (!isBoss()) 
		{
			createTreasureBox();
		}
	}

	// 宝箱をドロップする
	private void createTreasureBox()
	{
		// Drops only once: the gacha id is cleared afterwards, so later calls do nothing. Bosses
		// also claim the treasure through ActionRPC.
		if( m_gacha_id > 0 )
		{
			if(isBoss()) //ボスはトレジャーガチャ、雑魚は通常ガチャ
			{
				ActionRPC.getInstance().getTreasure(m_gacha_id);
			}

            TreasureBox.Instantiate(m_gacha_id, m_treasure_effect, transform.position, transform.rotation);
			m_gacha_id = 0;
		}
	}

	/// <summary>
	/// Falls under gravity after death. Speed grows by 0.98 * dt each frame, and on hitting the
	/// ground the enemy bounces back at half speed. When the dead timer runs out, it starts the
	/// fade and switches to vanish.
	/// </summary>
	private void MODE_dead_Proc()
	{
		if( m_game.isPaused() ) { return; }
		if( !m_dead )
		{
			m_dead = true;
			m_Vy = 0;
		}

		Vector3 p = transform.position;
		m_Vy += 0.98f * m_delta_time;
		p.y -= m_Vy;
		if( p.y < 0 )
		{
			p.y = 0;
			m_Vy *= -0.5f;
		}
		transform.position = p;

		if( m_attackTimer < 0 )
		{
			if( m_fade != null )
			{
				m_fade.vanish();
				string str = ( m_edata.boss == EnemyParam.Rank.Boss ) ? "act_boss_die02" : "act_enemy_die01";
				m_sound.Play( str , 0 , 1 );
			}
			setProc( MODE.MODE_vanish , -1 , true );

			if( m_edata.boss == EnemyParam.Rank.Boss )
			{
				m_sound.Play( 98 , 0 , 1 );
			}
		}
	}

	/// <summary>
	/// After the fade, the controller reports the death and normally removes the networked object.
	/// Once the boss is dead, every client instead drops the treasure and destroys its own copy.
	/// </summary>
	private void MODE_vanish_Proc()
	{
		// ヌル参照で落ちてた
		if( m_fade == null || m_fade.isFinished() )
		{
			bool boss = m_game.BossDead;
			if( isMine() )
			{
				ActionRPC.getInstance().deadEnemy( m_local_id );

				if( !boss )
				{
					destroyObject();
				}
			}

			if( boss )		// ボス時は、ボスだけが残るので、this.gameObject を削除する
			{
				createTreasureBox();
				Destroy( gameObject );
			}
		}
	}
	/// <summary>
	///ボス登場演出開始
	///演出用座標に移動させる
	/// </summary>
	public void startBossAppear( Matching.Obj _obj )
	{
		m_boss_effect = true;// 勝利演出でも出さないように

		if( m_fade != null )
		{
			m_fade.cancel_fade_in();
		}
		m_demo = true;
		m_act2D.enableBossHP( m_boss_id , false );
		// Position and rotation are saved so endBossAppear can restore them. The demo pose faces
		// the data angle plus 180.
		m_demo_p = transform.position;
		m_demo_q = transform.rotation;
		transform.position = _obj.pos;
		transform.rotation = Quaternion.Euler( 0 , _obj.rotate + 180 , 0 );
		m_roty = transform.rotation.eulerAngles.y;
		// Forced nop with a zero timer, and end_wandering is stopped, so nothing moves the enemy
		// during the demo.
		setProc( MODE.MODE_nop , 0 , true );
		StopCoroutine( "end_wandering" );
	}

	/// <summary>
	/// ボス登場演出のボス対応アニメ
	/// </summary>
	public void waitBossAppear()
	{
		animPlay( "op_demo" , 0 );
	}

	/// <summary>
	/// 演出終了
	/// 演出座標から元に戻す
	/// </summary>
	public void endBossAppear()
	{
		// Starts play from the saved position, turning to the target at once. Only the real owner
		// resumes the AI, since this checks photonView.isMine rather than isMine(); other clients
		// follow the stream.
		m_started = true;
		m_demo = false;
		if( m_boss_id >= 0 )
		{
			m_act2D.enableBossHP( m_boss_id , true );
		}
		transform.position = m_demo_p;
		initRotation( true );
		animPlay( m_anim_idle , 0.5f);
		if( photonView.isMine )
		{
			start_move( true );
		}
		else
		{
			setProc( MODE.MODE_network , -1 , true );
		}
	}

	private bool isOnTheGround()
	{
		// Only the real owner checks; other clients, hidden enemies and cleared stages always
		// count as grounded. A downward ray from height 1, 2 units long, must hit the mask.
		if( !photonView.isMine || !m_valid || ( m_game != null && m_game.isCleared() ) ) { return true; }
		Vector3 rp = transform.position;
		Vector3 vec = Vector3.down;
		rp.y = 1;
		RaycastHit rt = new RaycastHit();
		Ray ray = new Ray(rp, vec);
		if( Physics.Raycast( ray, out rt, 2, 1024 ) )		//壁限定だと通常地面にいるのである。
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// doDeadで消えなかったやつはここで消す
	/// </summary>
	/// <returns></returns>
	private IEnumerator checkOnTheGround()
	{
		// Failures add up over the enemy's life and are never reset. The sixth check that finds it
		// off the ground, or more than 10 units from y 0, kills it.
		int cnt = 0;
		while( true )
		{
			yield return new WaitForSeconds( 1 );
			Vector3 p = transform.position;
			if( Mathf.Abs( p.y ) > 10 || !isOnTheGround() )
			{
				Dorbetor.Log.e( "ActionEnemy.checkOnTheGround not on the ground!! " + cnt );
				if( ++cnt > 5 )
				{
					death( true );
					break;
				}
			}
		}
	}

	//BSで誰か移管しよう
	private void OnApplicationPause( bool pause )
	{
		// When the app is paused, control is handed to another client.
		if( pause && m_game != null )
		{
			m_game.transferOwner( photonView , m_stage );
		}
	}

	#region PlayerData struct

	/// <summary>
	/// Current target of this enemy. It is a struct kept in a field, so calls through mPlayerData
	/// change that field in place. Pos and Trans read m_obj.
	/// </summary>
	private struct PlayerData
	{
		private GameObject	m_obj;
		private ActionPlayer m_actionPlayer;
		private bool		m_mine;
		private float		m_missTime;
		private float		m_timer;
		private int			m_stage;

		public void init( int _stg , float _t )
		{
			m_obj = null;
			m_actionPlayer = null;
			m_mine = false;
			m_missTime = _t;
			m_timer = 0;
			m_stage = _stg;
		}

		/// <summary>
		/// Also resets the miss timer.
		/// </summary>
		public void set( ActionPlayer _pl )
		{
			m_actionPlayer = _pl;
			if( _pl != null )
			{
				m_obj = _pl.gameObject;
				m_mine = _pl.isLocalPlayer();
			}
			m_timer = 0;
		}

		/// <summary>
		/// Counts the time during which the target is not the given player; with miss_time 3 and
		/// steps of 0.5, seven steps drop it. Returns true when there is no target.
		/// </summary>
		public bool update( ActionPlayer _pl , float _t )
		{
			if( equal( _pl ) )
			{
				m_timer = 0;
			}
			else
			{
				m_timer += _t;
				if( m_timer > m_missTime )
				{
					set( null );
				}
			}

			return m_actionPlayer == null;
		}

		/// <summary>
		/// Valid also requires the player to be valid on the enemy's stage.
		/// </summary>
		public bool Valid { get { return m_actionPlayer != null && m_actionPlayer.isValid(m_stage); } }
		public bool Mine { get { return m_mine; } }
		public GameObject Obj { get { return m_obj; } }
		public Vector3 Pos { get { return m_obj.transform.position; } }
		public Transform Trans { get { return m_obj.transform; } }
		public bool equal( ActionPlayer _ap ) { return m_actionPlayer == _ap; }
		public float MissTime { set { m_missTime = value; } }
	};

	#endregion
	
	#region CollisionChecker class

	/// <summary>
	/// Caches line of sight to one object between update calls. A ray starts one unit above the
	/// enemy and points along the direction from the enemy to the object. The object counts as
	/// visible when nothing on layer mask 1024 is hit. The result is reused for the same object
	/// until update clears it, and a null object is never visible.
	/// </summary>
	private class CollisionChecker
	{
		Transform t;
		GameObject o;
		bool f;

		public CollisionChecker( Transform _t )
		{
			t = _t;
			o = null;
			f = false;
		}

		public void update()
		{
			o = null;
		}

		public bool isVisible( GameObject _obj , float _height )
		{
			if( _obj == null ){ f = false; }
			else if( _obj != o )
			{
				o = _obj;
				Vector3 p = t.position;
				Vector3 v = o.transform.position - p;
				p.y++;
				RaycastHit rt = new RaycastHit();
				f = !Physics.Raycast( p , v , out rt , v.magnitude , 1024 );
			}
			return f;
		}
	};
	#endregion

	#region CollisionStatus class



	/// <summary>
	/// Invulnerability state during attacks. startAttack stores which phases of the current attack
	/// are protected. setStatus then switches a phase to Perfect or Harf protection, or back to
	/// Normal. NoDamage is true only for Perfect.
	/// </summary>
	private class CollisionStatus
	{
		/// <summary>
		/// Harf marks half protection rather than full. Jump leaves the status unchanged when a
		/// listed phase is set.
		/// </summary>
		[Flags]
		public enum Type
		{
			PreAttack = 1,
			Attacking = 2,
			PostAttack = 4,
			Harf = 8,
			Jump = 16
		};

		private enum Status
		{
			Normal,			// 通常
			Perfect,		// 無敵
			Harf			// 中段無敵
		};

		private Collider m_col;
		private Type m_type;
		private Status m_status;
		private bool m_def;
		private bool m_started;
		private bool m_dead;

		public CollisionStatus( Collider _c , bool _d )
		{
			m_col = _c;
			m_def = _d;
		}

		/// <summary>
		/// Called the first time the enemy becomes valid.
		/// </summary>
		public void start()
		{
			m_started = true;
			reset();
		}

		public void off()
		{

		}

		/// <summary>
		/// Moves the collider's object to another layer and deactivates every child carrying
		/// EnemyCollision, so the body stops taking hits.
		/// </summary>
		public void death()
		{
			m_col.gameObject.layer = 16;
			Utility.OperateChildren.exec(m_col.gameObject, delegate(GameObject obj) {
				if (obj.GetComponent<EnemyCollision>() != null)
				{ obj.SetActive(false); }
			});
			reset();
		}

		public void startAttack( Type _type )
		{
			m_type = _type;
			reset();
		}

		public void setStatus( Type _type )
		{
			if( ( m_type & _type ) != 0 )
			{
				// ジャンプ状態は無敵
				if( ( m_type & Type.Jump ) != 0 )
				{
					return;
				}
				m_status = ( ( m_type & Type.Harf ) != 0 ) ? Status.Harf : Status.Perfect;
			}
			else
			{
				reset( true );
			}
		}

		public void reset( bool _force_enable = false )
		{
			m_status = Status.Normal;
		}

		public bool Started { get { return m_started; } }
		public bool NoDamage { get { return m_status == Status.Perfect; } }
		public bool Normal { get { return m_status == Status.Normal; } }
	}
	#endregion

	#region DamageParameter class

	/// <summary>
	/// Result object reused by DamageParameter; each call overwrites the same instance.
	/// </summary>
	public class DamageResult
	{
		public int m_val;
		public int m_add;
		public Action2DDamage.Type m_attr;
		public bool m_critical;
		public bool m_spatk;

		public DamageResult() { }

		public void m_reset()
		{
			m_val = 0;
			m_attr = Action2DDamage.Type.Normal;
			m_critical = false;
		}
	}

	/// <summary>
	/// Damage formula and down gauge built from enemy data. m_ESp and m_ESm are 1 minus the shield
	/// values, so a shield of 0.3 keeps 70 percent of the attack.
	/// </summary>
	private class DamageParameter
	{
		/// メンバ変数
		private float m_EPD;
		private float m_EMD;
		private float m_ESp;
		private float m_ESm;
		private int m_attw;
		private int m_atts;
		private float m_attcn;
		private float m_attcw;
		private float m_attcs;
		private int m_attribute;
		private DamageResult m_result;

		private bool m_downing;
		private int m_down_damage;
		private int m_total_damage;

		public DamageParameter( EnemyParam _param, float _hp_rate)
		{
			m_EPD = _param.def;
			m_EMD = _param.mdef;
			m_ESp = 1 - _param.shield;
			m_ESm = 1 - _param.mshield;
			m_attw = _param.attw;
			m_atts = _param.atts;
			m_attcn = _param.attnc;
			m_attcw = _param.attwc;
			m_attcs = _param.attsc;
			m_attribute = (int)_param.attr;
			m_result = new DamageResult();

			// The down threshold is a percentage of base hp, where the data percentage is first
			// scaled by the level factor and truncated. For example, hp 1000, down_damage 30 and
			// factor 1 give 300. A result of 0 or less means the enemy never goes down.
			int d = (int) ( _param.down_damage * _hp_rate );
			m_down_damage = d <= 0 ? int.MaxValue : _param.hp * d / 100;
			m_total_damage = 0;
		}

		/// <summary>
		/// Computes damage for a player hit. Physical: (power * (1 - shield) - def * PDef) *
		/// sp_rate. Non-physical hits with a skill id below 450000 use the magic values; higher ids
		/// average both and skip sp_rate. A critical multiplies by critical_bonus, then adds
		/// critical_addon. Results below 1 become 1. An attribute factor above 1 adds pow * (factor
		/// - 1), at least 1, as a separate part; otherwise the factor scales pow. Power of 0 or
		/// less gives 0.
		/// </summary>
		public DamageResult getDamageValue( ActionPlayer.AttackData _ad , EnemyStatus.ParamDown _down )
		{
			float pow = 0;
			float pow2 = 0;
			bool cr = false;

			bool sAttr = _ad.attribute == m_atts;
			bool wAttr = _ad.attribute == m_attw;

			if( _ad.power > 0 )
			{
				Dorbetor.Log.d("■■■■　敵人的傷害計算 ■■■■");

				// The factor is the strong-attribute factor when the hit's attribute equals
				// m_atts, the weak one when it equals m_attw, and the neutral one otherwise.
				// Equipment multiplies it by its entry for the enemy's attribute.
				float attr = sAttr ? m_attcs : wAttr ? m_attcw : m_attcn;

				Dorbetor.Log.d("攻撃側属性:"+_ad.attribute+" 強属性:"+m_atts+" 弱属性:"+m_attw);
				Dorbetor.Log.d("強属性:" + sAttr + " 弱属性:" + wAttr + " 属性倍率:" + attr);

				if( _ad.equip != null )
				{
					attr *= _ad.equip.pr_atk[m_attribute];
					Dorbetor.Log.d("攻撃倍率: x" + _ad.equip.pr_atk[m_attribute] + "(属性:" + m_attribute +")");
				}

				pow = _ad.Physical ?
					( _ad.power * m_ESp - m_EPD * _down.PDef ) * _ad.sp_rate :
					_ad.skill.id < 450000 ?
					( _ad.power * m_ESm - m_EMD * _down.MDef ) * _ad.sp_rate :
					(_ad.power * (m_ESp + m_ESm) * 0.5f - (m_EPD * _down.PDef + m_EMD * _down.MDef) * 0.5f);

				if ( _ad.Physical )
				{
					Dorbetor.Log.d("物理攻撃 ("+_ad.power + "x" + m_ESp + "-" + m_EPD + "x" + _down.PDef + ")x" + _ad.sp_rate);
				}
				else if (_ad.skill.id < 450000)
				{
					Dorbetor.Log.d("魔法攻撃 (" + _ad.power + "x" + m_ESm + "-" + m_EMD + "x" + _down.MDef + ")x" + _ad.sp_rate);
				}
				else
				{
					Dorbetor.Log.d("その他攻撃 " + _ad.power + "x(" + m_ESp + "+" + m_ESm + ")x0.5 - (" + m_EPD + "x" + _down.PDef + "+" + m_EMD + "x" + _down.MDef + ")x0.5");
				}

				Dorbetor.Log.d("攻撃力:" + pow);

				if (UnityEngine.Random.value < _ad.critical_rate)
				{
					pow *= _ad.critical_bonus;
					pow += _ad.critical_addon;
					cr = true;
				}
				Dorbetor.Log.d("クリティカル率:"+ _ad.critical_rate +" "+ (cr?"発動！":"不発"));

				if ( pow < 1 )
				{
					pow = 1;
				}
				else if( attr > 1 )
				{
					// Example: pow 100 with factor 1.5 gives val 100 and add 50; factor 0.5 gives
					// val 50 and add 0.
					pow2 = pow * ( attr - 1 );
					if( pow2 < 1 ) { pow2 = 1; }
				}
				else
				{
					pow *= attr;
				}
			}

			Dorbetor.Log.d("攻撃力(属性込み):" + pow + " +"+pow2);

			m_result.m_val = (int) pow;
			m_result.m_add = (int) pow2;
			// Display type: special attacks take priority, then strong, weak and normal.
			m_result.m_attr = _ad.special ? Action2DDamage.Type.Special :
				sAttr ? Action2DDamage.Type.Strong :
				wAttr ? Action2DDamage.Type.Weak : Action2DDamage.Type.Normal;
			m_result.m_critical = cr;
			m_result.m_spatk = !_ad.Physical;

			return m_result;
		}

		/// <summary>
		/// Adds to the down gauge while the enemy is not downed; passing the threshold downs it.
		/// Returns the downed flag, so a hit while downed returns true without adding anything.
		/// </summary>
		public bool addDamage( int _dam )
		{
			if( !m_downing )
			{
				m_total_damage += _dam;
				if( m_total_damage > m_down_damage )
				{
					setDowned();
				}
			}
			return m_downing;
		}

		/// <summary>
		/// Clears the gauge only after a down has happened.
		/// </summary>
		public void resetDamage()
		{
			if( m_downing )
			{
				m_total_damage = 0;
				m_downing = false;
			}
		}

		public void setDowned() { m_downing = true; }
		public bool isDowned() { return m_downing; }
	};
	#endregion

	#region AttackData struct

	/// <summary>
	/// Enemy attack values passed to players through getDamaged. Power and magic power are scaled
	/// by level and by the enemy's status factors, then truncated. On an exception the message is
	/// logged and the remaining fields keep their default values.
	/// </summary>
	public class AttackData
	{
		public readonly EnemyAttackParam m_data;
		public readonly int m_power;
		public readonly int m_mpower;
		public readonly int m_attribute;
		public readonly Vector3 m_vec;
		public readonly bool m_down;
		public AttackData(EnemyAttackParam _ap , Matching.LvData _lv , EnemyStatus.ParamDown _st , Vector3 _vec , bool _dw )
		{
			try
			{
				m_data = _ap;

				m_power = (int)( _ap.power * _lv.atk * _st.PAtk );
				m_mpower = (int)(_ap.mpower * _lv.matk * _st.MAtk );
				m_attribute = _ap.attribute;
				m_vec = _vec;
				m_down = _dw;
			}
			catch( System.Exception e )
			{
				Dorbetor.Log.e( e.Message );
			}
		}
	};
	#endregion

	#region AttackTbl

	/// <summary>
	/// One table per attack. It holds an EffectPlayer for each of the five effect types the data
	/// defines, and slot 0 plays without a parent.
	/// </summary>
	private class AttackTbl
	{
		public EnemyAttackParam m_data;
		private bool m_cancel;
		private readonly bool m_seq;
		private const int m_num_effect = 5;
		private EffectPlayer[] m_effect_player = new EffectPlayer[m_num_effect];

		public AttackTbl(EnemyAttackParam d, Transform t)
		{
			m_data = d;
			m_seq = (d.type & (int)SpecialAttack.Sequencial) != 0;

			for (int i = 0; i < m_num_effect; i++)
			{
				EnemyAttackParam.EffectData ed = d.effect((EnemyAttackParam.EffectType)i);
				if (ed != null)
				{
					m_effect_player[i] = new EffectPlayer(ed, t, i == 0);
				}
			}
		}

		/// <summary>
		/// Plays one effect type. It waits the effect's delay, then plays once, or for Sequencial
		/// attacks once per step of ea.time at origin index i (a single step for CollisionSeq).
		/// m_cancel, set by StopEffect, ends it at the next wait.
		/// </summary>
		public IEnumerator PlayEffect(EnemyAttackParam.EffectType _type, Transform _t)
		{
			m_cancel = false;
			EffectPlayer ep = m_effect_player[(int)_type];
			if (ep == null) { yield break; }

			float t = ep.Delay;
			if (t > 0)
			{
				yield return new WaitForSeconds(t);
				if (m_cancel) { yield break; }
			}

			if (m_seq)
			{
				float[] ft = m_data.time;
				int n = m_data.type == (int)SpecialAttack.CollisionSeq ? 1 : ft.Length;
				for (int i = 0; i < n; i++)
				{
					// ウエイトをとる
					yield return new WaitForSeconds(ft[i]);
					if (m_cancel) { yield break; }
					ep.Play(_t, i);
				}
			}
			else
			{
				ep.Play(_t);
			}
		}

		public void StopEffect()
		{
			m_cancel = true;
			for (int i = 0; i < m_num_effect; i++)
			{
				EffectPlayer ep = m_effect_player[i];
				if (ep == null) { continue; }

				ep.Stop();
				break;
			}
		}

		/// <summary>
		/// Bullet attacks read the prefab and origins from the BULLET slot.
		/// </summary>
		public EffectPlayer getEffect(EnemyAttackParam.EffectType _type)
		{
			return m_effect_player[(int)_type];
		}

		public void releaseEffect()
		{
			for (int i = 0; i < m_num_effect; i++)
			{
				EffectPlayer ep = m_effect_player[i];
				if (ep == null) { continue; }

				ep.finish();
				break;
			}
		}
	}
	#endregion

	#region EffectPlayer

	/// <summary>
	/// エフェクトだけ再生する
	/// </summary>
	private class EffectPlayer
	{
		/// <summary>
		/// Child transforms named in the data, used as bullet origins.
		/// </summary>
		public readonly Transform[] m_origin;
		private readonly Transform[] m_parent;
		private readonly int m_type;
		private Vector3 m_offset = Vector3.zero;
		private readonly bool m_prefab;
        private readonly DataManager m_dataManager;
		private readonly float m_delay;
		private readonly int m_num = 1;
		private GameObject[] m_obj;

		/// <summary>
		/// Parses the origin text. With a comma past the first character it is an x,y,z offset,
		/// parsed culture-invariant, so "0,1.5,0.5" gives that vector. Otherwise it is a list of
		/// space-separated child names, with one effect per name. Empty text means one effect at
		/// _t, and with _pf no parent is used.
		/// </summary>
		public EffectPlayer( EnemyAttackParam.EffectData _ed , Transform _t , bool _pf)
		{
            m_dataManager = DataManager.get();
			m_prefab = _pf;

			m_type = _ed.effect.id;

			Transform[] tp = null;
			if( !string.IsNullOrEmpty( _ed.origin ) )
			{
				string s = _ed.origin.Trim();
				if( s.IndexOf( "," ) > 0 )
				{
					string[] po = s.Split( new string[] { "," } , 3 , System.StringSplitOptions.None );
					m_offset = new Vector3( float.Parse( po[0], System.Globalization.CultureInfo.InvariantCulture ) , float.Parse( po[1], System.Globalization.CultureInfo.InvariantCulture ) , float.Parse( po[2], System.Globalization.CultureInfo.InvariantCulture ) );
				}
				else
				{
					string[] pas = s.Split( new string[] { " " } , System.StringSplitOptions.RemoveEmptyEntries );
					m_num = pas.Length;
					m_origin = new Transform[ m_num ];
					tp = new Transform[ m_num ];
					for( int i = 0; i < m_num; i++ )
					{
						m_origin[ i ] = tp[ i ] = Utility.FindChild( _t , pas[ i ] );
					}
				}
			}
			else
			{
				tp = new Transform[1];
				tp[ 0 ] = _t;
			}

			m_delay = _ed.delay;
			m_parent = m_prefab ? null : tp;
			m_obj = new GameObject[m_num];
		}

		public void finish()
		{

		}

		/// <summary>
		/// Plays one effect per origin, at _t plus the offset rotated by _t, parented when parents
		/// exist. Each spawned object is kept for Stop.
		/// </summary>
		public void Play(Transform _t)
		{
			Vector3 ar = _t.position + Utility.rotateVector(m_offset, _t.rotation);

			for (int i = 0; i < m_num; i++)
			{
				Transform t = m_parent == null ? null : m_parent[i];
				m_dataManager.PlayEffect(
					m_type, t,
					ar, Quaternion.identity,
					(obj, pref) =>
					{
						if (i < m_obj.Length)
						{
							m_obj[i] = obj;
						}
						else
						{
							Dorbetor.Log.e("ActionEnemy.EffectPlayer.Play m_obj.Length:" + m_obj.Length + " idx:" + i);
						}
					});
			}
		}

		/// <summary>
		/// Plays only at origin _id, wrapping ids past the end to 0. Without parents nothing plays.
		/// </summary>
		public void Play(Transform _t, int _id)
		{
			if (m_parent == null ||
				m_parent.Length == 0) { return; }

			if (_id >= m_parent.Length) { _id = 0; }
			Vector3 ar = _t.position + Utility.rotateVector(m_offset, _t.rotation);

			Transform t = m_parent == null ? null : m_parent[_id];
			m_dataManager.PlayEffect(
				m_type, t,
				ar, Quaternion.identity,
				(o, pref) =>
				{
					if (_id < m_obj.Length)
					{
						m_obj[_id] = o;
					}
					else
					{
						Dorbetor.Log.e("ActionEnemy.EffectPlayer.Play m_obj.Length:" + m_obj.Length + " idx:" + _id);
					}
				});
		}

		/// <summary>
		/// Sends Stop to each spawned effect that is still active.
		/// </summary>
		public void Stop()
		{
			for (int i = 0; i < m_num; i++)
			{
				GameObject go = m_obj[i];
				if (go != null && go.activeSelf)
				{
					go.SendMessage("Stop", true);
				}
			}
		}

		/// <summary>
		/// Returns the prefab for the effect id; bullet attacks use it.
		/// </summary>
		public GameObject getPrefab()
		{
            return m_dataManager.getEffectPrefab(m_type);
		}

        public float Delay { get { return m_delay; } }
	}

	#endregion

	#region AttackSelector class

	/// <summary>
	/// Holds an enemy's attacks and chooses the next one. An attack named by another's next_id is
	/// reached only through that chain. Attacks with a negative dist_near are counters. The rest
	/// are normal picks, keyed from 0 in data order. m_index is the cursor for both kinds of
	/// search.
	/// </summary>
	private class AttackSelector
	{
		private int m_id;
		private Matching.LvData m_level;
		private bool m_random;
		private Dictionary<int, EnemyAttackParam> m_all;
		private Dictionary<int, EnemyAttackParam> m_first;
		private Dictionary<int, EnemyAttackParam> m_seq;
		private Dictionary<int, EnemyAttackParam> m_counter;
		private EnemyAttackParam m_now;
		private int m_index;

		private int m_maxHP;

		private Dictionary<int, AttackTbl> m_tbl;
		private bool m_interval;

		public AttackSelector(int _local_id, Matching.LvData _lv,
			List<EnemyAttackParam> _atk, bool _rnd, int _hp, Transform _t)
		{
			m_id = _local_id;
			m_level = _lv;
			m_random = _rnd;
			m_maxHP = _hp;
			init(_atk, _t);
		}

		/// <summary>
		/// The first pass builds effect tables and collects follow-up ids; Generate attacks
		/// register their generator with ActionMain under this local id. The second pass sorts the
		/// attacks into the lists.
		/// </summary>
		private void init(List<EnemyAttackParam> _atk, Transform _t)
		{
			ActionMain am = ActionMain.getInstance();
			m_tbl = new Dictionary<int, AttackTbl>();
			List<int> sl = new List<int>();
			int n = _atk.Count;
			for (int i = 0; i < n; i++)
			{
				EnemyAttackParam ep = _atk[i];
				m_tbl.Add(ep.id, new AttackTbl(ep, _t));

				if (ep.next_id > 0)
				{
					sl.Add(ep.next_id);
				}
				if (ep.type == (int)SpecialAttack.Generate)
				{
					am.addGenerator(m_id, ep.id, ep.gen, m_level);
				}
			}

			m_all = new Dictionary<int, EnemyAttackParam>();
			m_first = new Dictionary<int, EnemyAttackParam>();
			m_seq = new Dictionary<int, EnemyAttackParam>();
			m_counter = new Dictionary<int, EnemyAttackParam>();

			int num = 0;
			int cnt = 0;
			for (int i = 0; i < n; i++)
			{
				EnemyAttackParam ep = _atk[i];
				m_all.Add(ep.id, ep);
				if (sl.Contains(ep.id))
				{
					m_seq.Add(ep.id, ep);
				}
				else if (ep.dist_near < 0)
				{ m_counter.Add(cnt, ep); ++cnt; }
				else
				{
					m_first.Add(num, ep); ++num;
				}
			}
		}

		private int getRandomIndex()
		{
			return UnityEngine.Random.Range(0, m_first.Count);
		}

		/// <summary>
		/// Scans _dic cyclically, starting at _startID mod count, for the first attack with
		/// dist_near &lt; _d &lt; distance whose HP rule passes, and leaves m_index there. HP rule
		/// with max 1000 and HP 400 (40 percent): hp 0 always passes, hp 50 passes below 50
		/// percent, hp -30 passes above 30, and hp -60 fails. Returns null when nothing fits.
		/// </summary>
		private EnemyAttackParam checkAttack(Dictionary<int, EnemyAttackParam> _dic, int _startID, int _hp, float _d)
		{
			int n = _dic.Count;
			if( n > 0 )
			{
				m_index = _startID = _startID % n;
				for( int i = 0; i < n; i++ )
				{
					EnemyAttackParam ea = _dic[ m_index ];
					if( ea.distance > _d && _d > ea.dist_near )
					{
						// HP条件
						if( ea.hp == 0) // 無し
						{
							return ea;
						}

						// Integer percent, truncated: 399 out of 1000 gives 39.
						int g = _hp * 100 / m_maxHP;
						if ( ea.hp > 0 && g < ( float ) ea.hp ) // 超えたら
						{
							return ea;
						}
						else if ( ea.hp < 0 && g > ( float ) ( -ea.hp ) )  // 超えるまで
						{
							return ea;
						}
					}
					m_index++;
					m_index %= n;
				}
			}
			return null;
		}

		public void setNextAttack(int _id)
		{
			if (_id >= 0)
			{
				if (m_all.ContainsKey(_id))
				{
					m_now = m_all[_id];
				}
				else
				{
					Dorbetor.Log.e(string.Format("AttackSelector _id[{0}] is not exist !", _id));
				}
			}
		}

		/// <summary>
		/// In counter mode, returns the next counter attack in turn. Otherwise a pending follow-up
		/// from next_id is returned without any distance or HP check. Failing both, a normal search
		/// starts at a random index or just after the last one. Returns -1 when nothing was chosen.
		/// </summary>
		public int getNextAttack(int _hp, float _d , bool _counter )
		{
			if (_counter)
			{
				m_now = getCounterAttack( _hp, _d );
				return m_now == null ? -1 : m_now.id;
			}

			if (m_now != null)
			{
				int n = m_now.next_id;
				if (n > 0) //参照用にあらかじめ予約しておく
				{
					m_now = m_seq[n];
					return m_now.id;
				}
			}

			int startID = m_random ? getRandomIndex() : m_index + 1;
			m_now = checkAttack( m_first , startID , _hp , _d );
			return m_now == null ? -1 : m_now.id;
		}

		private EnemyAttackParam getCounterAttack( int _hp, float _d)
		{
			if( m_counter.Count > 0 )
			{
				m_index = (m_index+1)%m_counter.Count;
				m_now = m_counter[m_index];
			}
			else
			{
				m_now = null;
			}
			return m_now;
		}

		/// <summary>
		/// Wait before the next attack. It is the chosen attack's interval, which also marks the
		/// wait as an interval. With nothing chosen it is 2 seconds, or float.MaxValue when the
		/// enemy has no attacks.
		/// </summary>
		public float getTimer()
		{
			float ret = 2;
			if (m_now != null)
			{
				ret = m_now.interval;
				m_interval = true;
			}
			else
			{
				m_interval = false;
				if (m_tbl.Count == 0)
				{
					ret = float.MaxValue;
				}
			}
			return ret;
		}

		public bool Interval { get { return m_interval; } }
		public EnemyAttackParam Attack { get { return m_now; } }

		public AttackTbl getAttackTbl(int _id)
		{
			return m_tbl[ _id ];
		}

		public void releaseEffect()
		{
			foreach( KeyValuePair<int, AttackTbl> kp in m_tbl )
			{
				kp.Value.releaseEffect();
			}
		}

		public void stopEffect()
		{
			foreach (KeyValuePair<int, AttackTbl> kp in m_tbl)
			{
				kp.Value.StopEffect();
			}
		}
	};
	#endregion

	#region DevParam class

	/// <summary>
	/// Tuning values read once from GameParam and shared by all enemies through a static field: the
	/// death and boss knockback multipliers and a synch time.
	/// </summary>
	private class DevParam
	{
		public float force_dead;
		public float force_boss;
		public float synch_time;

		public DevParam()
		{
			force_dead = GameParam.getFloat( GameParam.ID.ObjEnemyForceDead );
			force_boss = GameParam.getFloat( GameParam.ID.ObjEnemyForceBoss );
			synch_time = GameParam.getFloat( GameParam.ID.ObjEnemySynchTime );
		}
	};
	#endregion
}
