/*
 * Runs a dropped treasure box from drop to collection. Until a player claims it, the box falls or
 * bounces and waits for the nearest valid player within range. Once claimed, it hops, freezes its
 * physics and glides toward a point above that player. The pickup is reported to ActionMain with
 * the box's gacha id, rank and whether the collector is the local player. setGacha must arrive
 * before Start, since Start reads the enemy flag and rank.
 */
using UnityEngine;
using System.Collections.Generic;
using HttpUtil;
using ARPG.Action;
using ARPG.Action.Define;

public class ActionTreasureBox :MonoBehaviour {
		public TreasureRank rank;
	public long gacha_id;
		private int target;
		private Transform player;
		private float distance = 4;
		private bool jumping = true;
		private bool landed = false;
		private bool unget = true;
		private ActionMain main = null;
		private int stage = -1;
		private float speed = 0.1f;
		private bool enemy = false;
	
		void Awake() {
				// Adds physics components only when the object has no Rigidbody.
				if (rigidbody == null) {
						gameObject.AddComponent<BoxCollider>();
						gameObject.AddComponent<Rigidbody>();
				}
		}

		void setGacha(long[] d) {
		gacha_id = d[0];
				rank = (TreasureRank)(int)d[1];
		target = (int)d[2];
		// A negative target marks an enemy drop, and an infinite pickup distance lets any valid
		// player claim it. Other boxes keep a pickup radius of 4.
		if (target<0) {
			enemy = true;
			distance = float.MaxValue;
		}
		}
	
	// Use this for initialization
		void Start ()
		{
				// Enemy drops are thrown upward with spin. Other boxes count as already on the
				// ground.
				if (enemy) {
						rigidbody.AddForce(0, 350, 0);
						rigidbody.angularVelocity = new Vector3(0, 10, 0);
				} else {
						jumping = false;
						landed = true;
				}

				main = ActionMain.getInstance ();
				if (main == null) {
						Destroy (this);
						return;
				}
				stage = main.getStage ();
				int se = 3;
				// SR and SSR boxes get an extra effect, and sound 4 instead of 3.
				if (rank == TreasureRank.SR || rank == TreasureRank.SSR) {
						DataManager.get ().PlayEffect (210, transform, new Vector3 (), new Quaternion ());
						se = 4;
				}
				ActionSoundPlayer.get().Play (se);
		}
	
		void Update ()
		{
				if (player == null) {
						if (jumping) {
								// The collider is switched on only once the box starts falling.
								if (rigidbody.velocity.y < 0) {
										jumping = false;
										collider.enabled = true;
								}
						} else {
								if (!landed) {
										// Rising again after the fall is taken as the first
										// bounce, which marks the box as landed.
										if (rigidbody.velocity.y > 0) {
												landed = true;
												speed = 0.15f;
										}
								}
								// The first loop finds the nearest valid player within distance.
								// The second loop claims only that same player, so the closest one
								// wins.
								float mindist = distance;
								Vector3 tp_pos = transform.position;
								List<ActionPlayer> plist = main.getPlayers (stage);
								Transform nearest = null;
								float neardist = distance;
								for (int jj = 0; jj < plist.Count; ++jj) {
										ActionPlayer np = plist [jj];
										if (np == null || !np.isValid (stage) || np.transform == null)
												continue;
										float nd = Vector3.Distance (tp_pos, np.transform.position);
										if (nd < neardist) {
												nearest = np.transform;
												neardist = nd;
										}
								}
								for (int ii = 0; ii < plist.Count; ++ii) {
										ActionPlayer p = plist [ii];
										if (p == null || !p.isValid (stage))
												continue;
										Transform t = p.transform;
										if (t != null) {
												float dist = Vector3.Distance (tp_pos, t.position);
												if (dist < mindist && t == nearest) {
														player = t;
														mindist = dist;
														collider.enabled = false;
														jumping = true;
														// Only a positive target activates a gimmick. A
														// target of 0 does nothing.
														if (target > 0) {
																ActionRPC.getInstance ().activateGimmick (target, main.getStage (), true);
														}
														// A box on the ground is pushed toward the player
														// with an upward force of 300 to start the
														// collecting hop.
														if (landed) {
																Vector3 v = t.position - tp_pos;
																v.y = 300;
																rigidbody.AddForce (v);
														}
														ActionSoundPlayer.get ().Play (13);
														ActionPlayer ap = player.GetComponent<ActionPlayer> ();
														bool is_my = ap.isMyPlayer ();
														main.getTreasure (gacha_id, rank, is_my);
														break;
												}
										}
								}
						}
				} else {
						// Once the collecting hop starts to fall, physics is frozen so the box can
						// be moved directly.
						if (jumping) {
								if (rigidbody.velocity.y < 0) {
										jumping = false;
										rigidbody.isKinematic = true;
										rigidbody.useGravity = false;
										collider.enabled = false;
								}
						} else {
								Vector3 p = player.position;
								p.y += 2;
								Vector3 v = p - transform.position;
								// Each frame the box covers the fraction speed of the remaining
								// gap. At 0.15 it closes 15% of the gap per frame.
								transform.position += v * speed;
								// Runs once, within 2 units of the player: it speeds up the
								// approach, adds a one-second timer object, turns the box to the
								// camera yaw plus 30 degrees and plays the pickup sounds.
								if (unget && v.magnitude < 2) {
										speed = 0.6f;	
										gameObject.AddComponent<ActionTimerObject> ().timer = 1;
										float r = ActionCamera.getInstance ().getCamera ().transform.rotation.eulerAngles.y;
										r += 30;
										transform.rotation = Quaternion.Euler (0, r, 0);
										unget = false;
					if (rank == TreasureRank.SR || rank == TreasureRank.SSR) {
						DataManager.get ().PlayEffect (211, transform, new Vector3 (), new Quaternion ());
					}
										ActionSoundPlayer.get ().Play (4, 1f);
										ActionSoundPlayer.get ().Play ("sys_point_up01", 2f);
								}
						}
				}
		}
}
