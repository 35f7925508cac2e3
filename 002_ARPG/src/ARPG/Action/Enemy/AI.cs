/*
 * Computes an enemy's movement target from its behaviour type each time update is called. The
 * constructor selects the update routine by indexing an array with the enum value. Until setPlayer
 * supplies a transform, the player-based routines keep the target at the enemy's own position.
 */
using UnityEngine;
using ARPG.Action;

namespace ARPG.Action.Enemy
{
		public class AI
		{
				public enum Type
				{
						Chase,
						Away,
						Random,
						NoMove,
						Distance,
						Circle,
				}
				delegate void UpdateFunc (Vector3 pos);

				readonly Type type;
				Transform player;
				Vector3 target;
				float time;
				float distance;
				UpdateFunc update_func;

				public AI (Type _type)
				{
						// The order of entries must match the order of Type. Circle reuses the
						// chase routine.
						UpdateFunc[] update_funcs = {
								update_chase,
								update_away,
								update_random,
								update_nomove,
								update_distance,
								update_chase,
						};
						type = _type;
						player = null;
						update_func = update_funcs [(int)_type];
						// The timestamp for the random routine's next pick.
						time = ActionMain.Time_realtimeSinceStartup;
						distance = 5;
				}

				public Type getType ()
				{
						return type;
				}

				public Vector3 update (Vector3 pos)
				{
						update_func (pos);
						return target;
				}

				void update_chase (Vector3 pos)
				{
						if (player == null) {
								target = pos;
								return;
						}
						Vector3 v = player.position - pos;
						float d = v.magnitude;
								target = player.position;
				}

				void update_away (Vector3 pos)
				{
						if (player == null) {
								target = pos;
								return;
						}
						Vector3 v = pos - player.position;
						// Aims at a point 10 units from the player on the far side from the enemy.
						target = player.position + v.normalized * 10;
				}

				void update_random (Vector3 pos)
				{
						float current = ActionMain.Time_realtimeSinceStartup;
						if (current > time) {
								// Picks new x and z offsets in the range -5 to 5. It then waits 1
								// to 4 seconds before picking again.
								Vector3 v = new Vector3(10 * Random.value - 5, pos.y, 10 * Random.value - 5);
								target = pos + v;
								time = current + 1 + Random.value * 3;
						}
				}

				void update_nomove (Vector3 pos)
				{
						target = pos;
				}

				void update_distance (Vector3 pos)
				{
						if (player == null) {
								target = pos;
								return;
						}
						Vector3 v = pos - player.position;
						// Keeps the enemy at `distance` units from the player along the current
						// line between them. The default distance is 5.
						target = player.position + v.normalized * distance;
				}

				public void setDistance(float d)
				{
						distance = d;
				}
				
				public void setPlayer(Transform _player)
				{
						player = _player;
				}

		}
}
