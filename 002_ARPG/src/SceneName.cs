/// <summary>
/// Names of the scenes the game loads by name (Application.LoadLevel / Dorbetor.Scene.LoadLevel take
/// <c>SceneName.X.ToString()</c>).
/// </summary>
public enum SceneName {
	Boot,
	Title,
	Adventure,
	Menu,
	Map,
	Friend,
	Gacha,
	CharaSelection,
	CharaCreation,
	StorySel,
	Credit,
	ActionMain,
	Result,
	MeetingRoom,
	RootPhotonView,
	SoundDebug,
	Mini,
}
