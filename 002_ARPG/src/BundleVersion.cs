using UnityEngine;

/// <summary>
/// Identity of this installation. GetUUID makes a random UUID on first use and keeps it in
/// PlayerPrefs, so the same value comes back on every later call and run.
/// </summary>
public static class BundleVersion {
	private const string UUID_KEY = "BundleVersion.UUID";

	public static string GetUUID() {
		string uuid = PlayerPrefs.GetString(UUID_KEY, string.Empty);
		if (string.IsNullOrEmpty(uuid)) {
			uuid = System.Guid.NewGuid().ToString();
			PlayerPrefs.SetString(UUID_KEY, uuid);
			PlayerPrefs.Save();
		}
		return uuid;
	}
}
