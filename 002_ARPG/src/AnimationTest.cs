/*
 * Clones each prefab in pref and adds a TestAnimationPlayer component to each clone. Only one
 * clone is shown at a time, and the on-screen - and + buttons cycle through them with wraparound.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {
	private const int id_min = 0;
	private const string anim_player = "TestAnimationPlayer";

	private int id_max;
	private int id;
	private GameObject[] obj;

	public GameObject[] pref;

	void Awake() {
		// クローン作成
		int length = pref.Length;
		id_max = length - 1;
		obj = new GameObject[length];
		for (int i = 0; i < length; i++) {
			GameObject o = pref[i];
			GameObject g = (GameObject) Instantiate(o);
			// Only the first clone starts active, which matches id starting at 0.
			g.SetActive(i == 0);
			g.AddComponent(anim_player);
			obj[i] = g;
		}

		Resources.UnloadUnusedAssets();
	}

	private void changeModel(int n) {
		obj[id].SetActive(false);
		id += n;
		// Wraps around: stepping below 0 goes to id_max and stepping past id_max goes to 0, so
		// with three models, + from id 2 shows id 0.
		id = (id < 0)   ? id_max :
		     (id_max < id) ? 0 : id;
		obj[id].SetActive(true);
	}

	void OnGUI() {
		int num = 0;

		GUILayout.BeginArea(new Rect(760f, 10f, 140f, 40f));
		GUILayout.Label("Model");
		GUILayout.Label(obj[id].name);
		GUILayout.EndArea();
		
		GUILayout.BeginArea(new Rect(820f, 10f, 20f, 20f));
		if (GUILayout.Button("-")) {
			num = -1;
		}
		GUILayout.EndArea();
		
		GUILayout.BeginArea (new Rect(840f,10f,20f,20f));
		if (GUILayout.Button("+")) {
			num = 1;
		}
		GUILayout.EndArea();
		
		if (num != 0) { changeModel(num); }
	}
}
