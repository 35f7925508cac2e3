/*
 * Chooses which skill slot a computer-controlled player should use next. The constructor turns
 * each magic id into a skill object picked by its magic type. Select asks each slot in array order
 * and returns the index of the first slot whose condition holds, or -1 if none does. Attack-type
 * skills check for enemies within range. Healing and status-cure skills check the HP or status of
 * players within range, or the user's own HP.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace ARPG.Action
{
		public class CpuSkillSelector
		{
				SkillBase[] skills;
				
				/// <summary>
				/// The slot index i, not the magic id, is stored as the skill id. Select therefore
				/// returns positions within s.
				/// </summary>
				public CpuSkillSelector (ActionPlayer p, int[] s)
				{
						int num = s.Length;
						skills = new SkillBase[num];
						DataManager dm = DataManager.get ();
						for (int i=0; i<num; ++i) {
								int sid = s [i];
								// A slot with id 0 or less becomes a SkillBase with id -1, so it
								// never selects.
								if (sid > 0) {
										MagicParam mp = dm.Magic (sid);
										Define.MagicType mt = (Define.MagicType)mp.type;
										SkillBase sk = null;
										if (mt == Define.MagicType.HpRecover1) {
												sk = new SkillHpRecover1 (p, i, mp);
										} else if (mt == Define.MagicType.HpRecover2) {
												sk = new SkillHpRecover2 (p, i, mp);
										} else if (mt == Define.MagicType.Fine) {
								sk = new SkillTroubleCancel(p, i, mp);
						} else {
												sk = new SkillNormal (p, i, mp);
												MagicParam a = mp;
												if (a.attack>0) {
														ActionPlayer.AttackSkillTbl at = p.getAttackSkill(a.attack);
														// Attack skills use the attack's speed plus 3 as
														// their reach, capped at 15. For example, speed 10
														// gives 13 and speed 14 gives 15. Normal skills
														// without an attack use a fixed 5, which replaces
														// the range set by the base constructor.
														float d = at.speed + 3;
														if (d > 15) {
																d = 15;
														}
														sk.setDist (d);
												} else {
												sk.setDist (5);
										}
										}
										skills [i] = sk;
								} else {
										skills [i] = new SkillBase (p, -1, null);
								}
						}
				}

				/// <summary>
				/// Earlier slots have priority, because the loop stops at the first skill that
				/// returns an index of 0 or more.
				/// </summary>
				public int Select ()
				{
						int skill = -1;
						for (int c=skills.Length, i=0; i<c; ++i) {
								skill = skills [i].Select ();
								if (skill >= 0) {
										break;
								}
						}
						return skill;
				}

				/// <summary>
				/// Returns false for an out-of-range index. Otherwise it re-evaluates that slot's
				/// condition at the moment of the call.
				/// </summary>
				public bool canUse (int i)
				{
						if (i<0 || skills.Length <= i)
								return false;
						return skills [i].Select () >= 0;
				}

		}

		class SkillBase
		{
				protected ActionPlayer player;
				protected ActionMain main;
				protected int id;
				protected float dist;
				protected int param;

				public SkillBase (ActionPlayer p, int i, MagicParam d)
				{
						player = p;
						main = ActionMain.getInstance ();
						id = i;
			// A null parameter gives 0. Otherwise the data range is used with a floor of 3, so
			// range 1 becomes 3 and range 6 stays 6.
			dist = d == null ? 0 : d.range<3 ? 3 : d.range;
						param = 0;
				}

				public void setDist (float d)
				{
						dist = d;
				}

				public void setParam (int p)
				{
						param = p;
				}

				/// <summary>
				/// Returns id without any check. For empty slots that id is -1.
				/// </summary>
				public virtual int Select ()
				{
						return id;
				}
		}

		class SkillNormal : SkillBase
		{
				public SkillNormal (ActionPlayer p, int i, MagicParam d):base (p, i, d)
				{
				}

				/// <summary>
				/// Usable when any enemy is strictly closer than dist to this player.
				/// </summary>
				public override int Select ()
				{
						Vector3 pos = player.transform.position;
						main = ActionMain.getInstance ();
						List<ActionEnemy> elist = main.getEnemies (-1);
						for (int c=elist.Count, i=0; i<c; ++i) {
								ActionEnemy en = elist [i];
								float d = Vector3.Distance (pos, en.transform.position);

								if (d < dist) {
										return id;
								}
						}

						return -1;
				}
		}

		class SkillHpRecover2 : SkillBase
		{
				public SkillHpRecover2 (ActionPlayer p, int i, MagicParam d):base (p, i, d)
				{
				}

				public override int Select ()
				{
						// Usable only while this player's own HP rate is below one half.
						return player.getHpRate () < 0.5f ? id : -1;
				}
		}

		class SkillBasePlayer : SkillBase
		{
				public SkillBasePlayer (ActionPlayer p, int i, MagicParam d):base (p, i, d)
				{
				}

				/// <summary>
				/// Subclasses override this to decide which players in range count as targets.
				/// </summary>
				virtual protected bool cond (ActionPlayer p)
				{
						return p != null;
				}

				/// <summary>
				/// Usable when any player in the current stage who meets cond is strictly closer
				/// than dist.
				/// </summary>
				public override int Select ()
				{
						Vector3 pos = player.transform.position;
						main = ActionMain.getInstance ();
						List<ActionPlayer> plist = main.getPlayers (main.getStage ());
						for (int c=plist.Count, i=0; i<c; ++i) {
								ActionPlayer p = plist [i];
								if (cond (p)) {
										float d = Vector3.Distance (pos, p.transform.position);
										if (d < dist) {
												return id;
										}
								}
						}
			
						return -1;
				}
		}

		class SkillHpRecover1 : SkillBasePlayer
		{
				public SkillHpRecover1 (ActionPlayer p, int i, MagicParam d):base (p, i, d)
				{
				}
	
				override protected bool cond (ActionPlayer p)
				{
						// Targets players below half HP.
						return p.getHpRate () < 0.5f;
				}
		}

		class SkillTroubleCancel : SkillBasePlayer
		{
				public SkillTroubleCancel (ActionPlayer p, int i, MagicParam d):base (p, i, d)
				{
				}
				
				override protected bool cond (ActionPlayer p)
				{
						// Targets players with any active status trouble.
						return p.getStatus ().Down.Status != Define.StatusTrouble.None;
				}
		}
}
