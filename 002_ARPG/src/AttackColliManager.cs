/*
 * Records the first collider that registered a given combination of player, attack and enemy.
 * check is true only when that combination was already recorded by a different collider. The ids
 * are packed as player times 1,000,000 plus attack times 1,000 plus enemy, so 2, 5 and 37 give
 * 2,005,037. Keys stay distinct only while attack and enemy ids are below 1,000, and player ids
 * above 2,147 overflow int. add ignores duplicate keys, so the first collider recorded is kept.
 */
using UnityEngine;
using System.Collections.Generic;

public class AttackColliManager{

	Dictionary<int, Collider> mList = new Dictionary<int, Collider>(); 

	public void add( int player_unique_id, int player_attack_id, int enemy_unique_id , Collider col)
	{
		int key = player_unique_id*1000*1000 + player_attack_id*1000 + enemy_unique_id;
		if (mList.ContainsKey (key)) {
			return;
		}
		mList.Add (key, col);
	}

	public bool check (int player_unique_id,  int player_attack_id, int enemy_unique_id, Collider col)
	{
		int key = player_unique_id*1000*1000 + player_attack_id*1000 + enemy_unique_id;

		return mList.ContainsKey (key) && mList [key] != col;
	}
}
