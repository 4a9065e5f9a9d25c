/// <summary>
/// ミッションプレイの評価.
/// </summary>
public enum BCR_TPS_MissionPlayEvaluation
{
	Bad,		// 悪い
	Normal,		// 普通
	Good,		// 良い
}
