/*
 * Forwards damage from an enemy's hit collider to the ActionEnemy on Root's parent. Start also
 * sets the collision layers for both objects. If Root has no parent, Start returns early, no enemy
 * is found, and get_damaged has nothing to forward to.
 */
using UnityEngine;
using HttpUtil;
using ARPG.Action;

public class EnemyCollision : MonoBehaviour {
	public GameObject Root;
	ActionEnemy mActionEnemy;

	// Use this for initialization
	void Start () {
		Transform tmp = Root.transform.parent;
		if (tmp == null) {
			return;
		}
		mActionEnemy = tmp.GetComponent<ActionEnemy> ();
		Root.transform.parent.gameObject.layer = LayerMask.NameToLayer("EnemyBoxCollision");
		gameObject.layer = LayerMask.NameToLayer("EnemyCollision");
	}

	public void get_damaged(ActionPlayer.AttackData ad)
	{
		Dorbetor.Log.landatia(" EnemyCollision.get_damaged");
		mActionEnemy.get_damaged(ad);
	}
	
	public GameObject getEnemyBaseObject(){
		return mActionEnemy.gameObject;
	}
}
