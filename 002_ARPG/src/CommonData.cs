/// <summary>
/// Values shared by several screens. GenderType holds the values of PlayerData.Actor.gender.
/// </summary>
public static class CommonData {
	public static class GenderType {
		public const int MALE = 0;
	}
}
