/// <summary>Weapon kinds as ActionPlayer.WeaponType reports them (1 sword, 2 hammer, 3 shock stick).</summary>
public class Weapon
{
	public const int Sword = 1;
	public const int Hammer = 2;
	public const int ShockStick = 3;
}
