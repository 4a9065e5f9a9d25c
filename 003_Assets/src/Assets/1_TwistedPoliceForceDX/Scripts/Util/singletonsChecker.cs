/// シーン遷移が走った時にシングルトンチェック。
/// prefabsに値が入っていたら、存在チェック後に生成する。

using UnityEngine;

public class singletonsChecker : MonoBehaviour {

	public GameObject[] prefabs;

	void Awake () {
		
		// With no array the checker stays in the scene; only a non-null array reaches the
		// self-destroy below.
		if( prefabs == null ) return;
		
		foreach( GameObject prefab in prefabs )
		{
			if( prefab == null ) continue;

			// Any prefab whose clone is already present is skipped, so the loop only creates the
			// missing ones.
			GameObject prefabObject = GameObject.Find( prefab.name + "(Clone)" );
			
			if (prefabObject != null)
			{
				continue;
			}
			
			GameObject instanceObject = Instantiate (prefab) as GameObject;
			
			instanceObject.transform.position = Vector3.zero;
			instanceObject.isStatic = true;
			DontDestroyOnLoad( instanceObject );
			
		}

		// This runs however many prefabs were created, including none.
		DestroyImmediate(this.gameObject);
		
	}
	
	void Update()
	{
	}
}
