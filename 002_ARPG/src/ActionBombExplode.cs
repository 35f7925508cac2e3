/*
 * Applies a bomb's attack data to whatever its collision touches. set stores the data and
 * activates a player-attack collision on this transform. Each hit on layer 9 or 17 gets a
 * horizontal push direction and a get_damaged message.
 */
using UnityEngine;
using ARPG.Action;

public class ActionBombExplode : MonoBehaviour
{
		ActionPlayer.AttackData data;

		public void set (ActionPlayer.AttackData ad)
		{
				data = ad;
				AttackCollision c = new AttackCollision (transform, hit, Layer.ID.PlayerAttack, AttackCollision.Offset.None);
				c.setActive (true, null, -1);
		}

		void hit (Collider c)
		{
				if (c.gameObject.layer == 9 || c.gameObject.layer == 17) {
						Vector3 v = (c.transform.position - transform.position).normalized;
						// Zeroing y keeps the push horizontal.
						v.y = 0;
						data.vec = v;
						data.collider = c;
						Dorbetor.Log.landatia (" ActionBombExplode.hit");
						c.SendMessage ("get_damaged", data);
				}
		}
}
