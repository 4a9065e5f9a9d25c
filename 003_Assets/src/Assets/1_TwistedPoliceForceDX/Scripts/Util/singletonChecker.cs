/// シーン遷移が走った時にシングルトンチェック。

using UnityEngine;

public class singletonChecker : MonoBehaviour {

	public GameObject prefab;

	void Awake () {
	
		// Without a prefab the checker stays in the scene and does nothing else.
		if( prefab == null ) return;
		
		// An existing copy is detected by the "(Clone)" suffix that Instantiate adds to names;
		// GameObject.Find only sees active objects.
		GameObject prefabObject = GameObject.Find( prefab.name + "(Clone)" );
		
		if (prefabObject != null)
		{
			DestroyImmediate(this.gameObject);
			return;
		}
		
		// The checker destroys itself on both paths, so it exists only for this Awake.
		GameObject instanceObject = Instantiate (prefab) as GameObject;
		
		instanceObject.transform.position = Vector3.zero;
		instanceObject.isStatic = true;
		DontDestroyOnLoad( instanceObject );

		DestroyImmediate(this.gameObject);

	}

	void Update()
	{
	}
}
