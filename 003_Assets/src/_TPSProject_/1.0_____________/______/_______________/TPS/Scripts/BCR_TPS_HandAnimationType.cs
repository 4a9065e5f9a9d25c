/// <summary>
/// 手のアニメーションの種類(BCR_TPS_HandAnimationParam.Subset.list の番号).
/// </summary>
public enum BCR_TPS_HandAnimationType {
	GunDown,	// 銃をおろす。
	GunSetUp,	// 銃を構える。
	Shoot_1,	// 打つ(パラライザー)
	Shoot_2,	// 打つ(エリミネーター)
	Shoot_3,	// 打つ(デコンポーザー)
	Max
}
