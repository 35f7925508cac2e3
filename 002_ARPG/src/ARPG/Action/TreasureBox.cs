/*
 * Spawns a treasure-box effect and passes the gacha id, rank index and target to the spawned
 * object through a setGacha message. setScale must be called first, because the static scale
 * otherwise stays at zero.
 */
using UnityEngine;
using HttpUtil;
using ARPG.Action;
using ARPG.Action.Define;

namespace ARPG.Action {
		public class TreasureBox
		{
				const int boxKN = 112;
				const int boxKR = 113;
				const int boxKS = 114;
				const int boxN = 117;
				const int boxR = 118;
				const int boxS = 119;
				const int boxSS = 120;
				const int num = 4;
				static Vector3 scale;

				public static void setScale (float s)
				{
						scale = new Vector3 (s, s, s);
				}

				public delegate void Callback(GameObject obj);

				public static void Instantiate (long id, int e, Vector3 pos, Quaternion rot, int tgt = -1, Callback c = null)
				{
						// Rank index is e minus 117, so 117 gives 0 and 120 gives 3. Key boxes 112
						// to 114 get 5 added, giving 0 to 2. Any other value falls back to box 117
						// with rank 0.
						long r = e - boxN;
						if (e < boxN || boxSS < e) {
								if (boxKN <= e && e <= boxKS) {
										r += num + 1;
								} else {
										e = boxN;
										r = 0;
								}
						}
						DataManager.get ().PlayEffect (e, null, pos, rot, delegate(GameObject o, GameObject p) {
								ActionMain.getInstance().setLightProbesAmount(o, true);
								o.transform.localScale = scale;
								o.rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
								// Array order is id, rank, target, as setGacha reads it.
								o.SendMessage("setGacha", new long[]{id, r, tgt });
								if (c != null) {
									c(o);
								}
						}, true);
				}
		}
}
