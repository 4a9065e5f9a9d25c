/*
 * Holds the support character list and the one currently chosen. CharacterManagerUpdate rebuilds
 * the list from master data as locked entries, overlays the server's stats onto matching entries
 * and unlocks them. It then restores the player's last chosen supporter and refreshes the main
 * menu page. ExecStressCare resets each supporter's crime coefficient to its master lower limit,
 * and ExecTherapy applies server-sent values. Every such change is followed by SetOverFlag.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// キャラクターデータマネージャ
/// </summary>
public class CharacterDataManager : Singleton<CharacterDataManager>
{
	/// <summary>
	/// Starts as an empty SupportCharacter so Supporter never returns null; a rebuild does not
	/// reset it, so it can still point at an object from the old list until SetSupportChara runs.
	/// </summary>
	private SupportCharacter supportChara = new SupportCharacter();
	private List<SupportCharacter> SupporterList = new List<SupportCharacter>();


	//支援キャラクターリスト取得
	public List<SupportCharacter> SupportCharacters{
		get{ return SupporterList;}
	}

	/// <summary>
	/// 現在の支援キャラクター
	/// </summary>
	public SupportCharacter Supporter
	{
		get { return supportChara; }
	}

	/// <summary>
	/// 選択した支援を指定する
	/// </summary>
	public bool SetSupportChara( int charaId )
	{
		// An unknown id returns false and keeps the previous selection.
		SupportCharacter chara = SupporterList.Find(_chara => _chara.CharacterId == charaId);
		if (chara == null) { return false; }
		supportChara = chara;
		supportChara.SetDetailView();

		return true;
	}

	public SupportCharacter GetSupportChara(int charaId){
		return SupporterList.Find(chara => chara.CharacterId == charaId);
	}
	/// <summary>
	/// キャラクターマネージャー更新
	/// </summary>
	public void CharacterManagerUpdate (JSONObject json) {
		// The list is rebuilt before the JSON check, so a failed check still leaves every master
		// supporter present but locked.
		SupporterList.Clear();
		this._SetAllSupporter();

		if (!GlobalDataManager.Instance.JsonDataCheck(json)) {
			return;
		}

		// Stats are applied before the selection is restored, so the chosen supporter already
		// carries server values; a LastSupportChara of 0 leaves the selection alone.
		this._SetUserSupportChara(json);
		PlayerBase pb = PlayerDataManager.Instance.Player;
		if (pb.LastSupportChara != 0) {
			CharacterDataManager.Instance.SetSupportChara(pb.LastSupportChara);
		}
		
		if (GameMenuManager.Instance != null)
		{
			GameMenuManager.Instance.RefreshPrimaryPage(MENUPRIMARYPAGE.MAIN);
		}
	}

	/// <summary>
	/// 支援キャラリストを生成
	/// </summary>
	private void _SetAllSupporter()
	{
		// Character ids above 10000 are skipped; each other master entry becomes a locked
		// supporter carrying its release mission id.
		foreach (CharacterMaster master in MasterDataManager.Instance.CharacterMaster)
		{
			// 本人ならとばす
			if(master.character_id > 10000) continue;

			SupportCharacter supporter = new SupportCharacter();
			supporter.CharacterId = master.character_id;
			supporter.Name = master.name_ja;
			supporter.Type = master.type;
			supporter.Unlocked = false;
			supporter.UnlockMissions = master.release_mission_id;
			supporter.Gender = master.gender;
			supporter.IsPlayer = false;
			SupporterList.Add(supporter);
		}
	}

	/// <summary>
	/// ユーザー支援キャラクターをセット
	/// </summary>
	private void _SetUserSupportChara(JSONObject json)
	{
		for (int i = 0; i < json.list.Count; ++i)
		{
			JSONObject data = (JSONObject)json.list[i];
			int charaId = int.Parse(data.GetField("character_id").ToString());
			// Server entries with no matching supporter in the list are ignored.
			SupportCharacter supporter = SupporterList.Find(chara => chara.CharacterId == charaId);
			if (supporter != null) {
				supporter.CrimeCoef = int.Parse(data.GetField("crime_coef").ToString());
				supporter.BodyCoef = int.Parse(data.GetField("body_coef").ToString());
				supporter.IntelliCoef = int.Parse(data.GetField("intelli_coef").ToString());
				supporter.MentalCoef = int.Parse(data.GetField("mental_coef").ToString());
				supporter.ExStressCareNum = int.Parse(data.GetField("ex_stress_care").ToString());

				supporter.Unlocked = true;
				supporter.UnlockMissions = 0;

				supporter.SetOverFlag();
			}
		}
	}

	/// <summary>
	/// 支援キャラクターの犯罪係数を初期化
	/// </summary>
	public void ExecStressCare()
	{
		foreach(SupportCharacter c in SupporterList)
		{
			CharacterMaster charaMaster = MasterDataManager.Instance.GetCharacterMaster(c.CharacterId);
			if (charaMaster == null) continue;

			c.CrimeCoef = charaMaster.crime_coef_lower_limit;
			c.SetOverFlag();
		}
	}

	/// <summary>
	/// 体験版用：ストレスケアを処理する
	/// </summary>
	public void ExecTherapy(JSONObject json)
	{
		if (!GlobalDataManager.Instance.JsonDataCheck(json)) {
			return;
		}

		for( int i = 0; i < json.list.Count; i++ )
		{
			JSONObject data = (JSONObject)json.list[i];
			int playerFlag = int.Parse(data.GetField("chara_id").ToString());
			int crimeCoef = int.Parse(data.GetField("crime_coef").ToString());
			// Ids above 10000 update the player, which the supporter list never contains.
			if( playerFlag > 10000 ) {
				PlayerDataManager.Instance.Player.CrimeCoef = crimeCoef;
				PlayerDataManager.Instance.Player.SetOverFlag();
			} else {
				SupportCharacter supporter = CharacterDataManager.Instance.GetSupportChara(playerFlag);
				if (supporter != null) {
					supporter.CrimeCoef = crimeCoef;
					supporter.SetOverFlag();
				}
			}
		}

		if (GameMenuManager.Instance != null)
		{
			GameMenuManager.Instance.RefreshPrimaryPage(MENUPRIMARYPAGE.MAIN);
		}
	}

	public void ReceiveResult() {
	}
}
