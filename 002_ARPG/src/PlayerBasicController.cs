/// <summary>
/// Player basic data as the title flow reads it; a PlayerBasicInfo is a view of the
/// PlayerData.Basic held by UserStatus.
/// </summary>
public class PlayerBasicController
{
	public class PlayerBasicInfo
	{
		readonly PlayerData.Basic basic;

		public PlayerBasicInfo (PlayerData.Basic b)
		{
			basic = b;
		}

		public int tutorialStep { get { return basic.tutorialStep; } }

		public static implicit operator PlayerBasicInfo (PlayerData.Basic b)
		{
			return b == null ? null : new PlayerBasicInfo (b);
		}
	}
}
