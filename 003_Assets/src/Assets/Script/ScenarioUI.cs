/*
 * Writes an area ID, area name, mission name and stress level into four child UILabels of this
 * object. Initialize must run first to find the labels. Until it has run, and for any label it did
 * not find, the update calls do nothing, because SetText skips null labels.
 */
using UnityEngine;

/// <summary>
/// ゲーム外ADVのエリア情報表示（UIRoot/AreaInfo に付けて使う）
/// 子のラベル AreaId, AreaName, MissionName, StressLevel に表示する
/// </summary>
public class ScenarioUI : MonoBehaviour
{
	private UILabel areaIdLabel = null;
	private UILabel areaNameLabel = null;
	private UILabel missionNameLabel = null;
	private UILabel stressLevelLabel = null;

	/// <summary>
	/// 初期化（表示先のラベルを探す）
	/// </summary>
	public void Initialize()
	{
		areaIdLabel = FindLabel("AreaId");
		areaNameLabel = FindLabel("AreaName");
		missionNameLabel = FindLabel("MissionName");
		stressLevelLabel = FindLabel("StressLevel");
	}

	/// <summary>
	/// エリアとミッションの表示
	/// </summary>
	public void UpdateAreaInfo(string areaId, string areaName, string missionName)
	{
		SetText(areaIdLabel, areaId);
		SetText(areaNameLabel, areaName);
		SetText(missionNameLabel, missionName);
	}

	/// <summary>
	/// エリアストレスの表示
	/// </summary>
	public void UpdateStressLevel(int stressLevel)
	{
		SetText(stressLevelLabel, stressLevel.ToString());
	}

	private UILabel FindLabel(string name)
	{
		// transform.Find with a plain name searches only direct children, so each label must sit
		// directly under this object.
		Transform child = transform.Find(name);
		return (child != null) ? child.GetComponent<UILabel>() : null;
	}

	private static void SetText(UILabel label, string text)
	{
		if (label != null)
		{
			label.text = text;
		}
	}
}
