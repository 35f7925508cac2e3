/*
 * Holds the tutorial's on-screen pointers, indexed by the ID enum, so cursors must follow the enum
 * order. Awake registers the last awakened instance for get. Activate shows or hides one pointer
 * and starts follow-up work: the pad pointer hides itself when pad input starts, the lock-on
 * pointer tracks the nearest enemy each frame, and the soul pointer turns the camera toward the
 * nearest enemy.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TutorialCursor : MonoBehaviour {
	public enum ID { Pad, Attack, Map, Skill, Camera, Item, Soul, Escape, Timer, Lockon };
	public GameObject[] cursors;

	// シングルトン
	private static TutorialCursor instance = null;

	// インスタンス取得
	public static TutorialCursor get() { return instance; }

	private void Awake() {
		instance = this;
	}

	public void Activate(ID id , bool flg = true) { Activate((int)id,flg); }

	public void Activate( int n , bool flg = true ) {
		// Out-of-range indices are ignored rather than throwing.
		if( n < 0 || n >= cursors.Length ) return;
		cursors[n].SetActive(flg);

		if(flg) {
			//パッドを待つ
			if(n == (int)ID.Pad) {
				StartCoroutine(waitPad(n));
			}
			//敵を待つ
			else if(n == (int)ID.Lockon) {
				StartCoroutine(waitLockOn(cursors[n].transform));
			}
			//敵をみる
			else if(n == (int)ID.Soul) {
				targetEnemy();
			}
		}
	}

	IEnumerator waitPad( int n ) {
		VirtualKey2 vk = VirtualKey2.get();
		while(!vk.isKeyStart()) yield return 0;
		Activate(n,false);
		// Only after the pad is used is its button re-enabled.
		Action2D.get().clearDisabledButtons(Action2D.Button.Pad);
	}

	IEnumerator waitLockOn( Transform cursor ) {
		ActionMain m = ActionMain.getInstance();
		GameObject pl = m.getPlayer();
		Vector3 p = pl.transform.position;
		List<ActionEnemy> es = m.getEnemies(-1);
		float min = float.MaxValue;
		Transform t = null;
		foreach( ActionEnemy e in es ) {
			// Picks the enemy closest to the player; with no enemies t stays null and the
			// coroutine ends.
			float d = Vector3.Distance(p,e.transform.position);
			if( d < min ) {
				t = e.transform;
				min = d;
			}
		}
		if( t == null ) yield break;
		ActionCamera c = ActionCamera.getInstance();
		bool first = true;
		while(true) {
			// Stops once the target object is destroyed; otherwise it runs every frame.
			if( t == null ) yield break;
			Vector3 p3 = t.position;
			p3.y = 2.0f;
			Vector2 p2 = c.worldTo2d(p3);
			// Only on the first frame, if the projected x lies beyond ±1, the camera is reset
			// toward the enemy.
			if( first && Mathf.Abs(p2.x) > 1.0f ) {
				ActionCamera.getInstance().tutorialReset(p3);
			}
			cursor.position = new Vector3(p2.x,p2.y + 0.1f,1.0f);
			first = false;
			yield return 0;
		}
	}

	public void targetEnemy() {
		ActionMain m = ActionMain.getInstance();
		GameObject pl = m.getPlayer();
		Vector3 p = pl.transform.position;
		List<ActionEnemy> es = m.getEnemies(-1);
		float min = float.MaxValue;
		Transform t = null;
		foreach( ActionEnemy e in es ) {
			float d = Vector3.Distance(p,e.transform.position);
			if( d < min ) {
				t = e.transform;
				min = d;
			}
		}
		if( t == null ) return;
		ActionCamera c = ActionCamera.getInstance();
		Vector3 p3 = t.position;
		// Aims at a fixed height of 2 instead of the enemy's own y.
		p3.y = 2.0f;
		ActionCamera.getInstance().tutorialReset(p3);
	}
}
