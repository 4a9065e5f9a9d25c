/*
 * Gives a MonoBehaviour subtype a single static instance. Instance returns the cached object or
 * searches the loaded objects for one. Awake registers the first instance, destroys the component
 * on any later duplicate, and calls Initialize for subclasses. OnGUI runs subclass debug drawing
 * only while the debug flag is set.
 */
using UnityEngine;

/// <summary>
/// MonoBehaviourをシングルトン化する時はこのスクリプトを継承し、以下のような感じで書く
/// ◆サンプル
/// public class MyClassName : SingletonMonoBehaviour<MyClassName>
/// {
///      // 処理。。。
/// }
/// 
/// </summary>
public class OBMEREX_SingletonMonoBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
    /// <summary> デバッグ用 </summary>
    [SerializeField] private bool m_DebugGUI = false;

    /// <summary> インスタンス </summary>
    protected static T instance;

    [SerializeField] private bool m_DontDestroyOnLoad = true;


    /// <summary>インスタンス取得</summary>
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                // The lazy search lets Instance be used before Awake has run; it gives null if no
                // object of type T exists.
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }


    public void SetEnableDebugGUI(bool flag)
    {
        m_DebugGUI = flag;
    }


    /// <summary>初期化処理（Awake直後にInvokeされる）</summary>
    protected virtual void Initialize()
    {
    }


    /// <summary>Awake時の処理</summary>
    private void Awake()
    {
        // アタッチされているGameObjectがこのクラスのインスタンス最初のインスタンスかどうかを判定
        // 複数のGameObjectへアタッチされていたら、２つ目以降のGameObjectは削除する。
        if (instance != null && instance != this)
        {
            // Removes only this component, not its GameObject, and returns before Initialize, so a
            // duplicate never initializes.
            Destroy(this);
            return;
        }
        instance = this as T;


        // MonoBehaviourを継承しているものは、DontDeestroyにする
        if (m_DontDestroyOnLoad)
        {
            // Applies to the whole GameObject, which Unity requires to be a root object for this
            // to take effect.
            DontDestroyOnLoad(this);
        }

        Initialize();
    }


    private void OnDestroy()
    {
        // Persistent singletons keep their static reference; scene-bound ones clear it so the next
        // Instance call searches again.
        if (m_DontDestroyOnLoad == false)
        {
            instance = null;
        }
    }


    /// <summary>
    /// デバッグ情報処理
    /// </summary>
    protected virtual void OnDebugGUI()
    {
    }


    private void OnGUI()
    {
        if (m_DebugGUI == false)
        {
            return;
        }


        OnDebugGUI();
    }
}
