using UnityEngine;
using ARPG.Action;
using ARPG.Action.Define;
using StatusUpLimit = ActionPlayer.DevParam.StatusUpLimit;

/// <summary>
/// A player's buffs (Up) and ailment (Down) in battle, the counterpart of ARPG.Action.EnemyStatus.
/// Buff values are percentages: power 20 makes a multiplier of 1.2 (or a rate of 0.2), capped by
/// the game's status-up limits. Each buff and the ailment end when their time is up.
/// </summary>
public class PlayerStatus
{
	readonly ParamUp up;
	readonly ParamDown down;

	public PlayerStatus (Transform p, ParamDown.EndCallback end, StatusUpLimit limit, string id)
	{
		up = new ParamUp (p, limit);
		down = new ParamDown (p, end);
		reset ();
	}

	public ParamUp Up { get { return up; } }

	public ParamDown Down { get { return down; } }

	public void setParent (Transform p)
	{
		up.setParent (p);
		down.setParent (p);
	}

	/// <summary>Shows or hides the status effects (hidden while the player is not shown).</summary>
	public void activateEffect (bool on)
	{
		up.showEffects (on);
		down.showEffect (on);
	}

	public void update ()
	{
		float tm = ActionMain.Time_realtimeSinceStartup;
		up.update (tm);
		down.update (tm);
	}

	public void reset ()
	{
		up.reset ();
		down.reset ();
	}

	public bool isActive (StatusUp s)
	{
		return up.isActive (s);
	}

	/// <summary>Starts buff s for time seconds with power val (and val2 where the buff has a second value).</summary>
	public void set (StatusUp s, float time, float val, float val2 = 0f)
	{
		up.set (s, time, val, val2);
	}

	/// <summary>Puts ailment s on the player for time seconds with value val.</summary>
	public void set (StatusTrouble s, float time, float val)
	{
		down.set (s, time, val);
	}

	public void cancel (StatusUp s)
	{
		up.cancel (s);
	}

	public void cancelDown ()
	{
		down.reset ();
	}

	/// <summary>The buffs; each kind runs on its own timer.</summary>
	public class ParamUp
	{
		readonly StatusUpLimit limit;
		readonly StatusParameter[] timers;
		readonly float[] value;
		readonly float[] value2;

		public ParamUp (Transform p, StatusUpLimit l)
		{
			limit = l;
			int n = System.Enum.GetValues (typeof(StatusUp)).Length;
			timers = new StatusParameter[n];
			value = new float[n];
			value2 = new float[n];
			for (int i = 0; i < n; ++i) {
				timers [i] = new StatusParameter (p);
			}
		}

		public void setParent (Transform p)
		{
			foreach (StatusParameter t in timers) t.setParent (p);
		}

		public void showEffects (bool on)
		{
			foreach (StatusParameter t in timers) t.showEffect (on);
		}

		public void set (StatusUp s, float time, float val, float val2)
		{
			if (s == StatusUp.None) return;
			int i = (int)s;
			value [i] = val;
			value2 [i] = val2;
			timers [i].set (time, 0);
		}

		public void cancel (StatusUp s)
		{
			timers [(int)s].reset ();
		}

		public bool isActive (StatusUp s)
		{
			return timers [(int)s].Active;
		}

		public void update (float tm)
		{
			foreach (StatusParameter t in timers) t.update (tm);
		}

		public void reset ()
		{
			foreach (StatusParameter t in timers) t.reset ();
		}

		float percent (StatusUp s)
		{
			return isActive (s) ? value [(int)s] / 100f : 0f;
		}

		// 1 plus the largest active percentage among the kinds, capped by lim.
		float rate (float lim, params StatusUp[] kinds)
		{
			float r = 0f;
			foreach (StatusUp s in kinds) r = Mathf.Max (r, percent (s));
			float m = 1f + r;
			return lim > 0f ? Mathf.Min (m, lim) : m;
		}

		public float PAtk { get { return rate (limit.patk, StatusUp.PhisicalAttack, StatusUp.Attack, StatusUp.All); } }
		public float MAtk { get { return rate (limit.matk, StatusUp.MagicalAttack, StatusUp.Attack, StatusUp.All); } }
		public float PDef { get { return rate (limit.pdef, StatusUp.PhisicalDefence, StatusUp.Defence, StatusUp.All); } }
		public float MDef { get { return rate (limit.mdef, StatusUp.MagicalDefence, StatusUp.Defence, StatusUp.All); } }
		public float Skill { get { return rate (limit.skill, StatusUp.Skill); } }
		public float AtkSp { get { return rate (limit.atksp, StatusUp.AttackSpeed); } }
		public float HprAtk { get { return rate (limit.hpratk, StatusUp.HpRecoverAttack); } }
		public float Item { get { return rate (limit.item, StatusUp.Item); } }
		public float Soul { get { return rate (0f, StatusUp.Soul); } }
		/// <summary>Critical rate (0..1) while the buff runs, else 0.</summary>
		public float Critical { get { float c = percent (StatusUp.Critical); return limit.critical > 0f ? Mathf.Min (c, limit.critical) : c; } }
		/// <summary>Chance (0..1) that attacks stiffen the enemy.</summary>
		public float StiffRate { get { float c = percent (StatusUp.StiffAttack); return limit.stiff_rate > 0f ? Mathf.Min (c, limit.stiff_rate) : c; } }
		/// <summary>Stiffen time of StiffAttack (its second value).</summary>
		public float StiffTime { get { return isActive (StatusUp.StiffAttack) ? value2 [(int)StatusUp.StiffAttack] : 0f; } }
		public bool no_damage { get { return isActive (StatusUp.NoDamage); } }
		public bool TCancel { get { return isActive (StatusUp.TroubleCancel); } }
		public bool Expansion { get { return isActive (StatusUp.Expansion); } }
	}

	/// <summary>The ailment; a player holds one at a time, and a new one replaces the old.</summary>
	public class ParamDown : StatusParameter
	{
		public delegate void EndCallback (StatusTrouble st);

		readonly EndCallback callback;
		StatusTrouble status = StatusTrouble.None;
		float value;

		public ParamDown (Transform p, EndCallback c) : base (p)
		{
			callback = c;
		}

		public void set (StatusTrouble s, float time, float val)
		{
			reset ();
			status = s;
			value = val;
			set (time, 0);
		}

		public override void reset ()
		{
			base.reset ();
			StatusTrouble st = status;
			status = StatusTrouble.None;
			value = 0f;
			if (st != StatusTrouble.None && callback != null) {
				callback (st);
			}
		}

		public StatusTrouble Status { get { return status; } }
		/// <summary>Poison damage per tick.</summary>
		public float Poison { get { return status == StatusTrouble.Poison ? value : 0f; } }
		public bool Stiff { get { return status == StatusTrouble.Stiff; } }
		public bool Angry { get { return status == StatusTrouble.Angry; } }
		public bool Confuse { get { return status == StatusTrouble.Confuse; } }
		/// <summary>Defence multiplier (1 unless lowered).</summary>
		public float PDef { get { return status == StatusTrouble.DefDown ? value : 1f; } }
		public float MDef { get { return status == StatusTrouble.DefDown ? value : 1f; } }
	}
}
