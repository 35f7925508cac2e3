/*
 * Tracks the single status trouble that can be active on an enemy. EnemyStatus wraps a ParamDown,
 * which holds the current trouble, its poison amount or stat multiplier, and the effect id to
 * show. Setting a new trouble first clears the old one, and the reset callback is called with the
 * status being removed. update passes real time to the base StatusParameter, which presumably
 * handles expiry.
 */
using UnityEngine;
using ARPG.Action.Define;

namespace ARPG.Action
{
		public class EnemyStatus
		{
				ParamDown down;

				public EnemyStatus (Transform p, ParamDown.ResetCallback c, int[] effects)
				{
						down = new ParamDown (p, c, effects);
						reset ();
				}

				public void update ()
				{
						float tm = ActionMain.Time_realtimeSinceStartup;
						down.update (tm);
				}

				public void reset ()
				{
						down.reset ();
				}

				/// <summary>
				/// E_Down is always refused. Otherwise the trouble succeeds with probability rate
				/// times r: for example, rate 0.3 and r 2 give a 60% chance. t scales the duration,
				/// and true means it was applied.
				/// </summary>
				public bool set (Parameter p, float r, float t)
				{
						if (p.status == StatusTrouble.E_Down)
								return false;
						if (Random.value > p.rate * r)
								return false;
						down.set (p, t);
						return true;
				}

				/// <summary>
				/// Applies a trouble directly, with rate 1 and no chance roll.
				/// </summary>
				public void set (StatusTrouble s, float t, float d)
				{
						down.set (new Parameter (s, 1, t, d));
				}

				public ParamDown Down {
						get {
								return down;
						}
				}

				public class Parameter
				{
						public readonly StatusTrouble status;
						public readonly float rate;
						public readonly float time;
						public readonly float data;

						public Parameter (StatusTrouble st, float r, float t, float d = 0f)
						{
								status = st;
								rate = r;
								time = t;
								data = d;
						}

						/// <summary>
						/// st_rate is a percentage, so 30 becomes 0.3.
						/// </summary>
						public Parameter (MagicParam p)
						{
								status = (StatusTrouble)p.status;
								rate = p.st_rate * 0.01f;
								time = p.st_time;
								data = p.st_data;
						}
				}

				public class ParamDown : StatusParameter
				{
						public delegate void ResetCallback (StatusTrouble st);

						StatusTrouble status;
						float poison;
						bool stiff;
						float patk;
						float pdef;
						float matk;
						float mdef;
						ResetCallback callback;
						int eff_poison;
						int eff_stiff;
						int eff_other;
				
						/// <summary>
						/// effects must hold at least three ids, in the order poison, stiff, other.
						/// </summary>
						public ParamDown (Transform p, ResetCallback c, int[] effects) :
				base(p)
						{
								callback = c;
								eff_poison = effects [0];
								eff_stiff = effects [1];
								eff_other = effects [2];
						}

						public float Poison {
								get {
										return poison;
								}
						}

						public bool Stiff {
								get {
										return stiff;
								}
						}

						public float PAtk {
								get {
										return patk;
								}
						}

						public float PDef {
								get {
										return pdef;
								}
						}

						public float MAtk {
								get {
										return matk;
								}
						}

						public float MDef {
								get {
										return mdef;
								}
						}

						public StatusTrouble Status {
								get {
										return status;
								}
						}

						/// <summary>
						/// Multipliers go back to 1, meaning unchanged. The callback runs after
						/// clearing, with the previous status, and only if a trouble was active.
						/// </summary>
						public override void reset ()
						{
								base.reset ();

								StatusTrouble st = status;
								status = StatusTrouble.None;
								poison = 0;
								stiff = false;
								patk = 1;
								pdef = 1;
								matk = 1;
								mdef = 1;

								if (st != StatusTrouble.None) {
										callback (st);
								}
						}

						public void set (Parameter p, float et = 1)
						{
								// Clearing first keeps at most one trouble active, and fires the
								// callback for the one being replaced.
								reset ();
						
								StatusTrouble st = p.status;
								// Duration is the base time times et. For example, 10 times 1.5
								// gives 15.
								float t = p.time * et;
								float d = p.data;
								int effect = eff_other;

								switch (st) {
								case StatusTrouble.Poison:
										poison = d;
										effect = eff_poison;
										break;
								case StatusTrouble.Stiff:
										stiff = true;
										effect = eff_stiff;
										break;
								// Stat troubles store their data value as a multiplier on that
								// stat.
								case StatusTrouble.E_PhisicalAttack:
										patk = d;
										break;
								case StatusTrouble.E_PhisicalDefence:
										pdef = d;
										break;
								case StatusTrouble.E_MagicalAttack:
										matk = d;
										break;
								case StatusTrouble.E_MagicalDefence:
										mdef = d;
										break;
								}
								status = st;
								// Hands the scaled duration and the chosen effect id to the base
								// class.
								set (t, effect);
						}
				}
		}
}
