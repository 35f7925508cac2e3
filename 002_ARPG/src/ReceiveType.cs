/// <summary>Kind of a received reward (GameData's reward icons); the values of UserStatus.AddReward and GachaResult (0 card, 1 item).</summary>
public class ReceiveType
{
	public const int CARD = 0;
	public const int ITEM = 1;
	public const int MAGIC = 2;
}
