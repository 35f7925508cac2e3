using UnityEngine;

/// <summary>
/// Marker on the area icon prefab of the world map; MapAreaList removes it from every icon it builds.
/// </summary>
public class MapAreaTarget : MonoBehaviour {
}
