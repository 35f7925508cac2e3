using UnityEngine;

namespace ARPG.Action
{
	/// <summary>
	/// One swipe on the screen: where it started and ended (screen pixels), and its move as a
	/// vector in screen heights.
	/// </summary>
	public class TouchData
	{
		public Vector3 startPos;
		public Vector3 endPos;
		Vector2 screen;

		public TouchData (int w, int h)
		{
			screen = new Vector2 (w, h);
		}

		public void setScreenSize (Vector2 s)
		{
			screen = s;
		}

		public void start ()
		{
			startPos = endPos = Input.mousePosition;
		}

		/// <summary>Ends the swipe at the pointer and returns its move divided by the screen height.</summary>
		public Vector3 moveVector ()
		{
			endPos = Input.mousePosition;
			float h = screen.y > 0f ? screen.y : 1f;
			return (endPos - startPos) / h;
		}
	}
}
