/// <summary>
/// One gimmick kind of ActionGimmickManager: the effect player and the coroutine name run when
/// an object of that kind is activated. Type is the object's Matching.Obj.type and the index
/// into the manager's gimmick list.
/// </summary>
public class Gimmick
{
	public enum Type
	{
		ENEMY = 0,
		SWITCH,
		DELETE_EFFECT,
		TIMER,
		EFFECT,
		WARP,
		TREASURE,
		ZERO_ENEMY,
		RANDOM,
		AREA_EFFECT,
		BOSS_WARNING,
		COUNTER,
		BOSS_EFFECT,
		TUTORIAL,
		TARGET,
		SET_POS,
		STOP_NEW_USER,
		DAMAGE,
	}

	public delegate void PlayFunc (Matching.Obj d, int order);

	readonly PlayFunc play;
	public readonly string script;

	public Gimmick (PlayFunc p, string s)
	{
		play = p;
		script = s;
	}

	/// <summary>Plays the object's effect through this kind's player, if it has one.</summary>
	public void PlayEffect (Matching.Obj d, int order)
	{
		if (play != null) {
			play (d, order);
		}
	}
}
