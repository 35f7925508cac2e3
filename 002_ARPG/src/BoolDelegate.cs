using UnityEngine;

/// <summary>
/// EventListener press callback: the object that was pressed and whether the press went down (true)
/// or was released (false).
/// </summary>
public delegate void BoolDelegate(GameObject go, bool state);
