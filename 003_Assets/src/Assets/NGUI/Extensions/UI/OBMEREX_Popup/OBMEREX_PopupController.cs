/*
 * Drives a popup prefab: holds its inspector-set buttons and open/close animation clips, plays
 * those clips on the required Animation component, and attaches callbacks to button clicks.
 * Callbacks attach either by index, which is clamped into range, or by the exact name of the
 * button's GameObject. Start turns off automatic animation playback, so clips run only when
 * PlayOpenAnimation or PlayCloseAnimation is called.
 */
using UnityEngine;
using System.Linq;

/// <summary>
/// Popup Control
/// </summary>
[RequireComponent(typeof(Animation))]
public class OBMEREX_PopupController : MonoBehaviour
{
    /// <summary>
    /// ボタン
    /// </summary>
    [System.Serializable]
    public class PopupButton
    {
	    /// <summary>
	    /// Separates a button that is a prefab asset from one already placed in the popup; only
	    /// PrefabInstance entries are resolved to a UIButton on demand by the index overload of
	    /// AddCallBack.
	    /// </summary>
	    public enum PrefabType
	    {
		    Prefab,
		    PrefabInstance
	    }

	    public PrefabType type;

        public GameObject button;
	    public Transform root;

        /// <summary>
        /// Filled at runtime rather than in the inspector; the by-name AddCallBack does nothing
        /// while it is null.
        /// </summary>
        [HideInInspector]
        public UIButton buttonInstance;
    }

    /// <summary>
    /// ボタンアニメーション
    /// </summary>
    [System.Serializable]
    public class PopupAnim
    {
        public AnimationClip anim;
        public bool reverse;
    }

    [SerializeField]
    protected PopupButton[] m_buttons;

    [SerializeField]
    protected PopupAnim m_openAnim;

    [SerializeField]
    protected PopupAnim m_closeAnim;


    /// <summary>
    /// ボタンを取得
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public PopupButton this[int index]
    {
        get { return m_buttons[index]; }
    }


    /// <summary>
    /// ボタンサイズ
    /// </summary>
    public int CountButton
    {
        // Null-safe count that both AddCallBack overloads check so they return early when no
        // buttons are configured.
        get { return m_buttons == null ? 0 : m_buttons.Length; }
    }


    /// <summary>
    /// 生成
    /// </summary>
    /// <returns></returns>
    public virtual Animation PlayOpenAnimation()
    {
        // m_openAnim.anim must be set, since the clip's name is read right after it is assigned.
        this.animation.clip = m_openAnim.anim;
        this.animation.Play(this.animation.clip.name, m_openAnim.reverse);

        return animation;
    }


    /// <summary>
    /// 閉じる
    /// </summary>
    /// <returns></returns>
    public virtual Animation PlayCloseAnimation()
    {
        this.animation.clip = m_closeAnim.anim;
        this.animation.Play(this.animation.clip.name, m_closeAnim.reverse);

        return animation;
    }



    /// <summary>
    /// コールバック追加（指定インデックス）
    /// </summary>
    /// <param name="_callback"></param>
    /// <param name="_index">インデックス</param>
    public virtual void AddCallBack(System.Action _callback, int _index)
    {
        if (_callback == null)
        {
            return;
        }

        if (CountButton <= 0)
        {
            return;
        }

        // Out-of-range indexes go to the nearest button: with three buttons, -1 attaches to button
        // 0 and 5 to button 2.
        int id = Mathf.Clamp(_index, 0, m_buttons.Length - 1);

        EventDelegate.Callback callback = new EventDelegate.Callback(_callback);

		EventDelegate ev = new EventDelegate( callback );

		// Caches the UIButton from a placed instance on first use; Prefab-type entries must
		// already have buttonInstance set, since it is used on the next line.
		if( m_buttons[id].buttonInstance == null && m_buttons[id].type == PopupButton.PrefabType.PrefabInstance )
		{
			m_buttons[id].buttonInstance = m_buttons[id].button.GetComponent<UIButton>();
		}
		
        // Adds to onClick rather than replacing it, so repeated calls stack callbacks on the same
        // button.
        m_buttons[id].buttonInstance.GetComponent<UIButton>().onClick.Add(ev);
    }

    public virtual void AddCallBack(System.Action _callback, string _buttonName)
    {
        if (_callback == null)
        {
            return;
        }

        if (string.IsNullOrEmpty(_buttonName))
        {
            return;
        }

        if (CountButton <= 0)
        {
            return;
        }

        // Takes the first entry whose button GameObject name matches exactly; each entry's button
        // must be assigned for this lookup to run.
        PopupButton found = m_buttons.FirstOrDefault(c => c.button.gameObject.name == _buttonName);

        if (found == null)
        {
            return;
        }

        UIButton but = found.buttonInstance;

        if (but == null)
        {
            return;
        }

        EventDelegate.Callback callback = new EventDelegate.Callback(_callback);
        EventDelegate e = new EventDelegate(callback);

        but.onClick.Add(e);

    }





#region  Monobehavior
	/// <summary>
	/// Returns null when this popup's controller component is not of type T.
	/// </summary>
	public T GetController<T>() where T : OBMEREX_PopupController
	{
		return GetComponent<T>() ;
	}

    // Use this for initialization
    private void Start()
    {
        // Falls back to GetComponent when the animation shortcut is null; either way clips then
        // play only through the open and close methods.
        if (animation != null)
        {
            animation.playAutomatically = false;
        } else
        {
            Animation anim = GetComponent<Animation>() ;

            if(anim != null)
            {
                anim.playAutomatically = false;
            }
        }
    }

    // Update is called once per frame
    private void Update()
    {
    }

#endregion
}
