using UnityEngine;

/// <summary>
/// Decide button of the training selection: SetDecide switches it between its usable and its
/// pressed (decided) look ("Decided" child) and turns its collider off once decided; SetEnd puts it
/// back to usable.
/// </summary>
public class MenuBtnDecide : MonoBehaviour {
	public void SetDecide(bool decided) {
		transform.BrutalFind("Decided").gameObject.SetActive(decided);
		collider.enabled = !decided;
	}

	public void SetEnd() {
		SetDecide(false);
	}
}
