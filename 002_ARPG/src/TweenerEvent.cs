using UnityEngine;

public class TweenerEvent : MonoBehaviour
{

	// Use this for initialization
	void Awake ()
	{
	}
	
	/// <summary>
	/// A public method so a tween's finish event can hide this object.
	/// </summary>
	public void SetActiveFalse ()
	{
		gameObject.SetActive (false);
	}
}
