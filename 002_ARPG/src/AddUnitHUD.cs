using UnityEngine;

/// <summary>
/// Add this script to an object to spawn the specified prefab. In this case it's used to create an unit HUD.
/// </summary>

[AddComponentMenu("NGUI/Examples/Add Unit HUD")]
public class AddUnitHUD : MonoBehaviour
{
	/// <summary>
	/// Prefab to spawn; its layer selects the UI camera.
	/// </summary>
	public GameObject prefab;

	/// <summary>
	/// Find the camera responsible for drawing the objects on this layer, and create the unit HUD using it as the parent.
	/// </summary>

	void Start ()
	{
		if (prefab != null)
		{
			UICamera cam = UICamera.FindCameraForLayer(prefab.layer);

			if (cam != null)
			{
				GameObject camObject = cam.gameObject;
				GameObject go = Instantiate(prefab) as GameObject;
				Transform t = go.transform;
				// Parented under the camera with a reset transform so it draws in that camera's
				// space.
				t.parent = camObject.transform;
				t.localPosition = Vector3.zero;
				t.localRotation = Quaternion.identity;
				t.localScale = Vector3.one;

				UnitHUD unit = go.GetComponent<UnitHUD>();
				if (unit != null) unit.target = transform;
			}
			else Debug.LogWarning("No camera found for layer " + LayerMask.LayerToName(prefab.layer), gameObject);
		}
		// Removes only this component, whether or not anything was spawned.
		Destroy(this);
	}
}
