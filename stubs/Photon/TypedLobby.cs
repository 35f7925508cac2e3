// Stand-in for TypedLobby (Photon PUN classic): the lobby argument of CreateRoom / JoinOrCreateRoom (the game passes null: the default lobby).
public class TypedLobby
{
}
