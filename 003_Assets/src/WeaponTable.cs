/// <summary>
/// 武器の分類.
/// </summary>
public static class WeaponTable
{
	/// <summary>
	/// 武器の種類(クリアボーナスの武器マスターと同じ並び).
	/// </summary>
	public enum Type
	{
		Handgun,
		AssaultRifle,
		MachineGun,
		SubMachineGun,
		SniperRifle,
		ShotGun,
		RocketLauncher,
		Grenade,
	}
}
