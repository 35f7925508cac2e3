/*
 * Makes a bone swing after its parent each frame in LateUpdate, using one of two private motion
 * strategies that init picks from the TYPE value. Bit keeps the bone on a circle around its parent
 * at a fixed height and radius, lagging the parent's yaw and adding a small vertical bob. Hard
 * turns the bone to trail back toward where it was last frame and pulls it toward its starting
 * local rotation; for some types it also clamps how far the bone may turn or roll. Each strategy
 * keeps its own state between frames, and a fresh one is made whenever init runs.
 */
using UnityEngine;

public class ClothBone : MonoBehaviour {
	public enum TYPE {
		PAPER,
		CLOTH,
		STEEL,
		W_PAPER,
		W_CLOTH,
		W_STEEL,
		G_PAPER,
		G_CLOTH,
		G_STEEL,
		B_PAPER,
		B_CLOTH,
		B_STEEL,
		INVALID,
	}
	/// <summary>
	/// Set in the Inspector to start the motion in Start; INVALID leaves the bone still until init
	/// is called.
	/// </summary>
	public TYPE			init_type = TYPE.INVALID;
	private UpdateBase	mUpdate;

	void Start() {
		if (init_type != TYPE.INVALID) {
			init(init_type);
		}
	}
	
	/// <summary>
	/// PAPER, CLOTH and STEEL pass the number as the pull back to the rest pose; W_ and G_ pass it
	/// as a downward weight, with G_ skipping the turn and roll limits; B_ uses the circling Bit
	/// motion. INVALID matches no case, so any previous updater stays.
	/// </summary>
	public void init(TYPE type) {
		switch (type) {
			case TYPE.PAPER	: mUpdate = new Hard(0.05f, false); break;
			case TYPE.CLOTH	: mUpdate = new Hard(0.1f, false); break;
			case TYPE.STEEL	: mUpdate = new Hard(0.4f, false); break;
			case TYPE.W_PAPER	: mUpdate = new Hard(0.05f, true); break;
			case TYPE.W_CLOTH	: mUpdate = new Hard(0.1f, true); break;
			case TYPE.W_STEEL	: mUpdate = new Hard(0.2f, true); break;
			case TYPE.G_PAPER	: mUpdate = new Hard(0.05f, true, false); break;
			case TYPE.G_CLOTH	: mUpdate = new Hard(0.1f, true, false); break;
			case TYPE.G_STEEL	: mUpdate = new Hard(0.2f, true, false); break;
			case TYPE.B_PAPER	: mUpdate = new Bit(0.02f); break;
			case TYPE.B_CLOTH	: mUpdate = new Bit(0.05f); break;
			case TYPE.B_STEEL	: mUpdate = new Bit(0.1f); break;
		}
		init_type = type;
	}

	/// <summary>
	/// Runs after every Update, so the parent has already moved this frame; does nothing until init
	/// has chosen an updater.
	/// </summary>
	private void LateUpdate() {
		if (mUpdate == null) {
			return;
		}
		mUpdate.update(this);
	}

	private interface UpdateBase {
		void update(MonoBehaviour tgt);
	}
	
	private class Bit : UpdateBase {
		private float mRate;
		private float mBaseTop;
		private float mBaseLen = 1;
		
		private float mNowRotY;
		private Vector3 mBaseRote;
		
		private float mRubber;
		private float mRspd;
		private float mRmax = 0.01f;
		private float mRapd = 0.00001f;
		private bool mIsUp = true;
		
		private Vector3 mNowPos = new Vector3();
		private bool mIsInit = true;

		public Bit(float w) {
			mRate = w;
		}
		
		public void update(MonoBehaviour tgt) {
			Transform t = tgt.transform;
			// Average world scale. Offsets are stored divided by it so the bone keeps its distance
			// when the hierarchy is scaled, and a scale of zero or less skips the frame.
			float s = (t.lossyScale.x+t.lossyScale.y+t.lossyScale.z)/3;
			if (s > 0) {
				// First frame only: records height, distance and angle offsets from the parent and
				// starts from the current position, so nothing jumps. Needs a parent.
				if (mIsInit) {
					Vector3 l = t.position-t.parent.position;
					mNowPos = t.position;
					mBaseTop = l.y / s;
					mBaseLen = l.magnitude/s;
					mBaseRote = t.eulerAngles-t.parent.eulerAngles;
					mNowRotY = t.parent.eulerAngles.y;
					mIsInit = false;
					mRubber = mRmax;
				} else {
					// Bob: speed changes by mRapd each frame toward the far side of zero, capped
					// at ±mRmax, so mRubber swings back and forth around zero, starting at +0.01.
					mRspd += mIsUp ? mRapd : -mRapd;
					if (mRspd < -mRmax) {
						mRspd = -mRmax;
					}
					if (mRspd > mRmax) {
						mRspd = mRmax;
					}
					mRubber += mRspd;
					if (mRubber < 0) {
						mIsUp = true;
					}
					if (mRubber > 0) {
						mIsUp = false;
					}
					// Unwraps the parent's yaw to within 180 of the smoothed yaw so the blend
					// turns the short way. A smoothed yaw of 350 with the parent at 10 gives 370,
					// and with rate 0.05 the result is 350*0.95+370*0.05 = 351.
					float n = t.parent.eulerAngles.y;
					while (n > mNowRotY+180) {
						n -= 360;
					}
					while (n < mNowRotY-180) {
						n += 360;
					}
					mNowRotY = mNowRotY * (1-mRate) + n * mRate;
					n = mNowRotY*Mathf.PI/180;
					// The goal point lies on a circle of the stored radius around the parent, at
					// the stored height plus the bob, in the direction of the smoothed yaw.
					Vector3 e;
					e = new Vector3();
						e.y = mBaseTop*s+mRubber;
						e.z = Mathf.Cos(n)*mBaseLen*s;
						e.x = Mathf.Sin(n)*mBaseLen*s;
						e += t.parent.position;
					// The follow factor grows with squared distance from the goal: with rate 0.05
					// it is 0.1 at the goal. It is capped at 0.9 so the bone never lands fully on
					// the goal in one frame.
					float p = mRate*((mNowPos-e).sqrMagnitude/mBaseLen+1)*2;
					if (p > 0.9f) {
						p = 0.9f;
					}
					mNowPos = mNowPos*(1-p) + e * p;
					// Pitch and roll follow the parent directly; only yaw uses the lagged value.
					Vector3 o = t.parent.eulerAngles;
					t.eulerAngles = new Vector3(o.x+mBaseRote.x, mNowRotY+mBaseRote.y, o.z+mBaseRote.z);
				}
				t.position = mNowPos;
			}
		}
	}
	
	/// <summary>
	/// Trailing rotation: each frame the bone aims at where it was last frame, lowered by weight,
	/// then blends from last frame's world rotation toward that aim and back toward its rest pose.
	/// </summary>
	private class Hard : UpdateBase {
		public float rate = 0.01f;
		public float rate2 = 12;
		
		public float weight = 0.01f;
		private bool mIsLock = true;
		private bool mIsGLock = true;
		
		private bool init = false;
		private Quaternion mInitQ = new Quaternion();
		private Vector3 mInitE;

		private Quaternion mPreQ = new Quaternion();
		private Vector3 mPreE;
		private Vector3 mPrePos = new Vector3();

		/// <summary>
		/// is_lock decides whether w becomes the downward weight (rate stays 0.01) or the rest-pose
		/// pull (weight stays 0.01). The limits apply only when both flags are true.
		/// </summary>
		public Hard(float w, bool is_lock = true, bool is_glock = true) {
			mIsLock = is_lock;
			if (is_lock) {
				weight = w;
			} else {
				rate = w;
			}
			mIsGLock = is_glock;
		}
		
		public void update(MonoBehaviour tgt) {
			if (init) {
				// Vector from the current position back to last frame's. Weight lowers it so a
				// still bone droops, and l, its squared length, sets how fast the bone turns.
				Vector3 p = mPrePos-tgt.transform.position;
				p.y -= weight;
				float l = p.x*p.x+p.y*p.y+p.z*p.z;
				tgt.transform.rotation = Quaternion.LookRotation(p);
				
				// Puts back the rest roll in place of the upright roll that LookRotation produces.
				tgt.transform.localEulerAngles = new Vector3(tgt.transform.localEulerAngles.x, tgt.transform.localEulerAngles.y, mInitE.z);
				adjustTurn(tgt);
				Quaternion q2 = new Quaternion(tgt.transform.localRotation.x, tgt.transform.localRotation.y, tgt.transform.localRotation.z, tgt.transform.localRotation.w);
				
				// Starts from last frame's world rotation so the parent's turn this frame does not
				// carry the bone along. It then moves toward the aim by rate2*l and toward the
				// rest pose by rate: moving 0.1 units with weight 0.01 gives l about 0.0101 and t
				// about 0.12. Slerp clamps t to 0..1.
				tgt.transform.rotation = mPreQ;
				tgt.transform.localRotation = Quaternion.Slerp(Quaternion.Slerp(tgt.transform.localRotation, q2, rate2*l), mInitQ, rate);
				adjustLock(tgt);
			} else {
				// The first call only records the rest pose; the bone is not turned.
				init = true;
				Quaternion r = tgt.transform.localRotation;
				mInitQ = new Quaternion(r.x, r.y, r.z, r.w);
				mInitE = tgt.transform.localEulerAngles;
			}
			// Stored for the next frame's trail and starting rotation.
			mPrePos = tgt.transform.position;
			mPreQ = new Quaternion(tgt.transform.rotation.x, tgt.transform.rotation.y, tgt.transform.rotation.z, tgt.transform.rotation.w);
			mPreE = new Vector3(tgt.transform.eulerAngles.x, tgt.transform.eulerAngles.y, tgt.transform.eulerAngles.z);
		}
		
		/// <summary>
		/// Clamps pitch and yaw offsets from the rest pose, compared after wrapping them to
		/// -180..180.
		/// </summary>
		private void adjustTurn(MonoBehaviour tgt) {
			if (!mIsLock || !mIsGLock) {
				return;
			}
			bool mFlag = false;
			
			float x = tgt.transform.localEulerAngles.x;
			x -= mInitE.x;
			while (180 < x) {
				x -= 360;
			}
			while (-180 > x) {
				x += 360;
			}
			float y = tgt.transform.localEulerAngles.y;
			y -= mInitE.y;
			while (180 < y) {
				y -= 360;
			}
			while (-180 > y) {
				y += 360;
			}
			Vector3 e = new Vector3(0,0,0);
			int ex = 0;
			int ey = 0;
			int ez = 0;
			// Yaw beyond ±120 snaps all axes back to rest; yaw beyond ±15 clamps it to rest ±15.
			if (y < -120 || 120 < y) {
				e += mInitE;
				ex ++;
				ey ++;
				ez ++;
				mFlag = true;
			} else if (y < -15) {
				ey ++;
				e.y += mInitE.y-15;
				mFlag = true;
			} else if (15 < y) {
				ey ++;
				e.y += mInitE.y+15;
				mFlag = true;
			}
			// Pitch is held between rest -90 and rest +30.
			if (x < -90) {
				e.x += mInitE.x-90;
				ex ++;
				mFlag = true;
			} else if (30 < x) {
				e.x += mInitE.x+30;
				ex ++;
				mFlag = true;
			}
			// Each axis averages the values collected for it, and axes with none keep their
			// current value. Yaw 130 with pitch 40 gives x = (rest.x + rest.x+30)/2 = rest.x+15.
			if (mFlag) {
				e.x = ex > 0 ? e.x/ex : tgt.transform.localEulerAngles.x;
				e.y = ey > 0 ? e.y/ey : tgt.transform.localEulerAngles.y;
				e.z = ez > 0 ? e.z/ez : tgt.transform.localEulerAngles.z;
				tgt.transform.localEulerAngles = e;
			}
		}
		
		/// <summary>
		/// Limits the roll offset to ±85/max(weight*20, 1) degrees: weight 0.2 gives ±21.25, and
		/// weight 0.05 gives ±85.
		/// </summary>
		private void adjustLock(MonoBehaviour tgt) {
			if (!mIsLock || !mIsGLock) {
				return;
			}
			Vector3 e = tgt.transform.localEulerAngles;
			e.z -= mInitE.z;
			while (180 < e.z) {
				e.z -= 360;
			}
			while (-180 > e.z) {
				e.z += 360;
			}
			float r = weight*20;
			if (r < 1) {
				r = 1;
			}
			r = 85 / r;
			if (e.z < -r) {
				e.z = -r;
			}
			if (e.z > r) {
				e.z = r;
			}
			e.z += mInitE.z;
			tgt.transform.localEulerAngles = e;
		}
	}
}
