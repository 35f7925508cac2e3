/// <summary>
/// Called by a character-creation option when the player picks another value.
/// </summary>
public delegate void UpdateDelegate();
