/*
 * Combines one photo's master data with the player's progress on it. InitPhotoData copies master
 * fields and clears both unlock flags. InitUserData then marks the photo unlocked and unlocks its
 * voice once the level reaches the threshold. InitUnlockPhotoData builds the locked-photo text and
 * mission list. InitPhotoData must run before InitUserData, which reads the VoiceUnlockLv it sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

///<summary>
/// 写真 (数あるLevelに伴う写真のマスタデータ)
///</summary>
public class Photo 
{
	public Photo()
	{
		// InitUnlockPhotoData fills these three lists in parallel, so index i of each describes
		// the same mission.
		UnlockMission = new List<int>(10);
		UnlockMissionName = new List<string>(10);
		UnlockMissionCleared = new List<bool>(10);
	}

	public long PhotoId { get; set; }
	public int AreaId { get; set; }
	public int PhotoLv { get; set; }
	public int PhotoType { get; set; }
	public bool IsUnlock { get; set; }
	public List<int> UnlockMission { get; set; }
	public bool IsVoiceUnlock { get; set; }
	public int VoiceUnlockLv { get; set; }
	public string VoiceFileName { get; set; }
	public int PhotoNo { get; set; }
	public int PhotoRank { get; set; }
	public int AreaNo { get; set; }

	public string Area { get; set; }
	public string Contents { get; set; }
	public List<string> UnlockMissionName { get; set; }
	public List<bool> UnlockMissionCleared { get; set; }

	///<summary>
	/// 写真のマスタデータの初期化
	///</summary>
	public void InitPhotoData(PhotoMaster photoMaster)
	{
		PhotoId = photoMaster.photo_id;
		AreaId = photoMaster.area;
		PhotoType = photoMaster.type;
		IsUnlock = false;
		IsVoiceUnlock = false;
		VoiceUnlockLv = photoMaster.voice_release_lv;
		PhotoNo = photoMaster.serial_no;
		PhotoRank = photoMaster.clear_type;
		AreaNo = photoMaster.area;
	}

	///<summary>
	/// ユーザー関連の写真のマスタデータを設定する
	///</summary>
	public void InitUserData(PhotoMaster photoMaster, int photoLv)
	{
		PhotoLv = photoLv;
		IsUnlock = true;

		// Example: with VoiceUnlockLv 5, level 5 or more unlocks the voice, while level 4 leaves
		// IsVoiceUnlock as it was.
		if (photoLv >= VoiceUnlockLv)
		{
			IsVoiceUnlock = true;
			VoiceFileName = photoMaster.voice_name;
		}
	}

	public void InitUnlockPhotoData()
	{
		// Clearing first stops repeated calls from piling up entries; an unlocked photo returns
		// with empty lists and Area and Contents unchanged.
		UnlockMission.Clear();
		UnlockMissionName.Clear();
		UnlockMissionCleared.Clear();

		if (IsUnlock)
		{
			return;
		}
		if (PhotoType == 4)
		{
			Area = "メダル";
			Contents = "MEDAL等で取得する";
		}
		else if (PhotoType == 3)
		{
			Area = "イベント";
			Contents = "イベント等で取得する";
		}
		else 
		{
			AreaMaster areaMaster = MasterDataManager.Instance.GetAreaMaster(AreaId);
			// With no area master the lists stay empty and Area and Contents keep their earlier
			// values.
			if (areaMaster == null) return;
			Area = areaMaster.name_ja;
			Contents = _GetContens(areaMaster);

			List<MissionMaster> missionMasterList = new List<MissionMaster>();
			foreach (MissionMaster miss in MasterDataManager.Instance.MissionMaster)
			{
				if (miss.area_id == AreaId)
				{
					missionMasterList.Add(miss);
				}
			}
			if (missionMasterList != null)
			{
				// Missions are listed in ascending mission_no order.
				missionMasterList.Sort(
					delegate (MissionMaster a, MissionMaster b) 
					{
						return a.mission_no - b.mission_no;
					}
				);

				foreach (MissionMaster m in missionMasterList)
				{
					UnlockMission.Add(m.mission_id);
					UnlockMissionName.Add(m.name_ja);
					// PhotoRank is cast to MissionClearType, so each mission is checked against
					// the rank this photo needs.
					UnlockMissionCleared.Add(MissionDataManager.Instance.IsClearMission(m.mission_id, (MissionClearType)PhotoRank));
				}
			}
		}
	}

	///<summary>
	/// 写真の取得条件業を取得する
	///</summary>
	private string _GetContens(AreaMaster areaMaster)
	{
		string rank = string.Empty;
		// Ranks outside 1 to 3 leave rank empty, so the text shows no rank.
		if (PhotoRank == 3)		rank = "BEST";
		else if (PhotoRank == 2)	rank = "NORMAL";
		else if (PhotoRank == 1)	rank = "FAIL";
		// Type 2 looks up the area's stage to name its special mission; types outside 1 to 3 give
		// an empty string.
		if (PhotoType == 1)			return string.Format("エリア内の全ミッションを\n{0}で突破する", rank);
		else if (PhotoType == 2)
		{
			int stageId = areaMaster.stage_id;
			StageMaster stageMaster = MasterDataManager.Instance.GetStageMaster(stageId);
			string stageName = stageMaster.name_ja;
			return string.Format("{0}のSPECIAL MISSIONを\n{1}で突破する", stageName, rank);
		}
		else if (PhotoType == 3)
		{
			string areaName = areaMaster.name_ja;
			return string.Format("EVENTエリア「{0}」の全ミッションを\n{1}で突破する", areaName, rank);
		}
		return string.Empty;
	}
}
