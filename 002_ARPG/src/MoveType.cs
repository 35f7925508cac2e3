/// <summary>Movement animation kind handed to ActionPlayer.anim_move.</summary>
public class MoveType
{
	public const int Normal = 0;
}
