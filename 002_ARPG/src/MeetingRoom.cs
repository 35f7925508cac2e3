using UnityEngine;

/// <summary>
/// Root controller of the "MeetingRoom" scene (the lobby after a battle): on start it hands its
/// transform to the ActionMain that survived the scene change and gives the meeting HUD's Exit
/// button (Action2D.Button.MeetingExit, which nothing else handles) to Finish, which leaves for the menu.
/// </summary>
public class MeetingRoom : MonoBehaviour
{
	void Start ()
	{
		ActionMain main = ActionMain.getInstance ();
		if (main != null) {
			Action2D.get ().setButtonDownEvent (Action2D.Button.MeetingExit, n => Finish ());
			main.startMeetingRoom (transform);
		}
	}

	/// <summary>Ends the battle (ActionMain.finish) and goes back to the menu.</summary>
	public static void Finish ()
	{
		ActionMain main = ActionMain.getInstance ();
		if (main != null) {
			main.finish ();
		}
		Dorbetor.Scene.LoadLevel ("Menu", false);
	}
}
