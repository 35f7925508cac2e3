global using Define = ARPG.Action.Define;

// Battle enums shared by the action scene. Files outside namespace ARPG.Action write Define.X,
// so the global alias above names this namespace for them.
namespace ARPG.Action.Define
{
	/// <summary>
	/// Skill kind, cast from MagicParam.type (the server's skill type). The numbering follows the
	/// ranges the callers test: below 5 the shot skills aimed at the target, 8 to 11 the party
	/// buffs, 19 to 22 the single buffs, 1001 to 1999 the party-wide effects and 2002 to 2009 the
	/// self effects.
	/// </summary>
	public enum MagicType
	{
		RangeSingle = 0,
		RangeMulti = 1,
		Collision = 2,
		Stiff = 6,
		HpRecover1 = 7,
		PAtkUp1 = 8,
		PDefUp1 = 9,
		MAtkUp1 = 10,
		MDefUp1 = 11,
		HpRecover2 = 12,
		StiffRecover = 13,
		PoisonRecover = 14,
		PAtkDown = 15,
		PDefDown = 16,
		MAtkDown = 17,
		MDefDown = 18,
		PAtkUp2 = 19,
		PDefUp2 = 20,
		MAtkUp2 = 21,
		MDefUp2 = 22,
		SkillAttack = 23,
		SkillEffect = 24,
		ArcHeal = 1001,
		FinalPower,
		BigBang,
		CuspZone,
		CriticalGong,
		GrassBreeze,
		ThunderFlower,
		Harvest,
		Destroy,
		HyperBarrier,
		MagicPollen,
		WallLeaves,
		Revival,
		Resistance,
		PetalSpiral,
		Fine,
		PMAtkDefUp = 2002,
		PMAtkUp1,
		PMDefUp1,
		SoulUp,
		MagicUp,
		Expansion,
	}

	/// <summary>
	/// Buff kind. The value also picks the buff label sprite (SkillText_NN), and None (0) is the
	/// heal label.
	/// </summary>
	public enum StatusUp
	{
		None = 0,
		PhisicalAttack,
		PhisicalDefence,
		MagicalAttack,
		MagicalDefence,
		NoDamage,
		All,
		Skill,
		Attack,
		Defence,
		Critical,
		AttackSpeed,
		StiffAttack,
		HpRecoverAttack,
		Item,
		TroubleCancel,
		ChargeOn,
		SuperArmor,
		Soul,
		Expansion,
	}

	/// <summary>
	/// Ailment kind. None is "no ailment held"; Normal (0) is an attack that carries none. The
	/// player ailments start at 1 (1 is slot 0 of DevParam.st_time/st_val); the E_ kinds are the
	/// ones skills put on enemies.
	/// </summary>
	public enum StatusTrouble
	{
		None = -1,
		Normal = 0,
		Poison,
		Stiff,
		Angry,
		DefDown,
		Confuse,
		E_Down,
		E_PhisicalAttack,
		E_PhisicalDefence,
		E_MagicalAttack,
		E_MagicalDefence,
	}

	/// <summary>Treasure box rank, cast from the box data.</summary>
	public enum TreasureRank
	{
		N = 0,
		R,
		SR,
		SSR,
	}
}
