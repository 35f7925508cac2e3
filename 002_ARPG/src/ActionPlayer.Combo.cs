/*
 * Declares the nested types ActionPlayer uses for attacks: combo input timing, weapon and magic
 * effects with their hit collisions, skill tables split into up to three animation sequences, and
 * the AttackData handed to ActionEnemy.get_damaged. A ComboTbl fixes speed-scaled timing windows.
 * ComboInfo.start records when a window opens, and getResult scores an input time against it and
 * then ends it. MagicEffect and AttackEffect fetch effects from DataManager and keep per-object
 * state, so repeated plays reuse it. AttackSkillTbl unpacks a SkillAttack's packed collision
 * states and its optional side animations.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Dorbetor;

using ARPG.Action;

/// <summary>
/// プレイヤーのアクション処理
/// </summary>
public partial class ActionPlayer : Photon.MonoBehaviour
{
	#region 宣言

	/// <summary> 衝突判定部分の状態 </summary>
	public enum CollisionState
	{
		Normal = 0,		//通常
		SuperArmor,		//スーパーアーマー仕様
		NoDamage,		//無敵仕様
	}

	/// <summary>
	/// 入力判定用情報
	/// </summary>
	public class ComboInfo
	{
		public class Result
		{
			public bool success, just;
			public float delay;

			/// <summary>
			/// The elapsed time d is scaled by sp before it is compared with the table. delay is
			/// the time left until blend_time, divided back by sp and clamped at zero. With combo 0
			/// to 0.7, just 0.2 to 0.4, blend_time 0.5, d 0.25 and sp 1, the result is success and
			/// just, with a delay of 0.25.
			/// </summary>
			public void calc(ComboTbl c, float d, float sp)
			{
				d *= sp;
				success = (c.combo_start <= d) && (d <= c.combo_end);
				// The just window uses strict bounds, so a time exactly on just_start or just_end
				// counts only as success.
				just = success && (c.just_start < d) && (d < c.just_end);
				delay = (c.blend_time - d) / sp;
				if (delay < 0.0f)
					delay = 0.0f;
			}
		}

		public float time;
		public ComboTbl combo;

		private GameObject obj;
		private bool ended;
		private bool extended;
		private bool	info;
		private Result	result;
		private DataManager d;
		private Transform parent;
		private Action2D a2d;

		public bool active { get { return !ended; } }

		
		/// <summary>
		/// Only w == 2 sets a2d, the DataManager and the effect bone. For any other value d stays
		/// null, so effect exits at once and end never shows timing.
		/// </summary>
		public ComboInfo(int w, Transform t, Action2D a)
		{
			result = new Result();
			if(w == 2)
			{
				a2d = a;
				d = DataManager.get();
				d.LoadEffect(555);
				parent = Utility.FindChild(t, "dj_bu_l_dy");
			}
		}

		public Result getResult(float t, float sp)
		{
			if (extended) Log.d("Extended");
			if (combo == null)
			{
				result.success = false;
				return result;
			}
			result.calc(combo, t - time, sp);

			// Result code for end: 0 means just, 1 means success, 2 means a miss before blend_time
			// is reached (delay > 0), and 3 means a miss after it.
			int	n = result.just ? 0 : (result.success ? 1 : (result.delay > 0 ? 2 : 3));

			end(n);
			return result;
		}

		/// <summary>
		/// Opens a new window at t. Clearing info means timing is shown only once effect has run
		/// for this window.
		/// </summary>
		public void start(float t, ComboTbl c)
		{
			time = t;
			combo = c;
			ended = false;
			extended = false;
			info = false;
		}
		
		/// <summary>
		/// Coroutine that marks info, waits t seconds, and plays effect 555 on the bone only if the
		/// window was not ended during the wait.
		/// </summary>
		public IEnumerator effect(float t)
		{
			if (d == null)
				yield break;

			info = true;
			yield return new WaitForSeconds(t);
			if (ended)
				yield break;

			d.PlayEffect(555, parent);
		}
		
		/// <summary>
		/// A negative i ends the window without showing timing.
		/// </summary>
		public void end(int i)
		{
			if (a2d != null && info && i >= 0)
				a2d.showComboTiming(i, Vector3.zero);

			if ((obj != null) && (obj.activeSelf))
				obj.SendMessage("Stop");

			ended = true;
		}

		public void extend(float t)
		{
			// Moves the start back so that the elapsed time at t equals blend_time. This needs
			// combo to have been set by start.
			time = t - combo.blend_time;
			ended  = false;
			extended = true;
		}
	}

	/// <summary>
	/// ボンバーコンボ入力情報
	/// </summary>
	public class ComboTbl
	{
		public float blend_time, combo_start, combo_end, just_start, just_end;

		/// <summary>
		/// Times are divided by speed, and just is first clamped to blend. With blend 1.0, just
		/// 0.6, js 0.1, cs 0.4 and speed 2, blend_time is 0.5 and the centre is 0.3. That gives a
		/// just window of 0.2 to 0.4, and a combo window from -0.1, clamped to 0, up to 0.7. Only
		/// the starts are clamped; the ends are not capped at blend_time.
		/// </summary>
		public ComboTbl(float blend, float just, float js, float cs, float speed)
		{
			float	spd_inv = 1.0f / speed;

			if (just > blend) just = blend;

			blend_time = blend * spd_inv;
			float	j = just * spd_inv;
			float	j1 = j - js, j2 = j + js;
			just_start = j1 < 0.0f ? 0.0f : j1;
			just_end = j2;

			float	c1 = j - cs, c2 = j + cs;
			combo_start = c1 < 0.0f ? 0.0f : c1;
			combo_end = c2;
		}	
	}

	/// <summary>
	/// 魔法用エフェクト情報
	/// </summary>
	public class MagicEffect
	{
		/// <summary>
		/// Binds one effect GameObject to an AttackCollision whose hit callback applies the current
		/// AttackData. restart swaps in new data when the same object is played again.
		/// </summary>
		private class MagicData
		{
			private AttackData data;
			private AttackCollision col;
			private Transform tr;

			void	hit(Collider c)
			{
				// Only the local player's effects deal damage; on other players' copies the hit is
				// ignored.
				if (!data.player.isLocalPlayer())
					return;
				
				// The knockback direction runs from the caster's transform to the hit collider.
				Vector3	v = (c.transform.position - tr.position).normalized;
							
				data.vec = v;
				data.collider = c;
				ActionEnemy e = c.GetComponent<ActionEnemy>();
				// A collider without ActionEnemy is traced through EnemyCollision to the enemy's
				// base object. If neither is found, the hit does nothing.
				if (e == null)
				{
					var ec = c.GetComponent<EnemyCollision>();
					e = (ec != null)?	ec.getEnemyBaseObject().GetComponent<ActionEnemy>() : null;
				}

				if (e != null) 
				{
					Log.landatia(" ActionPlayer.MagicEffect.hit");
					e.get_damaged(data);
				}
			}

			

			public void restart(AttackData ad)
			{
				data = ad;
				col.resetActive(data.player.isLocalPlayer(), hit);
			}

			
			public	MagicData(GameObject obj, ActionPlayer pl, AttackData ad)
			{
				data = ad;
				tr = pl.transform;
				col = new AttackCollision(obj.transform, hit, Layer.ID.PlayerAttack, AttackCollision.Offset.None);
				col.setActive(data.player.isLocalPlayer());
			}
		}

		private ActionPlayer ap;
		private DataManager m;
		/// <summary>
		/// Keyed by effect GameObject, so an object that PlayEffect hands back again reuses its
		/// MagicData through restart instead of building another AttackCollision.
		/// </summary>
		private	Dictionary<GameObject, MagicData> d;

		public MagicEffect(ActionPlayer player)
		{
			ap = player;
			m = DataManager.get();
			d = new Dictionary<GameObject, MagicData>();
		}

		public void Play(int id, Transform parent, Vector3 pos, Quaternion rot, AttackData ad)
		{			
			MagicParam	p = m.Magic(id);

			m.PlayEffect(p.effect, parent, pos, rot, (obj, pre) => {
                if (this == null)
                {
                    return;
                }

				if (d.ContainsKey(obj))
				{
					d[obj].restart(ad);
				}
				else
				{
					d.Add(obj, new MagicData(obj, ap, ad));
				}
			}, true);
		}
	}

	/// <summary>
	/// 通常攻撃エフェクト情報
	/// </summary>
	public class AttackEffect
	{
		private GameObject	locus;
		private int		hit;
		private int[]	maxcombo;
		private Transform	parent;
		private DataManager	d;
		private string[] tbl = {"dj_bu_r_dy", "dj_bu_l_dy", "dj_bu_r_dy"};

		public AttackEffect(Transform t, DamageParameter dp)
		{
			d = DataManager.get();
			// weapon_type and atk_attr_type are 1-based. w indexes tbl, so weapon_type must be 1
			// to 3.
			int	w = dp.weapon_type - 1;
			int	a = dp.atk_attr_type - 1;
			CardData.RARITY r = (CardData.RARITY)dp.rarity;
			parent = Utility.FindChild(t, tbl[w]);

			// Each weapon spans 42 IDs and each attribute spans 7. For weapon_type 2 and
			// atk_attr_type 3 this gives 1000 + 42 + 14 = 1056. hit is then 1057 at SR or above
			// and 1060 below it. The max combo pair is 1058 and 1059 at UR or above, otherwise
			// 1061 and 1062.
			int	main_id = 1000 + w * 7 * 6 + a * 7;

			// The trail object is created only from SR up. Below that, locus stays null and
			// PlayLocus does nothing.
			if (r >= CardData.RARITY.SR)
				d.PlayEffect(main_id, parent, false, (obj, pre) => {
                    if (this == null)
                    {
                        return;
                    }

					obj.transform.localScale = Vector3.one;
					locus = obj;
				});
			
			// SR and up use hit offset 1; lower rarities use 4.
			int hit_id = (r >= CardData.RARITY.SR)? 1 : 4;
			hit = main_id + hit_id;
			d.LoadEffect(hit);

			int max_id = (r >= CardData.RARITY.UR)? 2 : 5;
			maxcombo = new int[2];
			maxcombo[0] = main_id + max_id;
			maxcombo[1] = main_id + max_id + 1;
			d.LoadEffect(maxcombo[0]);
			d.LoadEffect(maxcombo[1]);
		}

		public void PlayHit(Vector3 p)
		{
			d.PlayEffect(hit, p);
		}

		public void PlayLocus(bool flg)
		{
			if (locus != null)
				locus.SetActive(flg);
		}

		/// <summary>
		/// n must be 0 or 1. With 0 the effect plays on the weapon bone, with 1 on the given
		/// transform.
		/// </summary>
		public void PlayMaxCombo(Transform t, int n)
		{
			Transform	tr = (n == 0)? parent : t;

			d.PlayEffect(maxcombo[n], tr, Vector3.zero, default(Quaternion), null, true);
		}
	}

	private enum Attacking
	{
		None = 0,
		Normal,
		Skill,
		Special,
		/// <summary>
		/// Soul shares Special's value 3, so Stop comes out as 4, and a switch cannot tell Soul
		/// from Special.
		/// </summary>
		Soul = Special,	// ソウル (ボタン2) はスペシャル
		Stop
	}

	/// <summary>
	/// データ初期化用
	/// </summary>
	public class InitData
	{
		public int 		_user_id;
		public string	name;
		public int		level;
		public int		ghost_id;
		public int		actor_score;
		/// <summary>
		/// The friend constructor leaves mine false. The own-player constructor leaves is_npc false
		/// and sets ghost_id to -1.
		/// </summary>
		public bool		mine, is_npc;

		/// <summary>
		/// 自分用
		/// </summary>
		public InitData(UserStatus stat)
		{
			actor_score = stat.GetEquipActorParam(-1).actorScore;
			_user_id = stat.userId;

			PlayerData.Actor	a = stat.playerActor;
			name = a.name;
			level = stat.playerState.level;
			ghost_id = -1;
			mine = true;
		}

		/// <summary>
		/// 他人用
		/// </summary>
		public InitData(PlayerData.Friend d, int i)
		{
			_user_id = d.id;
			actor_score = d.actorScore;
			name = d.name;
			level = d.level;
			ghost_id = i;
			is_npc = (d.stat == PlayerData.FRIEND_STAT.NPC);
		}
	}

	private enum EffectType
	{
		None = 0,
		PlayerSingle,
		PlayerMulti,
		EnemySingle,
		EnemyMulti,
		EnemyStatus,
	}

	public class PlayerAnimCommon
	{
		public	string	idle;		//アニメ 待機
		public	string	guard;		//アニメ ガード
		public	string	damage;		//アニメ 怯みダメージ
		public	string	down;		//アニメ 吹き飛びダメージ
		public	string	dead;		//アニメ 死亡
		public	string	standup;	//起き上がりアニメ
		public	string	walk_f;		//歩き前進
		public	string	walk_b;		//後退
		public	string	walk_r;		//右
		public	string	walk_l;		//左
		public	string	run_f;		//走り前進
		public	string	run_b;		//後退
		public	string	run_r;		//右
		public	string	run_l;		//左
		public	string	magic;		//魔法詠唱
		public	string	item;		//アイテム消費
		public	string	fitting;	//着替え
		public	string	escape;		//回避ダッシュ
		public	string	escape_l;	//回避ダッシュ左横
		public	string	escape_r;	//回避ダッシュ右横
		public	string	escape_b;	//回避ダッシュ後
		public	string	stiff;		//石化
		public	string	kenrei;
		public	string	good;
	}

	/// <summary>
	/// 通常攻撃、スペシャルの計算に使用するスキル定義
	/// </summary>
	public class SkillAttack
	{
		public	int	id;				//id
		public	string	anim;		//アニメーション名
		public	float	power;		//攻撃力
		public	List<float>	hit_time;//ヒット判定時間（秒）
		public	float	speed;		//攻撃スピード
		public	float	move_time;	//移動時間
		public	int	move_type;		//移動方法 0:モーション 1:コード
		public	List<float>	force;	//敵怯み値
		public	int	col_state;		//攻撃判定出現時のモデル状態 下2つ組を３セット (Upper, Middle, Lower) 
									//	0,0:通常 0,1:スーパーアーマー 0,2:無敵
		public	List<float>	col_scale;//攻撃判定の拡大率 X, Y, Z (乗算)
		public	int	effect;			//エフェクトID
		public	string	origin;		//エフェクト基準点となるボーン名
		public	float	delay;		//エフェクト再生ディレイ
		public	string	anim0;		//同時に再生するアニメーションの名前
		public	float	time0;		//同時再生アニメーションのクリップ再生開始時間（秒）
		public	int	effect0;		//同時再生エフェクトのエフェクトID
		public	string	origin0;	//同時再生エフェクトが再生されるボーンの名前
		public	float	delay0;		//同時再生エフェクトの再生ディレイ
		public	string	anim1;		//同時に再生するアニメーションの名前
		public	float	time1;		//同時再生アニメーションのクリップ再生開始時間（秒）
		public	int	effect1;		//同時再生エフェクトのエフェクトID
		public	string	origin1;	//同時再生エフェクトが再生されるボーンの名前
		public	float	delay1;		//同時再生エフェクトの再生ディレイ
		public List<float> camera;	//カメラ調整用の値 予約

		public SkillAttack(){}
		
		public SkillAttack(SSvSkillAttack e)
		{
			id = e.id;
			power = e.power;
			// The lists are copied, so this SkillAttack does not share them with the source. force
			// wraps the single source value in a one-element list.
			hit_time = new List<float>(e.hit_time);
			speed = e.speed;
			move_time = e.move_time;
			move_type = e.move_type;
			force = new List<float>();
			force.Add((float)e.force);
			col_state = e.col_state;
			col_scale = new List<float>(e.col_scale);
			anim = e.anim;
			anim0 = e.anim0;
			anim1 = e.anim1;
			effect = e.effect;
			effect0 = e.effect0;
			effect1 = e.effect1;
			origin = e.origin;
			origin0 = e.origin0;
			origin1 = e.origin1;
			delay = e.delay;
			delay0 = e.delay0;
			delay1 = e.delay1;
			time0 = e.time0;
			time1 = e.time1;
			camera = new List<float>(e.camera);
		}
	}

	/// <summary>
	/// 攻撃遷移情報 SkillAttack から派生
	/// </summary>
	public partial class AttackSkillTbl
	{
		/// <summary>
		/// 一連のアニメーション要素
		/// </summary>
		public class Sequence
		{
			public string anim;
			public float time;
			public int effect;
			public Transform origin;
			public float delay;
			public CollisionState col_state;

			private GameObject obj;

			public Sequence(){}

			public void Start()
			{
				obj = null;
			}

			/// <summary>
			/// The callback stores the spawned object so StopEffect can hide it. Start clears it,
			/// so stopping does not hide an object left over from an earlier run.
			/// </summary>
			public void PlayEffect()
			{
				DataManager.get().PlayEffect(effect, origin, true, (o, p) => {
					obj = o;
				});
			}

			public void StopEffect()
			{
				if (obj != null)
					obj.SetActive(false);
			}
		}

		/// <summary>
		/// seq[1] always holds the main animation, while seq[0] and seq[2] exist only when anim0 or
		/// anim1 is set. Each origin is the named child of t, or t2 when no bone name is given.
		/// </summary>
		public AttackSkillTbl(SkillAttack p, Transform t, Transform t2)
		{
			seq = new Sequence[3];

			Transform	o;
			CollisionState	cs;

			o = (!string.IsNullOrEmpty(p.origin0))? Utility.FindChild(t, p.origin0) : t2;
			// col_state packs three 2-bit CollisionState values: bits 0-1 go to seq[0], bits 2-3
			// to seq[1] and bits 4-5 to seq[2]. For example, 36 (binary 100100) gives Normal, then
			// SuperArmor (9 & 3 = 1), then NoDamage (2).
			cs = (CollisionState)((p.col_state >> 0) & 3);

			seq[0] = (!string.IsNullOrEmpty(p.anim0))?
				new Sequence(){ anim = p.anim0, time = p.time0, effect = p.effect0, origin = o, delay = p.delay0, col_state = cs } : null;

			o = (!string.IsNullOrEmpty(p.origin))? Utility.FindChild(t, p.origin) : t2;
			cs = (CollisionState)((p.col_state >> 2) & 3);

			seq[1] = new Sequence(){ anim = p.anim, effect = p.effect, origin = o, delay = p.delay, col_state = cs };

			o = (!string.IsNullOrEmpty(p.origin1))? Utility.FindChild(t, p.origin1) : t2;
			cs = (CollisionState)((p.col_state >> 4) & 3);
			
			seq[2] = (!string.IsNullOrEmpty(p.anim1))?
				new Sequence(){ anim = p.anim1, time = p.time1, effect = p.effect1, origin = o, delay = p.delay1, col_state = cs } : null;

			pow = p.power;

			time = p.hit_time;

			speed = p.speed;
			move_time = p.move_time;
			// move_type becomes -1 when the skill has no movement time.
			move_type = (move_time > 0.0f)? p.move_type : -1;

			force = p.force;
			// A non-empty col_scale must hold at least three values.
			scale = (p.col_scale.Count == 0)? Vector3.one : new Vector3(p.col_scale[0], p.col_scale[1], p.col_scale[2]);
			
			int	n = p.camera.Count;
			// camera is filled only when the skill has camera values. Missing second and third
			// entries default to 0.3.
			if (n > 0)
			{
				camera = new float[3];
				camera[0] = p.camera[0];
				camera[1] = (n > 1)? p.camera[1] : 0.3f; 
				camera[2] = (n > 2)? p.camera[2] : 0.3f;
			}
		}

		public void Start()
		{
			for (int i = 0; i < 3; i++)
			{
				Sequence	s = seq[i];
				if (s != null)
					s.Start();
			}
		}

		public void End()
		{
			for (int i = 0; i < 3; i++)
			{
				Sequence	s = seq[i];
				if (s != null)
					s.StopEffect();
			}
		}
	}

	/// <summary>
	/// ダメージ計算に使用するデータ
	/// </summary>
	public class AttackData
	{
		public ActionPlayer	player;
		public int	power;			//攻撃力
		public int	attribute;	//属性
		public Vector3 vec;
		public bool guard;
		public int	combo;
		public float force;

		public MagicParam	skill;

		public ARPG.Action.EnemyStatus.Parameter[] status;

		private AttackEffect effect;

		public float	critical_rate;
		public float	critical_bonus;
		public float	critical_addon;
		public	bool	special;
		public	bool	sattack;
		public	EquipParameter	equip;
		public Collider collider;

		public float sp_rate = 1.0f;
		public float recover = 1.0f;
		
		public int player_unique_id;
		public int player_attack_id;

		private int type;

		/// <summary>
		/// setSpecial(1.0f) starts the data with sp_rate 1 and special false.
		/// </summary>
		public AttackData()
		{
			setSpecial(1.0f);
		}

		/// <summary>
		/// A clear bit 0 means Physical and a clear bit 1 means Near, so type 3 is neither.
		/// </summary>
		public bool Physical{ get { return ((type & 1) == 0); } }
		public bool Near{ get { return ((type & 2) == 0); } }

		public void set(ActionPlayer pl, int _power, int _attribute, bool _guard, float _force, MagicParam _skill, ARPG.Action.EnemyStatus.Parameter[] _status, int _type, int _combo = 0, AttackEffect _ate = null, float cr = 0, float cb = 0, bool sa = false)
		{
			player = pl;
			power = _power;
			attribute = _attribute;
			guard = _guard;
			combo = _combo;
			force = _force;
			skill = _skill;
			status = _status;
			effect = _ate;
			critical_rate = cr;
			critical_bonus = cb;
			sattack = sa;
			type = _type;

			// Each set resets recover to 1, but sp_rate, special, equip and critical_addon keep
			// their earlier values.
			recover = 1.0f;
			player_unique_id = pl.UniqueId;
			player_attack_id = pl.AttackUniqueId;
		}

		public void setEqupParameter(EquipParameter p)
		{
			equip = p;
		}

		public void setForce(float f)
		{
			force = f;
		}

		public void setSpecial(float r)
		{
			// Only rates above 1 mark the attack as special. Any lower rate is stored as 1.
			if (r > 1.0f)
			{
				sp_rate = r;
				special = true;
			}
			else
			{
				sp_rate = 1.0f;
				special = false;
			}
		}

		public void setRecover(float f)
		{
			recover = f;
		}

		public void setAddonCritical(float f)
		{
			critical_addon = f;
		}

		public void PlayHitEffect(Vector3 pos)
		{
			// effect only decides whether a hit effect plays; the player plays the effect itself.
			if (effect != null)
				player.PlayHitEffect(pos);
		}
	}

	#endregion
}
