using UnityEngine;

/// <summary>
/// Fairy button of the workshop screens: shown while the workshop waits for a choice, hidden while
/// something else takes the screen.
/// </summary>
public class MenuBtnFairy : MonoBhvEx {
	protected override void OnInit() {
		gameObject.SetActive(false);
	}
}
