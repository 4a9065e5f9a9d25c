/*
 * Pools UIBattleEnemy instances built from one prefab under a UI root. CreateUI instantiates the
 * prefab under a new parent named by pool index, wraps it, hides it and registers it as free.
 * GetUI hands out the first free entry and creates one when none is free. ReturnUI marks an entry
 * free and hides it again.
 */
using UnityEngine;
using System.Collections.Generic;

//タップ撃ち-演出連動UI(Mecanim対応版):UI管理定義クラス(敵撃ち)
public class UIBattleEnemyManager {
	
	//リソースキャッシュ名
	public static readonly string					RESOURCE_NAME							= "UiBattle_EnemyAttackTiming"; 		//UIリソース名

	private GameObject								m_UIRoot;												//UIルート

	private GameObject								m_Prefab;												//リソース

	private List<UIBattleEnemy>						m_UIList					= new List<UIBattleEnemy>();		//array管理下のUI
	/// <summary>
	/// Maps each pooled UI to whether it is handed out; CreateUI adds to this and to m_UIList
	/// together.
	/// </summary>
	private Dictionary<UIBattleEnemy,bool>			m_UIUsedDictionary			= new Dictionary<UIBattleEnemy,bool>();	//array管理下のUIが使用情報

	//ターゲットUI追加
	private UIBattleEnemy CreateUI(){

		GameObject prefabObject = UnityEngine.Object.Instantiate(m_Prefab) as GameObject;

		UIBattleEnemy uiTarget = null;

		//存在チェック
		if (prefabObject != null) {
			// The name uses the pool count before the Add, so names run 0, 1, 2 in creation order.
			GameObject parentObject = new GameObject("EnemyAttackTiming" + m_UIList.Count.ToString());
			parentObject.transform.parent = m_UIRoot.transform;
			parentObject.transform.localPosition = Vector3.zero;
			parentObject.transform.localScale = Vector3.one;

			// The prefab sits at a fixed offset inside its parent and keeps its own scale;
			// UIBattleEnemy moves the parent, not the prefab.
			Vector3 pos = new Vector3(-68, 99, 0);
			Vector3 scale = prefabObject.transform.localScale;

			prefabObject.transform.parent = parentObject.transform;
			prefabObject.transform.localPosition = pos;
			prefabObject.transform.localScale = scale;

			//オブジェクト名
			prefabObject.name = RESOURCE_NAME;
			uiTarget = new UIBattleEnemy( parentObject );
			uiTarget.ShotUIActive = false;

			//リストへ登録
			m_UIList.Add(uiTarget);
			m_UIUsedDictionary.Add( uiTarget, false );
		}

		return uiTarget;
	}

	//コンストラクタ
	public UIBattleEnemyManager( int i_StartCreateNum, GameObject i_root, GameObject i_Prefab = null )
	{
		// Falls back to a scene search for the root when none is given, then creates
		// i_StartCreateNum hidden entries up front.
		m_UIRoot = i_root;
		if( m_UIRoot == null )
		{
			m_UIRoot = GameObject.Find( "DuelSystem/UIRoot" );			
		}

		m_Prefab = i_Prefab;

		//初期作成
		for( int s_Index = 0; s_Index < i_StartCreateNum; ++s_Index )
		{
			CreateUI();
		}
	}

	//コンストラクタ(デフォルト
	private UIBattleEnemyManager(){}

	//割り当て
	public UIBattleEnemy GetUI()
	{

		// Takes the first free entry in the dictionary's enumeration order.
		UIBattleEnemy target = null;
		//空きを探す
		foreach( KeyValuePair< UIBattleEnemy, bool > pair in m_UIUsedDictionary )
		{
			if( !pair.Value )
			{
				target = pair.Key;
				break;
			}
		}
		
		//空きがない場合は作る
		if( target == null )
		{
			target = CreateUI();
		}

		//一回非表示にする
		if( m_UIUsedDictionary.ContainsKey( target ) )
		{
			m_UIUsedDictionary[target] = true;
			// The entry is returned hidden; the caller shows it, for example through InitShoot.
			target.ShotUIActive = false;
		}
		
		return target;
	}
	
	//返却
	public void ReturnUI( UIBattleEnemy i_UIEnemy )
	{
		// A UI that this pool did not create is ignored.
		if( m_UIUsedDictionary.ContainsKey( i_UIEnemy ) )
		{
			m_UIUsedDictionary[i_UIEnemy] = false;
			i_UIEnemy.ShotUIActive = false;
		}
	}
}
