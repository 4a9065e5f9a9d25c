/*
 * Shows and edits the stored version numbers of many resource sets on a debug panel. Each public
 * UIInput is paired with one SAVEDATACOLUMN key, and both methods walk the same pairs in the same
 * order. SetDisplayResVer runs once from Start. It reads each value through
 * PlayerDataManager.DataLoad and writes it as decimal text into the input's label. SaveResVer goes
 * the other way, parsing each label and storing the number with DataSave. Any input left
 * unassigned is skipped in both directions, so a panel can expose only a subset of the versions.
 */
using UnityEngine;

public class DebugResVerChange : MonoBehaviour {

	/// <summary>
	/// Every input below is optional: a null field is skipped by both SetDisplayResVer and
	/// SaveResVer, and the column it maps to is neither shown nor written.
	/// </summary>
	public UIInput resVer;
	public UIInput mondataVer;
	public UIInput monImgVer;
	public UIInput skillDataVer;
	public UIInput skillEffectVer;
	public UIInput soundVer;
	public UIInput mapVer;
	public UIInput worldmapVer;
	public UIInput expVer;
	public UIInput rankVer;
	public UIInput achVer;
	public UIInput monsterActionVer;
	public UIInput boostVer;
	public UIInput badgeVer;
	public UIInput badgeMaterialVer;
	public UIInput badgeSkillVer;

	// Use this for initialization
	void Start () {
		// Labels are filled only here, so values changed elsewhere after Start appear only when
		// SetDisplayResVer is called again.
		SetDisplayResVer();
	}

	public void SetDisplayResVer(){
		if(resVer != null){
			// The value from DataLoad is cast to int before ToString, so the label holds plain
			// decimal digits, the same form SaveResVer parses back.
			resVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAS_RESVER)).ToString();
		}
		if(mondataVer != null){
			mondataVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MONDATA_VER)).ToString();
		}
		if(monImgVer != null){
			monImgVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MON_IMAGEVER)).ToString();
		}
		if(skillDataVer != null){
			skillDataVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SKLDATA_VER)).ToString();
		}
		if(skillEffectVer != null){
			skillEffectVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SKLEFCT_VER)).ToString();
		}
		if(soundVer != null){
			soundVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.SND_RESVER)).ToString();
		}
		if(mapVer != null){
			mapVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAP_RESVER)).ToString();
		}
		if(worldmapVer != null){
			worldmapVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.WORLDMAP_RESVER)).ToString();
		}
		if(expVer != null){
			expVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MON_EXP_VER)).ToString();
		}
		if(rankVer != null){
			rankVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.PLAYER_RANK_VER)).ToString();
		}
		if(achVer != null){
			achVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.ACH_RESVER)).ToString();
		}
		if(monsterActionVer != null){
			monsterActionVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MONSTER_ACTION_RESVER)).ToString();
		}
		if(boostVer != null){
			boostVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.BOOST_RESVER)).ToString();
		}
		if(badgeVer != null){
			badgeVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.M_BADGE_RESVER)).ToString();
		}
		if(badgeMaterialVer != null){
			badgeMaterialVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.M_BADGE_MATERIAL_RESVER)).ToString();
		}
		if(badgeSkillVer != null){
			badgeSkillVer.label.text = ((int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.M_BADGE_SKILL_RESVER)).ToString();
		}
	}
	
	/// <summary>
	/// Writes back every assigned input in the fixed order below. int.Parse throws on empty or
	/// non-numeric text, or on a number outside the int range, and that stops the method at that
	/// input. Columns handled before it are already saved, and the rest are left untouched.
	/// </summary>
	public void SaveResVer(){
		if(resVer != null){
			// The label text is read rather than the input's value, matching what SetDisplayResVer
			// writes; for example, a label edited to 42 stores 42 under MAS_RESVER.
			int ver = int.Parse(resVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MAS_RESVER, ver);
		}
		if(mondataVer != null){
			int ver = int.Parse(mondataVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MONDATA_VER, ver);
		}
		if(monImgVer != null){
			int ver = int.Parse(monImgVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MON_IMAGEVER, ver);
		}
		if(skillDataVer != null){
			int ver = int.Parse(skillDataVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SKLDATA_VER, ver);
		}
		if(skillEffectVer != null){
			int ver = int.Parse(skillEffectVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SKLEFCT_VER, ver);
		}
		if(soundVer != null){
			int ver = int.Parse(soundVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.SND_RESVER, ver);
		}
		if(mapVer != null){
			int ver = int.Parse(mapVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MAP_RESVER, ver);
		}
		if(worldmapVer != null){
			int ver = int.Parse(worldmapVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.WORLDMAP_RESVER, ver);
		}
		if(expVer != null){
			int ver = int.Parse(expVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MON_EXP_VER, ver);
		}
		if(rankVer != null){
			int ver = int.Parse(rankVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.PLAYER_RANK_VER, ver);
		}
		if(achVer != null){
			int ver = int.Parse(achVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.ACH_RESVER, ver);
		}
		if(monsterActionVer != null){
			int ver = int.Parse(monsterActionVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MONSTER_ACTION_RESVER, ver);
		}
		if(boostVer != null){
			int ver = int.Parse(boostVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.BOOST_RESVER, ver);
		}
		if(badgeVer != null){
			int ver = int.Parse(badgeVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.M_BADGE_RESVER, ver);
		}
		if(badgeMaterialVer != null){
			int ver = int.Parse(badgeMaterialVer.label.text);
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.M_BADGE_MATERIAL_RESVER, ver);
		}
		if(badgeSkillVer != null){
			int ver = int.Parse(badgeSkillVer.label.text);
			// A new version column needs a field plus a matching block both here and in
			// SetDisplayResVer, with the same SAVEDATACOLUMN key in each.
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.M_BADGE_SKILL_RESVER, ver);
		}
	}
}
