using UnityEngine;
using System.Collections.Generic;

public class BCR_TPS_Database {
	private static bool s_stageInfoEnabled = false;
	
	private static string s_playerAssetId = "BD_PLAYER_BJ01";
	
	private static string s_playerHandAssetId = "BD_PLAYER_HAND";
	
	private static string s_gunAssetId = "BD_PLAYER_GUN";

	private static int s_areaId = 0;
	
	private static int s_timeLimit = 0;

	private static int s_missionNumber = 0;	

	private static int s_missionId = 0;
	
	private static string s_stageSceneName = string.Empty;

	private static string s_bgSceneName = string.Empty;
	
	private static string s_missionTitle = string.Empty;
	
	private static string s_missionText = string.Empty;
	
	private static bool s_isLowVisiblityStage = false;
	
	private static List<int> s_equipWeaponId = new List<int>();
	
	/// <summary>Stores audio category to add audio for each stage</summary>
	private static List<string> s_audioCategoryNameList = new List<string>();

	/// <summary>割ったらもらえるアイテムリスト</summary>
	private static List<BCR_TPS_Reward> s_rewardList = new List<BCR_TPS_Reward>();

	/// <summary>
	/// Sets the stage info.
	/// </summary>
	public static void SetStageInfo(int a_areaId, int a_missionNumber)
	{
		s_areaId = a_areaId;

		s_missionNumber = a_missionNumber;
		
		s_stageInfoEnabled = true;
		
		List<BCR_List_TPS_Entrance_Mission> missionList = OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.GetTPSMission();
		
		for (int i = 0; i < missionList.Count; ++i) {
			if (missionList[i].AreaID != s_areaId) {
				continue;
			}

			if (missionList[i].MissionNumber != s_missionNumber) {
				continue;
			}
			
			s_missionId = missionList[i].id;
			
			s_stageSceneName = missionList[i].Scene_Main;

			s_bgSceneName = missionList[i].Scene_BG;

			s_missionTitle = OBMEREX_SingletonMonoBehaviour<BCR_ParamMessageManager>.Instance.GetMessage(BCR_ParamMessageManager.Sheet.BD, missionList[i].Name_Key);
			
			s_isLowVisiblityStage = (missionList[i].Night != 0);
			
			s_timeLimit = missionList[i].TimeLimit;
			
			MissionMaster master = Singleton<MasterDataManager>.Instance.GetMissionMaster(s_missionId);
			if (null != master)
			{	// タイマーはプレハブに直接入ってないので、マスタを上書きするだけで反映される
				s_timeLimit = master.time_limit;
			}

			s_bgmAudioId = missionList[i].audio_bgm;
			
			s_audioCategoryNameList.Clear();
			
			EntryAudioCategoryName(missionList[i].audio_category_0);
			 
			EntryAudioCategoryName(missionList[i].audio_category_1);
			
			EntryAudioCategoryName(missionList[i].audio_category_2);
			
			EntryAudioCategoryName(missionList[i].audio_category_3);
			
			EntryAudioCategoryName(missionList[i].audio_category_4);
			
			EntryAudioCategoryName(missionList[i].audio_category_5);
			
			EntryAudioCategoryName(missionList[i].audio_category_6);
			
			EntryAudioCategoryName(missionList[i].audio_category_7);
			
			break;
		}
	}

	/// <summary>
	/// Sets the player asset id.
	/// </summary>
	/// <param name="a_playerAssetId">A_player asset identifier.</param>
	public static void SetPlayerAssetId(string a_playerAssetId)
	{
		s_playerAssetId = a_playerAssetId;
	}

	/// <summary>
	/// Gets the player asset id.
	/// </summary>
	/// <returns>The player asset identifier.</returns>
	public static string GetPlayerAssetId()
	{
		return s_playerAssetId;
	}

	/// <summary>
	/// Gets the player hand asset id.
	/// </summary>
	/// <returns>The player hand asset identifier.</returns>
	public static string GetPlayerHandAssetId()
	{
		return s_playerHandAssetId;
	}	
	
	/// <summary>
	/// Gets the gun asset id.
	/// </summary>
	/// <returns>The gun asset identifier.</returns>
	public static string GetGunAssetId()
	{
		return s_gunAssetId;
	}

	public static void SetEquipWeapon(List<int> a_weaponId)
	{
		s_equipWeaponId = a_weaponId;
	}

	/// <summary>
	/// Gets the equip weapon.
	/// </summary>
	/// <returns>The equip weapon.</returns>
	public static List<int> GetEquipWeapon()
	{
		return s_equipWeaponId;
	}

	/// <summary>
	/// Clears the stage info.
	/// </summary>
	public static void ClearStageInfo()
	{
		s_stageInfoEnabled = false;
		
		s_playerAssetId = "BD_PLAYER_BJ01";

		s_areaId = 0;
		
		s_timeLimit = 0;
		
		s_missionNumber = 0;
		
		s_missionId = 0;

		s_stageSceneName = string.Empty;
		
		s_bgSceneName = string.Empty;
		
		s_missionText = string.Empty;
		
		s_isLowVisiblityStage = false;
		
		s_equipWeaponId.Clear();
		
		s_audioCategoryNameList.Clear();
		
		s_bgmAudioId = string.Empty;
	}

	/// <summary>
	/// Determines whether this instance is stage info enable.
	/// </summary>
	/// <returns><c>true</c> if this instance is stage info enable; otherwise, <c>false</c>.</returns>
	public static bool IsStageInfoEnable()
	{
		return s_stageInfoEnabled;
	}

	/// <summary>
	/// Gets the area identifier.
	/// </summary>
	/// <returns>The area identifier.</returns>
	public static int GetAreaId()
	{
		return s_areaId;
	}

	/// <summary>
	/// Gets the mission number
	/// </summary>
	public static int GetMissionNumber()
	{
		return s_missionNumber;
	}	

	/// <summary>
	/// Gets the mission identifier.
	/// </summary>
	/// <returns>The mission identifier.</returns>
	public static int GetMissionId()
	{
		return s_missionId;
	}
	

	/// <summary>
	/// Gets the name of the stage scene.
	/// </summary>
	/// <returns>The stage scene name.</returns>
	public static string GetStageSceneName()
	{
		return s_stageSceneName;
	}

	/// <summary>
	/// Gets the name of the BG scene.
	/// </summary>
	/// <returns>The BG scene name.</returns>
	public static string GetBGSceneName()
	{
		return s_bgSceneName;
	}
	
	/// <summary>
	/// Gets the mission text.
	/// </summary>
	/// <returns>The mission text.</returns>
	public static string GetMissionText()
	{
		return s_missionText;
	}
	
	/// <summary>
	/// Sets the mission text.
	/// </summary>
	/// <param name="a_text">A_text.</param>
	public static void SetMissionText(string a_text)
	{
		s_missionText = a_text;
	}

	/// <summary>
	/// Gets the mission title.
	/// </summary>
	/// <returns>The mission title.</returns>
	public static string GetMissionTitle()
	{
		return s_missionTitle;
	}
	
	/// <summary>
	/// Sets the mission title.
	/// </summary>
	/// <param name="a_missionTitle">A_mission title.</param>
	public static void SetMissionTitle(string a_missionTitle)
	{
		s_missionTitle = a_missionTitle;
	}

	/// <summary>
	/// Determines whether this instance is low visiblity stage.
	/// </summary>
	/// <returns><c>true</c> if this instance is low visiblity stage; otherwise, <c>false</c>.</returns>
	public static bool IsLowVisiblityStage()
	{
		return s_isLowVisiblityStage;
	}
	
	/// <summary>
	/// Sets the low visiblity stage.
	/// </summary>
	/// <param name="a_isEnable">If set to <c>true</c> a_is enable.</param>
	public static void SetLowVisiblityStage(bool a_isEnable)
	{
		s_isLowVisiblityStage = a_isEnable;
	}
	
	/// <summary>
	/// Gets the audio category name list.
	/// </summary>
	/// <returns>The audio category name list.</returns>
	public static List<string> GetAudioCategoryNameList()
	{
		return s_audioCategoryNameList;
	}	
	
	/// <summary>
	/// Entries the audio category name.
	/// </summary>
	/// <param name="a_categoryName">A_category name.</param>
	public static void EntryAudioCategoryName(string a_categoryName)
	{
		if (a_categoryName == string.Empty) {
			return;
		}

		s_audioCategoryNameList.Add(a_categoryName);
	}
	
	private static string s_bgmAudioId;
	
	/// <summary>
	/// Gets the name of the BGM.
	/// </summary>
	/// <returns>The BGM name.</returns>
	public static string GetBGMName()
	{
		return s_bgmAudioId;
	}
	
	/// <summary>
	/// Sets the name of the BGM.
	/// </summary>
	/// <param name="a_bgmAudioId">The audioID to set.</param>
	public static void SetBGMName( string a_bgmAudioId )
	{
		s_bgmAudioId = a_bgmAudioId;
	}

	/// <summary>
	/// Sets the reward list.
	/// </summary>
	/// <param name="a_rewardList">Reward list.</param>
	public static void SetRewardList(List<BCR_TPS_Reward> a_rewardList)
	{
		s_rewardList = new List<BCR_TPS_Reward>();
		
		for (int i = 0; i < a_rewardList.Count; ++i) {
			if (a_rewardList[i].category != 0) {
				continue;
			}
			
			s_rewardList.Add(a_rewardList[i]);
		}
	}
	
	/// <summary>
	/// Gets the reward list.
	/// </summary>
	/// <returns>The reward list.</returns>
	public static List<BCR_TPS_Reward> GetRewardList()
	{
		return s_rewardList;	
	}
	
	/// <summary>
	/// Clears the reward.
	/// </summary>
	public static void ClearReward()
	{
		s_rewardList.Clear();
	}
	
	/// <summary>
	/// TimeLimitの取得
	/// </summary>
	public static int GetTimeLimit()
	{
		return s_timeLimit;		
	}
}
