/*
 * Wraps the enemy target marker: it finds its root by scene path when none is given, offsets an
 * optional child, and places the root far from its origin until it is positioned.
 */
using UnityEngine;

//タップ撃ち-演出連動UI(Mecanim対応版):UI挙動定義クラス(敵撃ち)
public class UIBattleEnemyTarget {
	
	public GameObject			RootObject	{ get; private set; }
	public Vector3 								Position
	{set{RootObject.transform.position = value;}get{return RootObject.transform.position;}}

	public bool									UIActive
	{
		set
		{
			RootObject.SetActive( value );
		}
		get
		{
			return	RootObject.activeInHierarchy;
		}
	}

	//コンストラクタ
	public UIBattleEnemyTarget( GameObject i_root )
	{
		RootObject = i_root;
		if( RootObject == null )
		{
			RootObject = GameObject.Find( "UIRoot/UiBattle_enemytarget" );
		}
		// The child is optional; when present, it sits 100 units above the root.
		Transform baseSTransform = RootObject.transform.FindChild("UiBattle_enemytarget_B");
		if(  baseSTransform != null )
		{
			baseSTransform.localPosition = new Vector3(0f, 100f, 0f);
		}

		RootObject.transform.localPosition = new Vector3(5000f, 5000f, 0f);
	}
}
