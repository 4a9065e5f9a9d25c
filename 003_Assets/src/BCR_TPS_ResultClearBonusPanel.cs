/*
 * In Awake, builds one result row per entry of ClearBonusContentsTable by cloning a row asset
 * under a UIGrid; ApplyData fills those rows. For each row index, ApplyData counts the earned
 * bonuses whose bonusType casts to that index and sums their scores. The table order must
 * therefore match the bonus type values. Rows with no earned bonus show count 0 and 0 points, and
 * the row points add up to the displayed total.
 */
using UnityEngine;
using System.Collections.Generic;

[AddComponentMenu("BCR/TPS/TPS_ResultClearBonusPanel")]
public class BCR_TPS_ResultClearBonusPanel : MonoBehaviour
{
	//==========================================================================
	// フィールド.
	//==========================================================================
	//	クリアボーナスの行の生成(BCR_TPS_ResultMain.ClearBonusContentsTable の順).
	public UIGrid m_clearBonusRoot;
	public BCR_TPS_ResultKillBonusRow m_clearBonusRowAsset;
	private BCR_TPS_ResultKillBonusRow[] m_clearBonusRowArray;
	//	最大コンボ数.
	public BCR_TPS_UIDigitArray m_maxComboCountDisp;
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
		// ApplyData indexes this array and the table with the same i, so the two must keep the
		// same length.
		m_clearBonusRowArray = new BCR_TPS_ResultKillBonusRow[BCR_TPS_ResultMain.ClearBonusContentsTable.Length];

		for (int i = 0; i < m_clearBonusRowArray.Length; ++i)
		{
			//	クローンの生成.
			GameObject cloneObject = Instantiate(m_clearBonusRowAsset.gameObject) as GameObject;
			//	親子設定.
			cloneObject.transform.parent = m_clearBonusRoot.transform;
			//	位置の調整.
			cloneObject.transform.localPosition = Vector3.zero;
			// Reset after parenting, because assigning transform.parent keeps the world transform
			// and would leave the asset's offset or scale.
			cloneObject.transform.localRotation = Quaternion.identity;
			cloneObject.transform.localScale = Vector3.one;
			//	名前の調整.
			cloneObject.name = "Row" + i.ToString("d2");

			m_clearBonusRowArray[i] = cloneObject.GetComponent<BCR_TPS_ResultKillBonusRow>();
		}
		// Lays out the grid once, after all rows exist.
		m_clearBonusRoot.Reposition();
	}

	//==========================================================================
	// パブリック関数.
	//==========================================================================
	/// <summary>
	/// クリアボーナス情報表示. 獲得したボーナスは点灯、獲得していないものは消灯で表示する.
	/// </summary>
	/// <param name="a_clearBonusList">獲得したクリアボーナス.</param>
	/// <param name="a_maxComboCount">最大コンボ数.</param>
	public void ApplyData(List<BCR_TPS_ResultMain.ClearBonus> a_clearBonusList, int a_maxComboCount)
	{
		int totalPoints = 0;

		for (int i = 0; i < m_clearBonusRowArray.Length; ++i)
		{
			BCR_TPS_ResultMain.ClearBonusContents contents = BCR_TPS_ResultMain.ClearBonusContentsTable[i];

			//	獲得数とポイント.
			int count = 0;
			int points = 0;
			foreach (BCR_TPS_ResultMain.ClearBonus clearBonus in a_clearBonusList)
			{
				// Example: bonuses of types 2, 2 and 5 with scores 100, 50 and 30 give row 2 a
				// count of 2 and 150 points, row 5 a count of 1 and 30 points, and a total of 180.
				if ((int)clearBonus.bonusType == i)
				{
					++count;
					points += clearBonus.score;
				}
			}
			totalPoints += points;

			m_clearBonusRowArray[i].ApplyData(
				contents.iconIndex,
				OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(BCR_ParamMessageManager.Sheet.BDEMenu, contents.captionKey),
				OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(BCR_ParamMessageManager.Sheet.BDEMenu, contents.descriptionKey),
				count,
				points
			);
		}

		//	最大コンボ数.
		m_maxComboCountDisp.SetNumber(a_maxComboCount);

		//	合計.
		m_totalPointsDisp.SetNumber(totalPoints);
	}
}
