using UnityEngine;

/// <summary>
/// EventListener callback that also hands on the object stored with the listener (mObj).
/// </summary>
public delegate void VoidObjDelegate(GameObject go, object obj);
