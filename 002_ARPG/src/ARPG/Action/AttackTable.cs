namespace ARPG.Action
{
	/// <summary>
	/// Slots of the player's common attack table (GameData.PlayerAttack entries), read as
	/// atk[(int)AniName.X].
	/// </summary>
	public class AttackTable
	{
		public enum AniName
		{
			Idle,
			WalkF,
			WalkB,
			WalkR,
			WalkL,
			Guard,
			Damage,
			Down,
			Dead,
			StandUp,
			Magic,
			Item,
			Fitting,
			Jump,
			JumpL,
			JumpR,
			JumpB,
			Stiff,
			Kenrei,
			Good,
		}
	}
}
