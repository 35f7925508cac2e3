using UnityEngine;

/// <summary>
/// EventListener drop callback: the object that received the drop and the object dropped on it.
/// </summary>
public delegate void ObjectDelegate(GameObject go, GameObject obj);
