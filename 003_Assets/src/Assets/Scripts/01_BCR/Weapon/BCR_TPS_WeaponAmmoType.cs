/// <summary>
/// 武器の弾の種類.
/// </summary>
public enum BCR_TPS_WeaponAmmoType
{
	Bullet,		// 弾丸
	Grenade,	// グレネード
	Missile,	// ミサイル
}
