using System;

/// <summary>
/// プレイヤー用クラス
/// </summary>
public class PlayerBase : Character {

	/// <summary>
	/// ユーザーID.
	/// </summary>
	public int UserId
	{
		get { return ID; }
		set { ID = value; }
	}

	/// <summary>
	/// 最後に編成した支援
	/// </summary>
	public int LastSupportChara { get; set; }

	/// <summary>
	/// 次回ストレスケア可能日
	/// </summary>
	public DateTime NextStressCare { get; set; }

	/// <summary>
	/// 次回ストレスケア可能時刻〜秒
	/// </summary>
	public int RestNextStressCareSec { get; set; }

	/// <summary>
	/// トレーディングカードに引いた支援情報を隠しているかどうか
	/// </summary>
	public bool IsViewInfo { get; set; }

	/// <summary>
	/// 年齢認証が完了しているか
	/// </summary>
	public int AgeVerification { get; set; }

	/// <summary>
	/// ミッションID
	/// </summary>
	public int MissionId { get; set; }

	/// <summary>
	/// 認証結果をチェック後、last_transaction_idと比較する用
	/// ここに入ってる値かlast_transaction_idだったらたぶんOK
	/// </summary>
	public string TransactionId { get; set; }

	/// <summary>
	/// 現時点で購入済の合計脳内メモリー
	/// </summary>
	public int Purchased { get; set; }

	/// <summary>
	/// . 最大で購入できる合計値
	/// </summary>
	public int PurchasedMax { get; set; }


	// < 再生時間同期 >
	/// <summary>
	/// 起動時のBGM開始時間保持用
	/// </summary>
	public float BaseRealTimeSinceStartUp { get; set; }
	// < /再生時間同期 >


	// < ストレスケア >
	/// <summary>
	/// ストレスケアタイプ
	/// </summary>
	public int StressCareType { get; set; }

	/// <summary>
	/// ストレスケア内部タイプ
	/// </summary>
	public int StressCareLocalType { get; set; }

	/// <summary>
	/// ポータルポイント
	/// </summary>
	public int PortalPoint { get; set; }

	/// <summary>
	/// ストレスケア試行日時
	/// </summary>
	public DateTime BaseStressCareTime { get; set; }
	// < /ストレスケア >
}
