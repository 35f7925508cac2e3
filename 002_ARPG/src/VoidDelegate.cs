using UnityEngine;

/// <summary>
/// Click and touch callback of EventListener and the screens: the object that was touched.
/// </summary>
public delegate void VoidDelegate(GameObject go);
