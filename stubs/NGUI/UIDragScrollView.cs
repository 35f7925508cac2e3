// Stand-in for NGUI's UIDragScrollView (NGUI, not available here): passes the press and drag events its object receives on to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	void Start() { if (scrollView == null) scrollView = NGUITools.FindInParentsOnly<UIScrollView>(transform); }

	void OnPress(bool pressed) { if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Press(pressed); }

	void OnDrag(Vector2 delta) { if (scrollView != null && enabled && NGUITools.GetActive(gameObject)) scrollView.Drag(); }
}
