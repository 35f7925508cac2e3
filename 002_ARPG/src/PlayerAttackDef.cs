/// <summary>
/// Seventeen distinct integer constants with non-contiguous values: 6, then 15 to 17, then 19 to
/// 31, so 18 is unused here. SWORD_005_B takes 28, apart from SWORD_005_A at 23.
/// </summary>
public class PlayerAttackDef
{
	public const int HAMMER_001 = 6;

	public const int HAMMER_002_A = 15;

	public const int HAMMER_003_A = 16;

	public const int HAMMER_004 = 17;

	public const int SWORD_001_A = 19;

	public const int SWORD_002_A = 20;

	public const int SWORD_003_A = 21;

	public const int SWORD_004_A = 22;

	public const int SWORD_005_A = 23;

	public const int ROD_001_A = 24;

	public const int ROD_002_A = 25;

	public const int ROD_003_A = 26;

	public const int ROD_004_A = 27;

	public const int SWORD_005_B = 28;

	public const int ROD_MAGIC_001_A = 29;

	public const int ROD_MAGIC_002_A = 30;

	public const int ROD_MAGIC_003_A = 31;
}
