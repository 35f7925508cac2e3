/// <summary>Kind of a received reward (GameData's reward icons).</summary>
public class ReceiveType
{
	public const int CARD = 1;
	public const int ITEM = 2;
	public const int MAGIC = 3;
}
