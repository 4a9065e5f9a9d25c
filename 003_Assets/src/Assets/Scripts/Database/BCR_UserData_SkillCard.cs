/*
 * Wraps one owned skill card record and attaches the parameter entry looked up by the card's id
 * through the parameter manager.
 */
using UnityEngine;

public class BCR_UserData_SkillCard
{
	BCR_List_Skill					m_param;		//プログラム最新のスキルパラメータ
	BCR.Network.Task.UserSkillCard	m_data = new BCR.Network.Task.UserSkillCard();					//ユーザーが所持しているブースターデータ

	public BCR_UserData_SkillCard( BCR.Network.Task.UserSkillCard data )
	{
		m_data = data;
		OnParamReload();
	}


	public int GetDBID()
	{
		return m_data.dbid;
	}
	public int GetID()
	{
		return m_data.id;
	}

	public string	GetName()
	{
		return m_param.key_name;
	}
	public string	GetHelp()
	{
		return m_param.key_help;
	}

	public BCR_List_Skill GetParam()
	{
		return m_param;
	}

	//プログラムパラメータの更新
	public void OnParamReload()
	{
		// If the parameters are not loaded yet, m_param stays unset, and GetParam returns null
		// until a later reload succeeds.
		if ( BCR_ParamManager.Instance.IsInitialized == false ) return;
		m_param = BCR_ParamManager.Instance.GetSkill( m_data.id );
	}
}
