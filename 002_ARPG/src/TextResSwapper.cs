/// <summary>
/// Text resources with placeholders filled in. swaps are pairs: placeholder, value, placeholder,
/// value... e.g. GetMsgOrg("X", "[num]", "3") gives the text of X with every "[num]" replaced by "3".
/// GetMsg also converts the text's markup for display (white frame, or black frame when isBlackFrame).
/// </summary>
public static class TextResSwapper {
	public static string GetMsgOrg(string key, params string[] swaps) {
		string text = Singleton<TextResourceManager>.GetInstance().GetTextOrg(key);
		if (swaps != null) {
			for (int i = 0; i + 1 < swaps.Length; i += 2) {
				text = text.Replace(swaps[i], swaps[i + 1] ?? string.Empty);
			}
		}
		return text;
	}

	public static string GetMsg(string key, bool isBlackFrame = false, params string[] swaps) {
		return Utility.ConvMesString(GetMsgOrg(key, swaps), isBlackFrame);
	}
}
