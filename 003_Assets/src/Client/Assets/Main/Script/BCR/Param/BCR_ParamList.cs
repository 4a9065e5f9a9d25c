/*
 * A ScriptableObject asset that gathers references to the game's parameter tables, one field per
 * table. The references are assigned in the Unity inspector and stored with the asset. Unity
 * serializes fields by name, so renaming a field drops its stored reference and leaves it null
 * until it is reassigned. The class has no logic; consumers read the fields directly.
 */
using UnityEngine;

/// <summary>
/// パラメータ一式（アセット"BCR_ParamList"）. BCR_ParamManagerが参照する.
/// </summary>
public class BCR_ParamList : ScriptableObject
{
	public BCR_List_WeaponData					weapon;
	public BCR_List_TPS_ParamsData				tpsParams;
	public BCR_List_TPS_Entrance_MissionData	tpsMission;
	public BCR_List_TPS_EnemyData				tpsEnemy;
	public BCR_TPS_EnemyAIParamList				tpsEnemyAIParamList;
	public BCR_List_TPS_EnemyAssignData			tpsEnemyAssign;
	/// <summary>
	/// Holds the constant table whose entries are looked up by BCR_Define_ConstValue IDs.
	/// </summary>
	public BCR_List_ConstValueData				constValue;
	public BCR_List_NetworkErrorData			networkError;
	public BCR_List_UserStatusData				userStatus;
	public BCR_List_AvatorData					avator;
	public BCR_List_GVG_MapData					gvgMap;
	public BCR_List_GVG_ChatData				gvgChat;
	public BCR_List_LevelTable_CashData			lvTableCash;
	public BCR_List_LevelTable_TimeData			lvTableTime;
	public BCR_List_VehicleData					vehicle;
	public BCR_List_Vehicle_DecolateData		vehicleDecolate;
	public BCR_List_SkillData					skill;
	public BCR_List_ShopData					shop;
	public BCR_List_ShopCashData				shopCash;
	public BCR_List_ShopGoldData				shopGold;
	public BCR_List_DivisionLevelData			divLevel;
	public BCR_List_DivisionEmblemData			divEmblem;
	public BCR_List_DivisionLeagueData			divLeague;
	public BCR_List_PSY_SoundData				sound;
}
