// Stand-in for RalnezoLocalNotification (native local-notification plug-in, origin unknown): keeps the notifications the game
// schedules, each due `delay` milliseconds after it was set; a notification counts as pending until it is due or ClearSetting drops it.
// Each one set and each clearing is printed (a device would list them among its notifications).
using System;
using System.Collections.Generic;

public static class RalnezoLocalNotification
{
	// One scheduled notification: { id, title, message, requestId, notificationId } and the time it is due.
	static readonly List<KeyValuePair<DateTime, object[]>> scheduled = new List<KeyValuePair<DateTime, object[]>>();

	// Host/test view: the pending notifications as { id, title, message, requestId, notificationId }.
	public static List<object[]> pending
	{
		get
		{
			List<object[]> list = new List<object[]>();
			foreach (KeyValuePair<DateTime, object[]> n in scheduled)
				if (n.Key > DateTime.Now) list.Add(n.Value);
			return list;
		}
	}

	public static void ClearSetting()
	{
		Console.WriteLine("local notifications cleared (" + pending.Count + " pending)");
		scheduled.Clear();
	}

	public static void SetMessage(int id, int delay, string title, string message, int requestId, int notificationId)
	{
		scheduled.Add(new KeyValuePair<DateTime, object[]>(DateTime.Now.AddMilliseconds(delay), new object[] { id, title, message, requestId, notificationId }));
		Console.WriteLine("local notification " + id + " in " + delay / 1000 + " s: " + title + ": " + (message ?? "").Replace("\n", "\\n"));
	}

	// Whether a notification with this id and message is still pending.
	public static bool HasMessage(string message, int id)
	{
		foreach (object[] n in pending)
			if ((int)n[0] == id && (string)n[2] == message) return true;
		return false;
	}
}
