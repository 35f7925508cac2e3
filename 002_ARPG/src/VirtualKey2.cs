using UnityEngine;

/// <summary>
/// On-screen stick of the battle HUD: a press on the left half of the screen starts it, and the
/// drag from the press point, up to a radius, is the key position (-1..1 each way).
/// </summary>
public class VirtualKey2 : MonoBehaviour
{
	static VirtualKey2 instance;

	Vector2 start;
	Vector2 key;
	bool pressing;
	bool restarted;

	public static VirtualKey2 get ()
	{
		return instance;
	}

	void Awake ()
	{
		instance = this;
	}

	void OnDestroy ()
	{
		if (instance == this) instance = null;
	}

	/// <summary>Turns the stick on or off; off also drops a held key.</summary>
	public void SetActive (bool flg)
	{
		enabled = flg;
		pressing = false;
		key = Vector2.zero;
	}

	void Update ()
	{
		Vector2 p = Input.mousePosition;
		if (Input.GetMouseButtonDown (0) && p.x < Screen.width * 0.5f) {
			start = p;
			pressing = true;
			restarted = true;
		}
		if (pressing && Input.GetMouseButton (0)) {
			float r = Screen.height * 0.1f;
			Vector2 k = (p - start) / (r > 0f ? r : 1f);
			key = k.magnitude > 1f ? k.normalized : k;
		} else {
			pressing = false;
			key = Vector2.zero;
		}
	}

	public Vector2 getKeyPos ()
	{
		return key;
	}

	/// <summary>The key as a world direction on the ground, turned by the battle camera's yaw.</summary>
	public Vector3 getDirection ()
	{
		Vector3 v = new Vector3 (key.x, 0f, key.y);
		ActionCamera c = ActionCamera.getInstance ();
		if (c != null) {
			v = Quaternion.Euler (0f, c.transform.rotation.eulerAngles.y, 0f) * v;
		}
		return v;
	}

	public bool isKeyStart ()
	{
		return pressing;
	}

	/// <summary>True once after each new press.</summary>
	public bool isKeyRestart ()
	{
		bool r = restarted;
		restarted = false;
		return r;
	}
}
