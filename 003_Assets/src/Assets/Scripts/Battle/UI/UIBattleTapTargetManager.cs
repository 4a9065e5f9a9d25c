/*
 * Pools tap-target markers made from a prefab under a UI root. CreateUI instantiates a marker,
 * registers it and leaves it inactive. GetUI hands out the first unused one from the dictionary or
 * creates another, and ReturnUI marks a marker unused and hides it. Markers are never destroyed,
 * so the pool only grows.
 */
using UnityEngine;
using System.Collections.Generic;
using LibJson = LitJson;

public class UIBattleTapTargetManager
{
	public static readonly string RESOURCE_NAME = "UiBattle_TapTarget";

	// ダミーコンストラクタ
	private UIBattleTapTargetManager() {}
	
	// ルートとなるオブジェクトを受けとる（NULLなら自前で取得してくる）
	public UIBattleTapTargetManager( int i_StartCreateNum, GameObject i_Root, GameObject i_Prefab = null )
	{
		m_UIRoot = i_Root;
		if ( m_UIRoot == null ) {
			m_UIRoot = GameObject.Find("DuelSystem/UIRoot"); }

		// The prefab must be set before the pre-creation loop below, since CreateUI instantiates
		// it.
		m_Prefab = i_Prefab;

		for ( int i = 0 ; i < i_StartCreateNum; i++ ) {
			this.CreateUI(); }
	}

	// リスト
	private List< UIBattleTapTarget > m_UIList = new List< UIBattleTapTarget >();

	// ルートオブジェクト
	private GameObject m_UIRoot = null;
	
	// プレファブ
	private GameObject m_Prefab = null;

	// 使用中管理用ディクショナリ
	private Dictionary< UIBattleTapTarget, bool > m_UIUsedDictionary = new Dictionary< UIBattleTapTarget, bool >();

	/// <summary>
	/// タップターゲットＵＩの新規作成
	/// </summary>
	private UIBattleTapTarget CreateUI()
	{
		var go = GameObject.Instantiate( m_Prefab ) as GameObject;
		UIBattleTapTarget ui = null;

		if( go != null )
		{
			go.transform.parent = m_UIRoot.transform;
			go.transform.localPosition	= Vector3.zero;
			go.transform.localScale		= Vector3.one;
			// Names are numbered by pool size, so the third marker created becomes
			// UiBattle_TapTarget2.
			go.name = RESOURCE_NAME + m_UIList.Count.ToString();
			
			ui = new UIBattleTapTarget( go );
			ui.UIActive = false;

			// 一応保存しておいてあげましょう
			m_UIList.Add( ui );
			m_UIUsedDictionary.Add( ui, false );
		}
		return ui;
	}
	
	/// <summary>
	/// 使ってない場合は使う
	/// </summary>
	public UIBattleTapTarget GetUI()
	{
		UIBattleTapTarget ui = null;
		// Takes the first free entry in the dictionary's enumeration order, which is not
		// guaranteed to match creation order.
		foreach( var pair in m_UIUsedDictionary )
		{
			if( pair.Value == false )
			{
				ui = pair.Key;
				break;
			}
		}
		
		// 見つからなかったら新規作成
		if ( ui == null ) {
			ui = CreateUI(); }

		// 情報があるなら使用中に
		if ( m_UIUsedDictionary.ContainsKey( ui ) )
		{
			m_UIUsedDictionary[ui] = true;
			// The marker is handed out hidden, and the caller sets UIActive to show it.
			ui.UIActive = false;
		}
		return ui;
	}
	
	/// <summary>
	/// 返却する
	/// </summary>
	public void ReturnUI( UIBattleTapTarget i_UITapTarget )
	{
		// 情報があるなら使用中を解除する
		if ( m_UIUsedDictionary.ContainsKey( i_UITapTarget ) )
		{
			// Markers that this manager did not create are ignored.
			m_UIUsedDictionary[i_UITapTarget] = false;
			i_UITapTarget.UIActive = false;
		}
	}
}
