// Stand-in for NGUI's UIFont (NGUI, not available here): a bitmap font asset used by labels. Labels whose font asset is missing share one blank default font.
using UnityEngine;

public class UIFont : MonoBehaviour
{
	static UIFont mDefault;
	BMFont mFont = new BMFont();

	public BMFont bmFont { get { return mFont; } set { mFont = value; } }
	public int defaultSize { get { return mFont.charSize; } }

	internal static UIFont defaultFont
	{
		get
		{
			if (mDefault == null)
			{
				GameObject go = new GameObject("UIFont (default)");
				DontDestroyOnLoad(go);
				mDefault = go.AddComponent<UIFont>();
			}
			return mDefault;
		}
	}
}
