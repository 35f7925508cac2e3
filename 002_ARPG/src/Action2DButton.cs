/*
 * Forwards a UI press or release to action2D as a ButtonDown or ButtonUp message carrying this
 * button's id, and hides the tutorial cursor if one is set.
 */
using UnityEngine;

public class Action2DButton : MonoBehaviour {
  public GameObject action2D;
  public Action2D.Button id;
  public Vector3 DragOverScale;
  public GameObject TutorialCursor;

  public void OnPress(bool isdown) {
    string func = isdown ? "ButtonDown" : "ButtonUp";
    action2D.SendMessage(func, id);

    if(TutorialCursor != null)
    {
      TutorialCursor.SetActive(false);
    }
  }

  void OnDragOut() {
    transform.localScale = Vector3.one;
  }
}
