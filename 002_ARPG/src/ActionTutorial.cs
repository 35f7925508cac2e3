using System.Collections.Generic;

/// <summary>
/// Battle tutorial tips from the server (tips table): each tip has a type (the tutorial page it
/// belongs to), a title, a text and an image.
/// </summary>
public class ActionTutorial
{
	public class Tips
	{
		public int type;
		public string title;
		public string info;
		public string image;

		public Tips (SSvActTutorial s)
		{
			type = s.type;
			title = s.title;
			info = s.info;
			image = s.image;
		}
	}

	static List<Tips> tips = new List<Tips> ();

	public static void initData (IEnumerable<SSvActTutorial> list)
	{
		tips = new List<Tips> ();
		if (list == null) return;
		foreach (SSvActTutorial s in list) {
			tips.Add (new Tips (s));
		}
	}

	/// <summary>The tips of one tutorial page, in table order.</summary>
	public static List<Tips> getTips (int type)
	{
		return tips.FindAll (t => t.type == type);
	}
}
