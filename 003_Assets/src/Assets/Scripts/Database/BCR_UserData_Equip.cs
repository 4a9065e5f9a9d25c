/*
 * Holds the last received equipment payload and answers lookups on it. Until Receive is called, an
 * empty default UserEquip is used, and each Receive replaces the whole object.
 */
using UnityEngine;

public class BCR_UserData_Equip  
{
	BCR.Network.Task.UserEquip			m_data = new BCR.Network.Task.UserEquip();


	public BCR_UserData_Equip(  )
	{
	}

	//受信する
	public void	Receive( BCR.Network.Task.UserEquip data )
	{
		// No null check is made here; BCR_UserData's Receive filters out null payloads first.
		m_data = data;
	}

	//装備アバターIDを取得する
	public int GetEquipAvator( BCR_Define_Avator category )
	{
		// Categories are 1-based, so category 1 reads element 0; a category outside the list's
		// range throws.
		return m_data.avatar[ (int)category - 1];
	}
	public System.Collections.Generic.List<int> GetEquipWeapons()
	{
		// Returns the stored list itself, so any changes a caller makes alter the held equipment
		// data.
		return m_data.weapons;
	}
	public int GetEquipVehicle()
	{
		return m_data.vehicle;
	}
	public System.Collections.Generic.List<int> GetEquipSkillTPS()
	{
		return m_data.skills_tps;
	}
	public System.Collections.Generic.List<int> GetEquipSkillGvG()
	{
		return m_data.skills_gvg;
	}



	//以下、外部からの判定関数
	//主にキャッシュ判定に使用する
	public bool	IsEquipAvator( int avator_id )
	{
		return	m_data.avatar.Exists(
			delegate( int c ){
				return c == avator_id;
			}
		);
	}
	public bool	IsEquipWeapon( int weapon_id )
	{
		return	m_data.weapons.Exists(
			delegate( int c ){
				return c == weapon_id ;
			}
		);
	}
	public bool	IsEquipVehicle( int vehicle_id )
	{
		return	m_data.vehicle == vehicle_id ;
	}
	public bool	IsEquipSkillTPS(  int db_id )
	{
		return	m_data.skills_tps.Exists(
			delegate( int c ){
				return c == db_id;
			}
		);
	}
	public bool	IsEquipSkillGvG(  int db_id )		
	{
		return	m_data.skills_gvg.Exists(
			delegate( int c ){
				return c == db_id;
			}
		);
	}

}
