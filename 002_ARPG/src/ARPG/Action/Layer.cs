/*
 * Names Unity layer indices and turns each into a single-bit layer mask, so code can pick or
 * combine layers by name.
 */
using UnityEngine;

namespace ARPG.Action
{
	/// <summary>
	/// 使用レイヤー
	/// </summary>
	public class Layer
	{
		public enum ID
		{
			/// <summary>
			/// Numbering starts at 8 and each later member adds one, so EnemyBoxCollision is 18.
			/// </summary>
			Action2D = 8,
			Enemy,
			Stage,
			Player,
			NoColi,
			EnemyAttack,
			PlayerAttack,
			Gimmick,
			DeadEnemy,
			EnemyCollision,
			EnemyBoxCollision,
		}

		/// <summary>
		/// Each mask sets only its layer's bit, e.g. 1 &lt;&lt; 8 = 256; combine masks with bitwise
		/// OR.
		/// </summary>
		public const int Action2D = 1 << (int)ID.Action2D;
		public const int Enemy = 1 << (int)ID.Enemy;
		public const int Stage = 1 << (int)ID.Stage;
		public const int Player = 1 << (int)ID.Player;
		public const int NoColi = 1 << (int)ID.NoColi;
		public const int EnemyAttack = 1 << (int)ID.EnemyAttack;
		public const int PlayerAttack = 1 << (int)ID.PlayerAttack;
		public const int Gimmick = 1 << (int)ID.Gimmick;
		public const int DeadEnemy = 1 << (int)ID.DeadEnemy;
		public const int EnemyCollision = 1 << (int)ID.EnemyCollision;
		public const int EnemyBoxCollision = 1 << (int)ID.EnemyBoxCollision;
	}
}
