/*
 * Each frame, shows Root only while UIMissionCommon returns psycho hazard stage data, and hides it
 * when that data is null.
 */
using UnityEngine;

public class GameMenuMissionInfoWarningIcon : MonoBehaviour
{
	public GameObject Root;

	private void Start()
	{
	}

	private void Update()
	{
		StageData psychoHazardStageData = UIMissionCommon.GetPsychoHazardStageData();
		GameMenu.GameMenuEvacUtility.SetActive(Root, psychoHazardStageData != null);
	}
}
