/*
 * Serves as a lookup point for the parameter tables held in one BCR_ParamList. SetParamList
 * installs the tables and marks the manager initialized, but IsFinish reports true only after
 * IsSetStageInfo is also set. Whole-table getters return the stored lists themselves. Most id
 * lookups use List.Find, which gives the default value when nothing matches. Level-table lookups
 * parse a JSON integer array from the matching row on each call.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class BCR_ParamManager : OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>
{
	/// <summary>
	/// Source of every table the getters read. SetParamList replaces it as a whole.
	/// </summary>
	[SerializeField] private BCR_ParamList m_paramList;
	private bool m_isInitialized;
	private bool m_isSetStageInfo;

	public void SetParamList(BCR_ParamList paramList)
	{
		m_paramList = paramList;

		// This sets only one of the two flags IsFinish needs. IsSetStageInfo is set separately
		// through its own property.
		IsInitialized = true;

		foreach (var weapon in m_paramList.weapon.list)
		{
		}
	}

	//--------------------------------------------------

	public bool IsInitialized
	{
		set { m_isInitialized = value; }
		get { return m_isInitialized; }
	}

	public bool IsSetStageInfo
	{
		set { m_isSetStageInfo = value; }
		get { return m_isSetStageInfo; }
	}

	public bool IsFinish
	{
		get
		{
			// Both flags must be true, so this stays false until the tables and the stage info
			// have each been set.
			return IsInitialized && IsSetStageInfo;
		}
	}

	//--------------------------------------------------
	public List<BCR_List_Weapon> GetWeapon()
	{
		// Returns the stored list itself, so changes a caller makes alter the table seen by every
		// later getter.
		return m_paramList.weapon.list;
	}

	public BCR_List_Weapon GetWeapon(int a_id)
	{
		return m_paramList.weapon.list.Find(tmp => tmp.id == a_id);
	}

	public int GetTPSParam(BCR_Define_TPS_ParamsCategory a_category, int a_id)
	{
		// The enum is compared by its int value against category, and a row must match both
		// category and id.
		var l_tps_params = m_paramList.tpsParams.list.Find(tmp => tmp.category == (int)a_category && tmp.id == a_id);
		return l_tps_params.value;
	}

	public List<BCR_List_TPS_Entrance_Mission> GetTPSMission()
	{
		return m_paramList.tpsMission.list;
	}

	public BCR_List_TPS_Enemy GetTPSEnemy(int a_enemyId)
	{
		var l_tps_enemy = m_paramList.tpsEnemy.list.Find(tmp => tmp.enemyId == a_enemyId);
		return l_tps_enemy;
	}

	public BCR_TPS_EnemyAI GetTPSEnemyAI(string a_enemyAIName)
	{
		return m_paramList.tpsEnemyAIParamList.Find(a_enemyAIName);
	}

	public void SetupTPSEnemyAI()
	{
		m_paramList.tpsEnemyAIParamList.Setup();
	}

	/// <summary>
	/// A linear scan collects every row for the mission into a new list, keeping table order. No
	/// match gives an empty list, not null.
	/// </summary>
	public List<BCR_List_TPS_EnemyAssign> GetTPSEnemyAssign(int a_missionId)
	{
		List<BCR_List_TPS_EnemyAssign> enemyAssignList = new List<BCR_List_TPS_EnemyAssign>();
		foreach (var enemyAssign in m_paramList.tpsEnemyAssign.list)
		{
			if (enemyAssign.missionId == a_missionId)
			{
				enemyAssignList.Add(enemyAssign);
			}
		}

		return enemyAssignList;
	}

	public int GetConstValue(BCR_Define_ConstValue id)
	{
		// BCR_List_ConstValue is a class, so an id with no row makes Find return null, and reading
		// value then throws NullReferenceException.
		return m_paramList.constValue.list.Find(c => c.id == (int)id).value;
	}

	public float GetConstValueFloat(BCR_Define_ConstValue id)
	{
		// Constants are stored as integer thousandths, so a stored 1500 becomes 1.5f.
		return GetConstValue(id) * 0.001f;
	}

	public BCR_List_NetworkError GetNetworkError(string code)
	{
		// Matches code exactly with string Equals. If no row matches, it returns null.
		return m_paramList.networkError.list.Find(c => c.code.Equals(code));
	}

	public List<BCR_List_UserStatus> GetUserStatusList()
	{
		return m_paramList.userStatus.list;
	}
	public BCR_List_UserStatus GetUserStatus(int rank)
	{
		return m_paramList.userStatus.list.Find(tmp => tmp.rank == rank);
	}

	public BCR_List_Avator GetAvator(int id)
	{
		return m_paramList.avator.list.Find(tmp => tmp.id == id);
	}

	public List<BCR_List_GVG_Map> GetGvGMap()
	{
		return m_paramList.gvgMap.list;
	}

	public List<BCR_List_GVG_Chat> GetGvGChat()
	{
		return m_paramList.gvgChat.list;
	}

	public List<BCR_List_LevelTable_Cash> GetLvTableCash()
	{
		return m_paramList.lvTableCash.list;
	}

	public int GetLvTableCash_Cash(int lv, int rank)
	{
		// The row's list field is a JSON integer array string, parsed by LitJson on every call and
		// indexed by rank from zero: with "[100,200,300]", rank 1 gives 200. A missing lv throws
		// on the null row, and a rank past the end throws ArgumentOutOfRangeException.
		var l_str  = m_paramList.lvTableCash.list.Find(c => c.lv == lv).list;
		var l_list = JsonMapper.ToObject<List<int>>(l_str);
		return l_list[rank];
	}

	public List<BCR_List_LevelTable_Time> GetLvTableTime()
	{
		return m_paramList.lvTableTime.list;
	}

	public int GetLvTableTime_Time(int lv, int rank)
	{
		// Uses the same parse-and-index scheme as GetLvTableCash_Cash, over the time table.
		var l_str  = m_paramList.lvTableTime.list.Find(c => c.lv == lv).list;
		var l_list = JsonMapper.ToObject<List<int>>(l_str);
		return l_list[rank];
	}

	public List<BCR_List_Vehicle> GetVehicle()
	{
		return m_paramList.vehicle.list;
	}

	public BCR_List_Vehicle GetVehicle(int id)
	{
		return m_paramList.vehicle.list.Find(c => c.id == id);
	}

	public List<BCR_List_Vehicle_Decolate> GetVehicleDecolate()
	{
		return m_paramList.vehicleDecolate.list;
	}

	public List<BCR_List_Skill> GetSkill()
	{
		return m_paramList.skill.list;
	}

	public BCR_List_Skill GetSkill(int id)
	{
		return m_paramList.skill.list.Find(c => c.id == id);
	}

	public List<BCR_List_Shop> GetShop()
	{
		return m_paramList.shop.list;
	}

	public List<BCR_List_ShopCash> GetShopCash()
	{
		return m_paramList.shopCash.list;
	}

	public List<BCR_List_ShopGold> GetShopGold()
	{
		return m_paramList.shopGold.list;
	}

	public BCR_List_DivisionLevel GetDivLevel(int level)
	{
		return m_paramList.divLevel.list.Find(c => c.level == level);
	}

	public BCR_List_DivisionEmblem GetDivEmblem(int id)
	{
		return m_paramList.divEmblem.list.Find(c => c.id == id);
	}

	/// <summary>
	/// The division enum is matched by its int value against the league column.
	/// </summary>
	public BCR_List_DivisionLeague GetDivLeague(BCR_Define_Division league)
	{
		return m_paramList.divLeague.list.Find(c => c.league == (int)league);
	}

	public List<BCR_List_PSY_Sound> GetSoundData()
	{
		return m_paramList.sound.list;
	}
	public BCR_List_PSY_Sound GetSoundData(string a_id)
	{
		return m_paramList.sound.list.Find(tmp => tmp.audio_id == a_id);
	}
}
