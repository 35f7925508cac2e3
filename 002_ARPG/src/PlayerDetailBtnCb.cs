/// <summary>
/// Handler of a button on another player's detail view (close, chat, friend request, ...).
/// </summary>
public delegate void PlayerDetailBtnCb(PlayerData.Detail detail);
