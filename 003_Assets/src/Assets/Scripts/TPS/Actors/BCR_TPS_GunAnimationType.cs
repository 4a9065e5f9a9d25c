/// <summary>
/// 銃のアニメーションの種類(BCR_TPS_GunAnimationParam.Subset.list の番号).
/// Change_AtB : 形態Aから形態Bへの変形.
/// </summary>
public enum BCR_TPS_GunAnimationType
{
	Change_1t2,
	Change_1t3,
	Change_2t1,
	Change_2t3,
	Change_3t1,
	Change_3t2,
}
