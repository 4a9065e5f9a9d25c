using UnityEngine;

/// <summary>
/// ミッションエリア情報のスクロールアイテム
/// </summary>
public class UIMissionAreaPopupInfoItem
{
	/// <summary>
	/// ラベル
	/// </summary>
	public enum eLabel
	{
		LABEL_1 = 0,	// ジャンル
		LABEL_2,		// エリア名
		MAX
	}
	private static readonly string[] LabelPath = new string[]
	{
		"ConditionNumber",
		"ConditionsContents",
	};
	
	/// <summary>
	/// プロパティ
	/// </summary>
	public GameObject RootObject
	{
		get;
		private set;
	}
	public bool Active
	{
		get
		{
			// 一番上の親だけで良い
			return RootObject.activeSelf;
		}
		set
		{
			// 一番上の親だけで良い
			RootObject.SetActive(value);
		}
	}
	
	/// <summary>
	/// UI部品
	/// </summary>
	private UILabel[] m_Labels = null;				// ラベル
	
	/// <summary>
	/// public関数
	/// </summary>
	public UIMissionAreaPopupInfoItem( GameObject i_RootObject ) {
		RootObject = i_RootObject;
		
		// ラベル設定
		m_Labels = new UILabel[(int)eLabel.MAX];
		for (int i = 0; i < (int)eLabel.MAX; i++) {
			m_Labels[i] = RootObject.transform.Find (LabelPath[i]).GetComponent<UILabel>();
		}
	}
	
	// 各テキストを設定する
	public void SetText(string i_Text1, string i_Text2) {
		m_Labels[(int)eLabel.LABEL_1].text = i_Text1;
		m_Labels[(int)eLabel.LABEL_2].text = i_Text2;
	}
}
