/*
 * Decides whether a screen touch lands on any of a set of collider-bearing objects. The first
 * instance to wake becomes the static singleton. Initialize runs once: it finds the first UIRoot
 * under this object's parent (or under this object), takes that UIRoot's first UICamera, and
 * creates a "TouchLimitObjectList" container under the UIRoot. Normal objects come from the
 * inspector array and are tested on every call. Specified objects are instantiated from prefabs
 * into the container, start hidden, are addressed by their index in call order, and are shown one
 * at a time through SetActiveSpecifiedTouchLimitObject. IsTouchLimited casts a ray from the UI
 * camera through the touch point, first against the normal objects and then against the current
 * specified object.
 */
using System.Collections.Generic;
using UnityEngine;

public class TouchLimitManager : MonoBehaviour
{
    //---------------------------------------------------------------------------
    // 型.
    public class TouchLimitObject
    {
        GameObject game_object = null;
        List<Collider> collider_list = new List<Collider>();

        public TouchLimitObject() { }

        public void Initialize(GameObject i_GameObject)
        {
            game_object = i_GameObject;

            InitializeColliderList();
        }

        private void InitializeColliderList()
        {
            if (collider_list == null)
            {
                return;
            }
            collider_list.Clear();

            if (game_object == null)
            {
                return;
            }

            // Passing true includes colliders on inactive children, so an object registered while
            // hidden still gets its colliders listed.
            Collider[] cols = game_object.GetComponentsInChildren<Collider>(true);
            if (cols == null)
            {
                return;
            }

            foreach (Collider col in cols)
            {
                if (col == null)
                {
                    continue;
                }

                collider_list.Add(col);
            }
        }

        public bool IsActive()
        {
            if (game_object == null)
            {
                return false;
            }
            return game_object.activeSelf;
        }

        public void SetActive(bool i_Active)
        {
            if (game_object == null)
            {
                return;
            }

            game_object.SetActive(i_Active);
        }

        public GameObject GameObject
        {
            get { return this.game_object; }
        }

        public List<Collider> ColliderList
        {
            get { return this.collider_list; }
        }
    }


    //---------------------------------------------------------------------------
    // インスペクタから値の設定が可能な変数.
    [SerializeField]
    private GameObject[] m_NormalTouchLimitObjectTarget;


    //---------------------------------------------------------------------------
    List<TouchLimitObject> m_NormalTouchLimitObjectList = new List<TouchLimitObject>();

    GameObject m_SpecifiedTouchLimitObjectParent = null;
    List<TouchLimitObject> m_SpecifiedTouchLimitObjectList = new List<TouchLimitObject>();
    /// <summary>
    /// Index into m_SpecifiedTouchLimitObjectList of the object last chosen; -1 means none, and any
    /// out-of-range value also resolves to no object.
    /// </summary>
    int m_CurrentSpecifiedTouchLimitId = -1;

    bool m_IsInitialized = false;

    UICamera m_UICamera = null;

    /// <summary>
    /// Instance returns null until the first manager wakes and again after that manager is
    /// destroyed.
    /// </summary>
    static TouchLimitManager s_Instance = null;

    private void Awake()
    {
        if (s_Instance == null)
        {
            s_Instance = this;
        }
        else
        {
            // A second manager destroys its whole GameObject, so any other components on that
            // object go with it.
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        Initialize();
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnDestroy()
    {
        if (this == s_Instance)
        {
            s_Instance = null;
        }
    }

    public static TouchLimitManager Instance
    {
        get { return s_Instance; }
    }

    /// <summary>
    /// The body runs only once. Start calls it, and so does AddSpecifiedTouchLimitObject, so a
    /// registration made before this manager's Start still finds the container.
    /// </summary>
    public void Initialize()
    {
        if (m_IsInitialized)
        {
            // すでに初期化しているなら帰る（二回以上初期化はしない）
            return;
        }

        Setup();

        InitNormalTouchLimitObjectList();

        m_CurrentSpecifiedTouchLimitId = -1;

        m_IsInitialized = true;
    }

    private void Setup()
    {
        // Menuシーン用のオブジェクトを生成する際などに
        // UIMissionController から生成されると
        // parent.parentを探した際に、同じレベルにあるMenuシーンのUIRootも見つかってしまう.

        GameObject root = (transform.parent != null) ? transform.parent.gameObject : gameObject;
        UIRoot uiRoot = null;
        if (root == null)
        {
            return;
        }

        // Only the first non-null UIRoot is used. If none exists, neither the camera nor the
        // container is set, so specified objects cannot be added and IsTouchLimited returns false.
        UIRoot[] uiRoots = root.GetComponentsInChildren<UIRoot>(true);
        if (uiRoots == null)
        {
            return;
        }

        foreach (UIRoot ui_root in uiRoots)
        {
            if (ui_root != null)
            {
                uiRoot = ui_root;
                break;
            }
        }

        if (uiRoot == null)
        {
            return;
        }

        // The first UICamera under that UIRoot supplies the camera for IsTouchLimited; if none is
        // found, m_UICamera stays null but the container is still created.
        UICamera[] uiCameras = uiRoot.GetComponentsInChildren<UICamera>(true);
        if (uiCameras != null)
        {
            foreach (UICamera ui_camera in uiCameras)
            {
                if (ui_camera != null)
                {
                    m_UICamera = ui_camera;
                    break;
                }
            }
        }

        // The container sits at the UIRoot's origin with identity rotation and unit scale and
        // takes the UIRoot's layer, so children placed with their prefab local transforms line up
        // with the UI.
        m_SpecifiedTouchLimitObjectParent = new GameObject();
        m_SpecifiedTouchLimitObjectParent.transform.parent = uiRoot.gameObject.transform;

        m_SpecifiedTouchLimitObjectParent.transform.localPosition = Vector3.zero;
        m_SpecifiedTouchLimitObjectParent.transform.localRotation = Quaternion.identity;
        m_SpecifiedTouchLimitObjectParent.transform.localScale = Vector3.one;

        m_SpecifiedTouchLimitObjectParent.layer = uiRoot.gameObject.layer;

        m_SpecifiedTouchLimitObjectParent.name = "TouchLimitObjectList";
    }

    private void InitNormalTouchLimitObjectList()
    {
        if (m_NormalTouchLimitObjectList == null)
        {
            return;
        }

        m_NormalTouchLimitObjectList.Clear();

        if (m_NormalTouchLimitObjectTarget == null)
        {
            return;
        }

        if (m_NormalTouchLimitObjectTarget.Length <= 0)
        {
            return;
        }

        foreach (GameObject target in m_NormalTouchLimitObjectTarget)
        {
            if (target == null)
            {
                continue;
            }

            TouchLimitObject obj = null;

            obj = new TouchLimitObject();
            if (obj == null)
            {
                continue;
            }

            obj.Initialize(target);

            m_NormalTouchLimitObjectList.Add(obj);
        }
    }

    public void AddSpecifiedTouchLimitObject(GameObject i_Prefab)
    {
        if (m_IsInitialized == false)
        {
            Initialize();
        }

        // 指定送りするための親オブジェクトが存在しない場合は処理をしない.
        if (m_SpecifiedTouchLimitObjectParent == null)
        {
            return;
        }

        if (m_SpecifiedTouchLimitObjectList == null)
        {
            return;
        }

        if (i_Prefab == null)
        {
            return;
        }

        GameObject obj = (Instantiate(i_Prefab) as GameObject);
        TouchLimitObject touch_limit_obj = null;
        if (obj != null)
        {
            // Instantiate gives an object with no parent, so its local values are the prefab's
            // own. Assigning transform.parent keeps the world pose, and re-applying these values
            // restores the prefab's offsets relative to the container.
            Vector3 pos = obj.transform.localPosition;
            Quaternion rot = obj.transform.localRotation;
            Vector3 scale = obj.transform.localScale;

            obj.transform.parent = m_SpecifiedTouchLimitObjectParent.transform;

            obj.transform.localPosition = pos;
            obj.transform.localRotation = rot;
            obj.transform.localScale = scale;

            obj.layer = m_SpecifiedTouchLimitObjectParent.layer;

            touch_limit_obj = new TouchLimitObject();
            if (touch_limit_obj != null)
            {
                touch_limit_obj.Initialize(obj);

                // Each new specified object starts hidden until it is chosen through
                // SetActiveSpecifiedTouchLimitObject.
                touch_limit_obj.SetActive(false);
            }
        }

        // The entry is added even when instantiation gave null, so every call that passes the
        // checks above takes the next id: the first prefab is id 0, the second id 1.
        m_SpecifiedTouchLimitObjectList.Add(touch_limit_obj);
    }

    public int GetCurrentSpecifiedTouchLimitId()
    {
        return m_CurrentSpecifiedTouchLimitId;
    }

    public int GetSpecifiedTouchLimitObjectNum()
    {
        if (m_SpecifiedTouchLimitObjectList == null)
        {
            return 0;
        }
        return m_SpecifiedTouchLimitObjectList.Count;
    }

    public TouchLimitObject GetSpecifiedTouchLimitObject(int i_TouchLimitId)
    {
        if (m_SpecifiedTouchLimitObjectList == null)
        {
            return null;
        }

        // Negative ids, such as -1 for none, and ids past the end both return null.
        if (i_TouchLimitId < 0 || m_SpecifiedTouchLimitObjectList.Count <= i_TouchLimitId)
        {
            return null;
        }

        return m_SpecifiedTouchLimitObjectList[i_TouchLimitId];
    }

    public TouchLimitObject GetCurrentSpecifiedTouchLimitObject()
    {
        return GetSpecifiedTouchLimitObject(m_CurrentSpecifiedTouchLimitId);
    }

    public void SetActiveSpecifiedTouchLimitObject(int i_TouchLimitId)
    {
        // 現在有効なオブジェクトを取得.
        TouchLimitObject current_limit_obj = GetCurrentSpecifiedTouchLimitObject();
        if (current_limit_obj != null)
        {
            // 既に何らかのオブジェクトが指定されているならオブジェクトを無効化.
            if (current_limit_obj.IsActive() == true)
            {
                // The method returns early only when the current object is already active and the
                // same id is asked for; if other code hid that object, asking for its id again
                // shows it again.
                if (i_TouchLimitId == m_CurrentSpecifiedTouchLimitId)
                {
                    // 前回と同じ指定なら処理を行わない.
                    return;
                }

                current_limit_obj.SetActive(false);
            }
        }

        // 新しい指定のオブジェクトを設定.
        m_CurrentSpecifiedTouchLimitId = i_TouchLimitId;

        current_limit_obj = GetCurrentSpecifiedTouchLimitObject();
        if (current_limit_obj != null)
        {
            // 新しく指定されたオブジェクトを有効化.
            current_limit_obj.SetActive(true);
        }
    }

    public void SetDeactiveSpecifiedTouchLimitObject()
    {
        // 無効設定へのショートカット.
        SetActiveSpecifiedTouchLimitObject(-1);
    }


    /// <summary>
    /// Returns true when a ray from the UI camera through the screen point hits a collider of any
    /// normal object or of the current specified object. Returns false when there is no camera,
    /// when the viewport point is NaN, or when nothing is hit.
    /// </summary>
    public bool IsTouchLimited(Vector2 i_TouchPosition)
    {
        if (m_UICamera == null)
        {
            return false;
        }

        Camera ui_camera = m_UICamera.cachedCamera;
        if (ui_camera == null)
        {
            return false;
        }

        Vector3 position = ui_camera.ScreenToViewportPoint(i_TouchPosition);
        if (float.IsNaN(position.x) || float.IsNaN(position.y))
        {
            return false;
        }

        Ray ray = ui_camera.ScreenPointToRay(i_TouchPosition);

        bool is_in = false;

        // Normal.
        if (m_NormalTouchLimitObjectList != null)
        {
            foreach (TouchLimitObject touch_limit_obj in m_NormalTouchLimitObjectList)
            {
                if (Raycast(touch_limit_obj, ray) == true)
                {
                    is_in = true;
                    break;
                }
            }

            // 範囲内にいるなら、判定を終える.
            if (is_in)
            {
                return true;
            }
        }

        // Specified.
        TouchLimitObject specified_limit_obj = GetCurrentSpecifiedTouchLimitObject();
        // Raycast accepts a null object, so having no current specified object simply yields
        // false.
        is_in = Raycast(specified_limit_obj, ray);
        if (is_in)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Tests the colliders in list order at unlimited distance and stops at the first hit; a null
    /// object, or one with an empty or null list, gives false.
    /// </summary>
    public bool Raycast(TouchLimitObject i_TouchLimitObject, Ray i_Ray)
    {
        if (i_TouchLimitObject == null)
        {
            return false;
        }

        if (i_TouchLimitObject.ColliderList == null)
        {
            return false;
        }

        if (i_TouchLimitObject.ColliderList.Count <= 0)
        {
            return false;
        }

        bool is_in = false;

        RaycastHit hit;
        foreach (Collider col in i_TouchLimitObject.ColliderList)
        {
            if (col == null)
            {
                continue;
            }

            if (col.Raycast(i_Ray, out hit, Mathf.Infinity) == true)
            {
                is_in = true;
                break;
            }
        }

        return is_in;
    }
}
