//------------------------------------------------------------------------------
/// <summary>
/// 武器の持ち方(武器の種類).
/// ダメージ演出の表(5つ)はGun/Knife/Bar/Punch/Grenadeの名前で引く.
/// </summary>
//------------------------------------------------------------------------------
public enum BCR_TPS_WeaponHoldType
{
	HandGun,		// ハンドガン
	Knife,			// ナイフ
	Pole,			// ポール
	Knukle,			// ナックル
	Grenade,		// グレネード
	DroneGun,		// ドローンの銃

	Gun		= HandGun,	// 銃
	Bar		= Pole,		// 棒
	Punch	= Knukle,	// 拳
}
