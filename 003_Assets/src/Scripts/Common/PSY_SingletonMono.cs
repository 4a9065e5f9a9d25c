using UnityEngine;

/// <summary>
/// ジェネリック型でモノバとして機能 Singleton クラス.
/// Awake関数まで呼んでしまいますので、
/// Start以降で初期化コードを書くようにして下さい♡.
/// </summary>
/// <typeparam name="T"></typeparam>
public class PSY_SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	/// <summary>
	/// シングルトンが提供するインスタンス.
	/// </summary>
    public static T instance
    {
		get { return s_Instance; }
    }

	/// <summary>
	/// Monoシングルトンを初期化
	/// </summary>
	/// <remarks>
	/// MonoBehaviorを継承した場合、
	/// SingletonのコンストラクタでMonoBehaviorを初期化できない為、
	/// Awake関数で初期化処理を行います.<br />
	/// initializeSingleton()関数をオーバーライドすることで派生クラスで初期化が可能.
	/// </remarks>
	void Awake()
	{
		if(!(bool)s_Instance) {
			s_Instance = this as T;
			initializeSingleton();
			DontDestroyOnLoad(gameObject);
		} else {
			Destroy(this.gameObject);
		}
	}

	/// <summary>
	/// Monoシングルトン初期化関数.
	/// </summary>
	/// <returns></returns>
	protected virtual void initializeSingleton() { }

	private static T s_Instance;
}
