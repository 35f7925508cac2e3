using UnityEngine;

/// <summary>
/// EventListener drag callback: the object being dragged and the drag movement of this frame.
/// </summary>
public delegate void VectorDelegate(GameObject go, Vector2 delta);
