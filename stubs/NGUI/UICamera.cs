// Stand-in for NGUI's UICamera (NGUI, not available here): delivers input to UI objects by SendMessage (OnPress, OnClick, OnDrag, OnSelect...). Nothing is ray-cast: mouse events go to the object the host names as under the pointer (hoveredObject) or else to fallThrough, and the host clicks an object with Click(go).
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		public Vector2 pos;
		public Vector2 lastPos;
		public Vector2 delta;
		public Vector2 totalDelta;
		public GameObject current;
		public GameObject pressed;
		public bool dragStarted;
	}

	static List<UICamera> list = new List<UICamera>();
	static GameObject mSelected;
	static MouseOrTouch mMouse;

	public static MouseOrTouch currentTouch;
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static GameObject fallThrough;
	// The object under the pointer, named by the host (nothing is ray-cast); null when the pointer is over no widget.
	public static GameObject hoveredObject;
	public float mouseDragThreshold = 4f;

	public static Camera mainCamera
	{
		get
		{
			foreach (UICamera c in list) { Camera cam = c.GetComponent<Camera>(); if (cam != null) return cam; }
			return null;
		}
	}

	// The object that has the input focus; changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			GameObject old = mSelected;
			mSelected = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (value != null && mSelected == value) Notify(value, "OnSelect", true);
		}
	}

	public static UICamera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (UICamera c in list)
		{
			Camera cam = c.GetComponent<Camera>();
			if (cam != null && (cam.cullingMask & mask) != 0) return c;
		}
		return null;
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	// A whole tap on go (fallThrough when null): OnPress(true), selection, OnPress(false), OnClick.
	public static void Click(GameObject go)
	{
		GameObject target = go != null && Reachable(go) ? go : fallThrough;
		if (target == null) return;
		MouseOrTouch prev = currentTouch;
		currentTouch = new MouseOrTouch { pos = lastTouchPosition, lastPos = lastTouchPosition, current = target, pressed = target };
		Notify(target, "OnPress", true);
		selectedObject = target;
		Notify(target, "OnPress", false);
		Notify(target, "OnClick", null);
		currentTouch = prev;
	}

	// As NGUI's ray-cast hits only enabled colliders of some size, a tap passes an object whose colliders are all switched off, or that
	// is at scale zero in itself or a parent (a window still opening), to fallThrough.
	static bool Reachable(GameObject go)
	{
		for (Transform t = go.transform; t != null; t = t.parent) if (t.localScale.x == 0f || t.localScale.y == 0f) return false;
		Collider[] cols = go.GetComponents<Collider>();
		return cols.Length == 0 || System.Array.Exists(cols, c => c.enabled);
	}

	void OnEnable() { if (!list.Contains(this)) list.Add(this); }
	void OnDisable() { list.Remove(this); }

	// Mouse button 0 from the host's input, delivered to the object under the pointer (or fallThrough) as press, drag and click.
	void Update()
	{
		if (list.Count == 0 || list[0] != this) return;
		Vector2 pos = Input.mousePosition;
		if (Input.GetMouseButtonDown(0))
		{
			GameObject hit = hoveredObject != null && Reachable(hoveredObject) ? hoveredObject : fallThrough;
			mMouse = new MouseOrTouch { pos = pos, lastPos = pos, current = hit, pressed = hit };
			lastTouchPosition = pos;
			currentTouch = mMouse;
			Notify(mMouse.pressed, "OnPress", true);
			selectedObject = mMouse.pressed;
			currentTouch = null;
		}
		if (mMouse == null) return;
		mMouse.pos = pos;
		mMouse.delta = pos - mMouse.lastPos;
		mMouse.lastPos = pos;
		lastTouchPosition = pos;
		currentTouch = mMouse;
		if (mMouse.delta.sqrMagnitude > 0f)
		{
			mMouse.totalDelta += mMouse.delta;
			if (!mMouse.dragStarted && mMouse.totalDelta.magnitude > mouseDragThreshold) { mMouse.dragStarted = true; Notify(mMouse.pressed, "OnDragStart", null); }
			if (mMouse.dragStarted) Notify(mMouse.pressed, "OnDrag", mMouse.delta);
		}
		if (!Input.GetMouseButton(0))
		{
			Notify(mMouse.pressed, "OnPress", false);
			if (mMouse.dragStarted) Notify(mMouse.pressed, "OnDragEnd", null);
			else Notify(mMouse.pressed, "OnClick", null);
			mMouse = null;
		}
		currentTouch = null;
	}
}
