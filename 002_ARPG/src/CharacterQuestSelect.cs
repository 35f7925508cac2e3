/// <summary>
/// Constants of the character-quest (collaboration) category on the map. The category is shown as a
/// world of its own with a dummy world id; its areas are the server's areas of the fixed dummy world
/// and, beside them, those of the fixed annihilation world. These ids lie in the unused range between
/// GameData.WORLD_ID.SP_SINGLE (91) and SPECIAL (98).
/// </summary>
public static class CharacterQuestSelect {
	public const int KIMETSU_CATEGORY_WORID_DUMMY = 97;
	public const int KIMETSU_FIXED_DUMMY_ID = 96;
	public const int KIMETSU_FIXED_ANNIHILATION_CATEGORY_WORLD_DUMMY = 95;
	/// <summary>Name of the map background object whose buttons the category view navigates.</summary>
	public const string CHARAQUEST_MAP_BG_NAME = "MapBg";
}
