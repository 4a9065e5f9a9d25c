/*
 * Keeps the received skill card records and a parallel list of wrappers built from them. Receive
 * rebuilds every wrapper, and OnParamReload refreshes their parameters.
 */
using UnityEngine;

//使用可能なスキルカードを管理
public class BCR_UserData_SkillCardList  
{

	System.Collections.Generic.List<BCR.Network.Task.UserSkillCard>	m_data = new System.Collections.Generic.List<BCR.Network.Task.UserSkillCard>();			//受け取りデータ
	System.Collections.Generic.List<BCR_UserData_SkillCard>			m_list = new System.Collections.Generic.List<BCR_UserData_SkillCard>();			//リストに翻訳したもの

	public BCR_UserData_SkillCardList( BCR_UserData udata )
	{
	}

	public System.Collections.Generic.List<BCR_UserData_SkillCard> GetList()
	{
		return m_list;
	}	

	/// <summary>
	/// Matching uses the dbid, which identifies an owned card, not the shared skill id.
	/// </summary>
	public bool	HasCard( int dbid ) { 
		return m_list.Exists(
			delegate(BCR_UserData_SkillCard c) {
				return c.GetDBID() == dbid;
			}
		);
	}


	public	void Receive ( System.Collections.Generic.List<BCR.Network.Task.UserSkillCard> data ){
		m_data = data;
		// A new list is allocated instead of clearing the old one, so lists returned earlier by
		// GetList keep their old contents.
		m_list = new System.Collections.Generic.List<BCR_UserData_SkillCard>();
		foreach ( BCR.Network.Task.UserSkillCard card in m_data ) {
			m_list.Add( new BCR_UserData_SkillCard( card ) );
		}
	}

	/// <summary>
	/// This is needed when parameters finish loading after Receive, because wrappers built earlier
	/// hold no parameter.
	/// </summary>
	public void OnParamReload()
	{
		foreach ( BCR_UserData_SkillCard skill in m_list ) {
			skill.OnParamReload() ;
		}
	}
}
