//------------------------------------------------------------------------------
/// <summary>
/// 兵士のアニメーションの種類(BCR_TPS_SoldierAnimationParam.Subset.list の番号).
/// </summary>
//------------------------------------------------------------------------------
public enum BCR_TPS_SoldierAnimationType
{
	Stand,					// 立ち
	Crouch,					// しゃがみ
	Aim,					// 構え
	Attack,					// 攻撃
	Run,					// 走り
	RunAim,					// 走りながら構え
	RunAimL,				// 走りながら構え(左)
	RunAimR,				// 走りながら構え(右)
	RunAttack,				// 走りながら攻撃
	StandReload,			// 立ちリロード
	CrouchReload,			// しゃがみリロード
	RunReload,				// 走りリロード
	WeaponChangeStand,		// 立ち武器持ち替え
	WeaponChangeCrouch,		// しゃがみ武器持ち替え
	WeaponChangeRun,		// 走り武器持ち替え
	CrouchToCrouch,			// しゃがみ位置移動
	TurnBack,				// 振り返り
	DamageAim,				// 構え中ダメージ
	DamageCrouch,			// しゃがみ中ダメージ
	DamageRun,				// 走り中ダメージ
	KnockdownLoop,			// ダウン中
	KnockdownToCrouch,		// ダウンからしゃがみ
	KnockdownToRun1,		// ダウンから走り
	Dead,					// 死亡
	Dead2,					// 死亡2
	DeadRun,				// 走り中死亡
	DeadFall,				// 落下死亡
	DeadCollapse,			// 崩れ落ち死亡
	DeadExtra,				// 特殊死亡
	AimToContinue,			// 構えからコンティニュー待ち
	CrouchToContinue,		// しゃがみからコンティニュー待ち
	RunToContinue,			// 走りからコンティニュー待ち
	ContinueToCrouch,		// コンティニューからしゃがみ
	ContinueToDead,			// コンティニューせず死亡
	ClimbLadderLoop,		// はしご登り
	ClimbLadderOut1,		// はしご登り終わり1
	ClimbLadderOut2,		// はしご登り終わり2
	DownLadderIn1,			// はしご降り始め
	ResultStay,				// リザルト待機
	ResultGoodIn,			// リザルト 評価良 開始
	ResultGoodLoop,			// リザルト 評価良 ループ
	ResultNormalIn,			// リザルト 評価普通 開始
	ResultNormalLoop,		// リザルト 評価普通 ループ
	ResultBadIn,			// リザルト 評価悪 開始
	ResultBadLoop,			// リザルト 評価悪 ループ
}
