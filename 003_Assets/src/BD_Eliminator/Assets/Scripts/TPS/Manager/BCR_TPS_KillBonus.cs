/// <summary>
/// 敵を倒したときのボーナスの種類.
/// キルボーナスのフラグ(int)のビット番号で、リザルトのキルボーナス集計(Score[13])の番号.
/// </summary>
public enum BCR_TPS_KillBonus
{
	HeadShot,			// ヘッドショット
	Explosion,			// 爆発で倒した
	Headcase,			// 走っている敵を止めた
	FallOff,			// はしごから落とした
	Dive,				// 飛び込み
	GrenadeKill,		// グレネードで倒した
	LongShot,			// 遠距離から倒した
	Stealth,			// 気づかれずに倒した
	DangerOverhead,		// 物をぶつけて倒した
	BreakShot,			// 防具を全部壊して倒した
	DoubleKill,			// 2体同時
	TripleKill,			// 3体同時
	MultiKill,			// 4体以上同時
}
