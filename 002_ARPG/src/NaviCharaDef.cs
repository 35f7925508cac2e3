/// <summary>
/// Holds thirteen integer constants numbered 1 through 13 without gaps, so each name has a distinct
/// value; the class has no state or behavior.
/// </summary>
public class NaviCharaDef
{
	public const int PHARMACY = 1;

	public const int MATERIAL = 2;

	public const int MAGIC = 3;

	public const int TRAIN = 4;

	public const int EVO = 5;

	public const int ADDON = 6;

	public const int MISSION_LIST = 7;

	public const int MISSION_CLEAR = 8;

	public const int SHOP = 9;

	public const int RARE_STONE = 10;

	public const int EVENT1 = 11;

	public const int EVENT2 = 12;

	public const int CP_PURCHASE = 13;
}
