using UnityEngine;

/// <summary>
/// 各管理クラスの数が増えてきたので、Singletonパターンを使うことにした
/// 使い方
/// public class VirtualCameraManager : Singleton<VirtualCameraManager>
/// {
/// 	// 必要なメソッドとか…
/// }
/// 
/// とか
/// 
/// 使う場合：VirtualCameraManager.Instance.~~~
/// </summary>
/// <typeparam name="T"> MonoBehaviourを継承したクラスを設定 </typeparam>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	// staticはインスタンス1つにつき1回だけ呼ばれる
	// いわゆるシングルトンってやつ
	// そうするとFindObjectOfTypeを呼ばずにM.Instanceで統一できていい
	private static T instance = null;

	public static T Instance 
	{ 
		get 
		{ 
			// 見つからなければ探索
			if( instance == null )
			{
				instance = (T)FindObjectOfType( typeof( T ) );
			}
			return instance; 
		} 
	}
	
	/// <summary>
	/// 明示的に削除する為のメソッド. 
	/// グローバルオブジェクトを持つクラスで、destroyをしなければ、アプリ起動中にmeshがリークする。
	/// </summary>
	public void Release()
	{
		Object.Destroy(this.gameObject);
		instance = null;
	}

	// 親子関係で生存しているっぽいっす…
	// 子がDestroyの際に抹殺しとこう
	private void OnDestroy()
	{
		instance = null;
	}
}
