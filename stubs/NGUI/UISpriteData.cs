// Stand-in for NGUI's UISpriteData (NGUI, not available here): one sprite's name and pixel rectangle inside an atlas.
public class UISpriteData
{
	public string name = "Sprite";
	public int x = 0;
	public int y = 0;
	public int width = 0;
	public int height = 0;
}
