/*
 * Shows destroyed-object results in a fixed number of rows cloned under a UIGrid in Awake. It also
 * shows gold and silver skull counts and points, a skull-complete marker and a total. ApplyData
 * sorts the destroyed objects by points, highest first, and fills rows in that order. Each row's
 * caption comes from the BDObject message sheet, looked up by the dictionary key. The total is
 * passed in, not summed here.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_ResultDestructionPanel")]
public class BCR_TPS_ResultDestructionPanel : MonoBehaviour
{
	//==========================================================================
	// フィールド.
	//==========================================================================
	//	破壊オブジェクトの行の生成.
	public UIGrid m_destructionRoot;
	public BCR_TPS_ResultDestructionRow m_destructionRowAsset;
	/// <summary>
	/// Read only in Awake, so changing it after load does not add or remove rows.
	/// </summary>
	public int m_destructionRowNum = 7;
	private BCR_TPS_ResultDestructionRow[] m_destructionRowArray;
	//	スカル.
	public BCR_TPS_UIDigitArray m_goldSkullCountDisp;
	public BCR_TPS_ResultPoints m_goldSkullPointsDisp;
	public BCR_TPS_UIDigitArray m_silverSkullCountDisp;
	public BCR_TPS_ResultPoints m_silverSkullPointsDisp;
	//	スカルコンプリート.
	public GameObject m_skullCompleteDisp;
	//	合計.
	public BCR_TPS_ResultPoints m_totalPointsDisp;

	//==========================================================================
	// MonoBehaviour関数.
	//==========================================================================
	/// <summary>
	/// Awake is called when the script instance is being loaded.
	/// </summary>
	void Awake()
	{
		m_destructionRowArray = new BCR_TPS_ResultDestructionRow[m_destructionRowNum];

		for (int i = 0; i < m_destructionRowArray.Length; ++i)
		{
			//	クローンの生成.
			GameObject cloneObject = Instantiate(m_destructionRowAsset.gameObject) as GameObject;
			//	親子設定.
			cloneObject.transform.parent = m_destructionRoot.transform;
			//	位置の調整.
			cloneObject.transform.localPosition = Vector3.zero;
			// Reset after parenting, because the parent setter keeps world values from the asset.
			cloneObject.transform.localRotation = Quaternion.identity;
			cloneObject.transform.localScale = Vector3.one;
			//	名前の調整.
			cloneObject.name = "Row" + i.ToString("d2");

			m_destructionRowArray[i] = cloneObject.GetComponent<BCR_TPS_ResultDestructionRow>();
		}
		m_destructionRoot.Reposition();
	}

	//==========================================================================
	// パブリック関数.
	//==========================================================================
	/// <summary>
	/// 破壊情報表示.
	/// </summary>
	/// <param name="a_propsDestruction">壊したオブジェクト(名前ID毎).</param>
	/// <param name="a_isSkullComplete">スカルコンプリート判定.</param>
	/// <param name="a_goldSkull">金のスカル.</param>
	/// <param name="a_silverSkull">銀のスカル.</param>
	/// <param name="a_totalPoints">ポイント数.</param>
	public void ApplyData(Dictionary<string, BCR_TPS_ResultMain.Props> a_propsDestruction,
						  bool a_isSkullComplete,
						  BCR_TPS_ResultMain.Score a_goldSkull,
						  BCR_TPS_ResultMain.Score a_silverSkull,
						  int a_totalPoints)
	{
		//	ポイントの多い順に並べる.
		List<KeyValuePair<string, BCR_TPS_ResultMain.Props>> propsList = new List<KeyValuePair<string, BCR_TPS_ResultMain.Props>>(a_propsDestruction);
		// Example: points 30, 80 and 50 sort to 80, 50, 30; with 9 entries and 7 rows, the two
		// lowest are not shown. List.Sort is unstable, so entries with equal points may come in
		// any order.
		propsList.Sort((a, b) => b.Value.points.CompareTo(a.Value.points));

		//	破壊オブジェクト.
		for (int i = 0; i < m_destructionRowArray.Length; ++i)
		{
			if (i < propsList.Count)
			{
				BCR_TPS_ResultMain.Props props = propsList[i].Value;
				m_destructionRowArray[i].ApplyData(
					props.category,
					OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(BCR_ParamMessageManager.Sheet.BDObject, propsList[i].Key),
					props.count,
					props.points
				);
			}
			else
			{
				// Example: with 3 destroyed objects, rows 3 to 6 get Blank instead of data.
				m_destructionRowArray[i].Blank();
			}
		}

		//	スカル.
		m_goldSkullCountDisp.SetNumber(a_goldSkull.count);
		m_goldSkullPointsDisp.SetNumber(a_goldSkull.points);
		m_silverSkullCountDisp.SetNumber(a_silverSkull.count);
		m_silverSkullPointsDisp.SetNumber(a_silverSkull.points);
		m_skullCompleteDisp.SetActive(a_isSkullComplete);

		//	合計.
		m_totalPointsDisp.SetNumber(a_totalPoints);
	}
}
