/*
 * Drives a model viewer. It builds the settings, scene and model pickers from inspector lists,
 * loads a chosen model prefab from Resources under a root transform, and orbits and zooms a camera
 * around that model. Start wires every UI callback and records the camera's starting pivot angles,
 * height and depth for the reset button. Update reads the checkbox list that Start creates. A
 * one-finger drag rotates the camera pivot, and two tracked touches pinch the camera along its
 * local z. The settings, scene and model popups are exclusive: opening one resets the other two
 * toggles to index 0, which hides their popups.
 */
using UnityEngine;
using System.Collections.Generic;

public class OBMEREX_ModelViewer : MonoBehaviour
{
    [SerializeField]
    private Camera m_uiCamera;
    [SerializeField]
    private UILabel m_modelNameLabel;
    [SerializeField]
    private OBMEREX_ModelViewer_UIImageToggle m_infomationToggle;
    [SerializeField]
    private UILabel m_infomationLabel;
    [SerializeField]
    private OBMEREX_ModelViewer_UIImageToggle m_animationToggle;
    [SerializeField]
    private UIButton m_cameraResetButton;
    [SerializeField]
    private OBMEREX_ModelViewer_UIImageToggle m_settingsToggle;
    [SerializeField]
    private OBMEREX_ModelViewer_UIImageToggle m_sceneToggle;
    [SerializeField]
    private OBMEREX_ModelViewer_UIImageToggle m_modelToggle;
    [SerializeField]
    private GameObject m_modelSelectionPopup;
    [SerializeField]
    private UIGrid m_modelSelectionListRoot;
    [SerializeField]
    private OBMEREX_ModelViewer_ModelSelection m_modelSelectionPrefab;
    [SerializeField]
    private GameObject m_sceneSelectionPopup;
    [SerializeField]
    private UIGrid m_sceneSelectionListRoot;
    [SerializeField]
    private OBMEREX_ModelViewer_SceneSelection m_sceneSelectionPrefab;
    [SerializeField]
    private GameObject m_sceneSelectFrame;
    [SerializeField]
    private GameObject m_settingsPopup;
    [SerializeField]
    private UIGrid m_settingsCheckboxRoot;
    [SerializeField]
    private OBMEREX_ModelViewer_SettingsCheckbox m_settingsCheckboxPrefab;
    [SerializeField]
    private Transform m_modelRoot;
    [SerializeField]
    private Transform m_modelCameraPivot;
    [SerializeField]
    private Camera m_modelCamera;
    [SerializeField]
    private UIEventListener m_eventListenner;
    [SerializeField]
    private Material m_modelDefaultMaterial;
    /// <summary>
    /// Paths passed to Resources.Load when an entry is picked; Start makes one picker entry per
    /// path, in list order.
    /// </summary>
    public List<string> m_modelPathList;
    public List<SceneInfo> m_sceneList;

    /// <summary>
    /// The model now shown; null until the first pick, then destroyed and replaced on each later
    /// pick.
    /// </summary>
    private GameObject m_model;

    /// <summary>
    /// Auto-rotation speeds in degrees per second; at 90, a full turn takes four seconds.
    /// </summary>
    public float m_sceneRotationSpeed = 90;
    public float m_modelRotationSpeed = 90;

    /// <summary>
    /// The initial values are captured once in Start and restored by the reset button. The current
    /// X and Y are kept apart so that drags add to them, not to the pivot's Euler angles.
    /// </summary>
    private float m_modelCameraInitialRotationX;
    private float m_modelCameraInitialRotationY;
    private float m_modelCameraInitialDistance;
    private float m_modelCameraInitialHeight;
    private float m_modelCameraRotationX;
    private float m_modelCameraRotationY;
    private float m_modelCameraDistance;

    /// <summary>
    /// Indexed by SettingsCheck; Update reads it every frame, so Start must fill it first.
    /// </summary>
    private OBMEREX_ModelViewer_SettingsCheckbox[] m_settingsCheckboxList;
    private enum SettingsCheck
    {
        SceneAutoRotation,
        ModelAutoRotation,
        WireframeMode,
        SimpleMaterial,
        /// <summary>
        /// Max is a count, not an option: it sizes the checkbox, caption and callback arrays.
        /// </summary>
        Max,
    }
    [SerializeField]
    private string[] m_settingsOptionNameList = new string[(int)SettingsCheck.Max];

    /// <summary>
    /// Maps each renderer of the current model to the material it had when loaded, so Simple
    /// Material can be switched off again; cleared whenever the model is replaced.
    /// </summary>
    private Dictionary<Renderer, Material> m_modelMaterialTable = new Dictionary<Renderer, Material>();

    /// <summary>
    /// Touch IDs now pressed on the listener, at most two; one means drag-rotate, two means
    /// pinch-zoom.
    /// </summary>
    private List<int> m_touchIdList = new List<int>(2);
    private float m_lastTouchDistance;

    #region UNITY_CALLBACK
    // Use this for initialization
    void Start()
    {
        // Keeps the viewer and its current model alive across the Application.LoadLevel call made
        // when a scene is picked.
        DontDestroyOnLoad(gameObject);
        m_infomationToggle.SetClickCallback(OnInfomationToggleClick);
        // SetIndex fires the callback just set, so each SetIndex(0) here also applies the closed
        // state, such as hiding the information label and the popups.
        m_infomationToggle.SetIndex(0);
        m_animationToggle.SetClickCallback(OnAnimationToggleClick);
        m_animationToggle.SetIndex(0);
        m_cameraResetButton.onClick.Add(new EventDelegate(OnCameraResetButtonClick));
        // Callback order must match the SettingsCheck enum, because entry i is paired with option
        // i.
        OBMEREX_ModelViewer_SettingsCheckbox.CheckCallback[] settingsCheckboxCallbackList = new OBMEREX_ModelViewer_SettingsCheckbox.CheckCallback[] {
            OnSceneAutoRotationCheck,
            OnModelAutoRotationCheck,
            OnFireframeModeCheck,
            OnSimpleMaterialCheck,
        };
        m_settingsCheckboxList = new OBMEREX_ModelViewer_SettingsCheckbox[(int)SettingsCheck.Max];
        for( int i = 0; i < (int)SettingsCheck.Max; ++i )
        {
            OBMEREX_ModelViewer_SettingsCheckbox settingsCheckbox = ((GameObject)Instantiate(m_settingsCheckboxPrefab.gameObject)).GetComponent<OBMEREX_ModelViewer_SettingsCheckbox>();
            // Setup runs each callback once with false, so wireframe starts disabled; the model
            // and material callbacks return early because no model is loaded yet.
            settingsCheckbox.Setup(m_settingsOptionNameList[i], settingsCheckboxCallbackList[i], false);
            settingsCheckbox.transform.parent = m_settingsCheckboxRoot.transform;
            settingsCheckbox.transform.localRotation = Quaternion.identity;
            settingsCheckbox.transform.localScale = Vector3.one;
            m_settingsCheckboxList[i] = settingsCheckbox;
        }
        m_settingsCheckboxRoot.Reposition();
        Vector3 settingsPopupPosition = m_settingsPopup.transform.localPosition;
        settingsPopupPosition.x = 0;
        m_settingsPopup.transform.localPosition = settingsPopupPosition;
        m_settingsToggle.SetClickCallback(OnSettingsToggleClick);
        m_settingsToggle.SetIndex(0);

        Vector3 sceneSelectionPopupPosition = m_sceneSelectionPopup.transform.localPosition;
        sceneSelectionPopupPosition.x = 0;
        m_sceneSelectionPopup.transform.localPosition = sceneSelectionPopupPosition;
        foreach (var sceneInfo in m_sceneList)
        {
            OBMEREX_ModelViewer_SceneSelection sceneSelection = ((GameObject)Instantiate(m_sceneSelectionPrefab.gameObject)).GetComponent<OBMEREX_ModelViewer_SceneSelection>();
            sceneSelection.transform.parent = m_sceneSelectionListRoot.transform;
            sceneSelection.transform.localPosition = Vector3.zero;
            sceneSelection.transform.localRotation = Quaternion.identity;
            sceneSelection.transform.localScale = Vector3.one;
            // Every entry reports to OnSceneSelect, which receives the entry itself.
            sceneSelection.Setup(sceneInfo.sceneName, sceneInfo.sceneIcon, OnSceneSelect);
        }
        m_sceneSelectionListRoot.Reposition();
        m_sceneToggle.SetClickCallback(OnSceneToggleClick);
        m_sceneToggle.SetIndex(0);
        // The highlight frame stays hidden until a scene is first picked.
        m_sceneSelectFrame.SetActive(false);

        Vector3 modelSelectionPopupPosition = m_modelSelectionPopup.transform.localPosition;
        modelSelectionPopupPosition.x = 0;
        m_modelSelectionPopup.transform.localPosition = modelSelectionPopupPosition;
        foreach (var modelPath in m_modelPathList)
        {
            var modelSelection = ((GameObject)Instantiate(m_modelSelectionPrefab.gameObject)).GetComponent<OBMEREX_ModelViewer_ModelSelection>();
            modelSelection.transform.parent = m_modelSelectionListRoot.transform;
            modelSelection.transform.localPosition = Vector3.zero;
            modelSelection.transform.localRotation = Quaternion.identity;
            modelSelection.transform.localScale = Vector3.one;
            modelSelection.Setup(modelPath, OnModelSelect);
        }
        m_modelSelectionListRoot.Reposition();
        m_modelToggle.SetClickCallback(OnModelToggleClick);
        m_modelToggle.SetIndex(0);

        m_eventListenner.onPress += OnPress;
        m_eventListenner.onDrag += OnDrag;
        Vector3 modelCameraPivotInitialRotation = m_modelCameraPivot.localRotation.eulerAngles;
        m_modelCameraInitialRotationX = modelCameraPivotInitialRotation.x;
        m_modelCameraRotationX = m_modelCameraInitialRotationX;
        m_modelCameraInitialRotationY = modelCameraPivotInitialRotation.y;
        m_modelCameraRotationY = m_modelCameraInitialRotationY;
        // Camera distance is its local z and height is its local y; SetModelCameraDistance keeps
        // this height and rewrites only z.
        m_modelCameraInitialDistance = m_modelCamera.transform.localPosition.z;
        m_modelCameraDistance = m_modelCameraInitialDistance;
        m_modelCameraInitialHeight = m_modelCamera.transform.localPosition.y;
    }
	
	// Update is called once per frame
    void Update()
    {
        // Rotate with Vector3.up turns the object about its own up axis by speed times frame time.
        if (m_settingsCheckboxList[(int)SettingsCheck.SceneAutoRotation].value && OBMEREX_ModelViewer_Scene.GetLastLoadedScene() != null)
        {
            OBMEREX_ModelViewer_Scene.GetLastLoadedScene().transform.Rotate(Vector3.up, m_sceneRotationSpeed * Time.deltaTime);
        }
        if (m_settingsCheckboxList[(int)SettingsCheck.ModelAutoRotation].value && m_model != null)
        {
            m_model.transform.Rotate(Vector3.up, m_modelRotationSpeed * Time.deltaTime);
        }

        // Pinch zoom measures the gap between the two tracked touches in viewport units, so the
        // zoom does not depend on screen resolution; each unit of change moves the camera 5 units.
        if (m_touchIdList.Count >= 2)
        {
            Vector3 touchOffset = m_uiCamera.ScreenToViewportPoint(UICamera.GetTouch(m_touchIdList[0]).pos - UICamera.GetTouch(m_touchIdList[1]).pos);
            float touchDistance = touchOffset.magnitude;
            float diff = touchDistance - m_lastTouchDistance;
            if (diff != 0)
            {
                // Example: at distance -10, a gap widening from 0.2 to 0.3 gives diff 0.1 and a
                // new distance of -9.5; a narrowing gap moves the camera the other way.
                SetModelCameraDistance(m_modelCameraDistance + diff * 5);
            }
            // Stored each frame so that the next frame applies only new movement.
            m_lastTouchDistance = touchDistance;
        }
    }
    #endregion

    #region MODEL_CTRL
    void SetModelCameraRotation(float a_rotationX, float a_rotationY)
    {
        // Pitch is clamped to ±90 degrees so the camera cannot pass over the top or bottom; yaw is
        // unbounded.
        m_modelCameraRotationX = Mathf.Clamp(a_rotationX, -90.0f, 90.0f);
        m_modelCameraRotationY = a_rotationY;
        m_modelCameraPivot.localRotation = Quaternion.Euler(m_modelCameraRotationX, m_modelCameraRotationY, 0.0f);
    }
    void SetModelCameraDistance(float a_distance)
    {
        // Local z is capped at 0: -3 stays -3, while 2 becomes 0.
        m_modelCameraDistance = Mathf.Min(a_distance, 0);
        m_modelCamera.transform.localPosition = new Vector3(0, m_modelCameraInitialHeight, m_modelCameraDistance);
    }
    #endregion //MODEL_CTRL

    #region CALLBACK
    void OnPress(GameObject a_sender, bool a_isPressed)
    {
        if (a_isPressed)
        {
            // A third finger is ignored while two are held.
            if (m_touchIdList.Count < 2)
            {
                m_touchIdList.Add(UICamera.currentTouchID);
                if (m_touchIdList.Count >= 2)
                {
                    // Sets the pinch baseline; without it, the first Update would treat a stale
                    // gap as a sudden zoom.
                    Vector3 touchOffset = m_uiCamera.ScreenToViewportPoint(UICamera.GetTouch(m_touchIdList[0]).pos - UICamera.GetTouch(m_touchIdList[1]).pos);
                    m_lastTouchDistance = touchOffset.magnitude;
                }
            }
        }
        else
        {
            // Only the released touch's ID is removed; an untracked ID leaves the list unchanged.
            for (int i = 0; i < m_touchIdList.Count; ++i)
            {
                if (m_touchIdList[i] == UICamera.currentTouchID)
                {
                    m_touchIdList.RemoveAt(i);
                    break;
                }
            }
        }
    }
    void OnDrag(GameObject a_sender, Vector2 a_delta)
    {
        // Drags rotate only while exactly one touch is held, so a pinch does not also spin the
        // camera.
        if (m_touchIdList.Count == 1) {
            // The pixel delta becomes a fraction of the view for a camera covering the screen. A
            // drag across half the view height gives y 0.5 and lowers pitch by 90 degrees before
            // clamping; a drag across the full width adds 180 degrees of yaw.
            a_delta = m_modelCamera.ScreenToViewportPoint(a_delta);
            float rotationX = m_modelCameraRotationX - 180.0f * a_delta.y;
            float rotationY = m_modelCameraRotationY + 180.0f * a_delta.x;
            SetModelCameraRotation(rotationX, rotationY);
        }
    }

    void OnInfomationToggleClick(int a_index)
    {
        // Index 0 hides the label; any other index shows it.
        m_infomationLabel.gameObject.SetActive(!(a_index == 0));
    }
    void OnAnimationToggleClick(int a_index)
    {
        // Does nothing when there is no model or no Animation component on its root.
        if (m_model == null)
        {
            return;
        }
        if (m_model.animation == null)
        {
            return;
        }
        // A non-zero index restarts the default clip from its beginning; 0 stops it.
        if (a_index != 0)
        {
            m_model.animation.Rewind();
            m_model.animation.Play();
        }
        else
        {
            m_model.animation.Stop();
        }
    }
    void OnCameraResetButtonClick()
    {
        SetModelCameraRotation(m_modelCameraInitialRotationX, m_modelCameraInitialRotationY);
        SetModelCameraDistance(m_modelCameraInitialDistance);
    }
    void OnSettingsToggleClick(int a_index)
    {
        bool isPopupActive = !(a_index == 0);
        if (isPopupActive)
        {
            // Resetting the other toggles fires their callbacks with 0, which hides their popups
            // without resetting anything further.
            m_modelToggle.SetIndex(0);
            m_sceneToggle.SetIndex(0);
        }
        m_settingsPopup.SetActive(isPopupActive);
    }
    void OnSceneToggleClick(int a_index)
    {
        bool isPopupActive = !(a_index == 0);
        if (isPopupActive)
        {
            m_modelToggle.SetIndex(0);
            m_settingsToggle.SetIndex(0);
        }
        m_sceneSelectionPopup.SetActive(isPopupActive);
    }
    void OnModelToggleClick(int a_index)
    {
        bool isPopupActive = !(a_index == 0);
        if (isPopupActive)
        {
            m_sceneToggle.SetIndex(0);
            m_settingsToggle.SetIndex(0);
        }
        m_modelSelectionPopup.SetActive(isPopupActive);
    }


    void OnModelSelect(string a_modelPath)
    {
        // The label shows only the last path segment, so "Props/Chair" shows "Chair".
        m_modelNameLabel.text = System.IO.Path.GetFileName(a_modelPath);
        if (m_model != null)
        {
            // The table is keyed by the old model's renderers, so it is emptied before that model
            // is destroyed.
            m_modelMaterialTable.Clear();
            Destroy(m_model);
        }
        // The path is relative to a Resources folder, and the result is cast to GameObject, so
        // each path must name a prefab.
        m_model = (GameObject)Instantiate(Resources.Load(a_modelPath));
        m_model.transform.parent = m_modelRoot;
        m_model.transform.localPosition = Vector3.zero;
        m_model.transform.localRotation = Quaternion.identity;
        m_model.transform.localScale = Vector3.one;
        // Each material is recorded first and then swapped if Simple Material is already checked,
        // so unchecking later restores it.
        foreach (var renderer in m_model.GetComponentsInChildren<Renderer>())
        {
            m_modelMaterialTable.Add(renderer, renderer.material);
            if (m_settingsCheckboxList[(int)SettingsCheck.SimpleMaterial].value)
            {
                renderer.material = m_modelDefaultMaterial;
            }
        }
        m_infomationLabel.text = string.Empty;
        Mesh modelMesh = null;
        // Stats come from one mesh only: the first skinned mesh found, or else the first mesh
        // filter; with neither, the label stays empty.
        SkinnedMeshRenderer skinnedMeshRenderer = m_model.GetComponentInChildren<SkinnedMeshRenderer>();
        if (skinnedMeshRenderer != null)
        {
            modelMesh = skinnedMeshRenderer.sharedMesh;
        }
        else
        {
            MeshFilter meshFilter = m_model.GetComponentInChildren<MeshFilter>();
            if (meshFilter != null)
            {
                modelMesh = meshFilter.mesh;
            }
        }
        if (modelMesh != null)
        {
            m_infomationLabel.text += "Verts: " + modelMesh.vertexCount + "\n";
            // The index array holds three entries per triangle, so 36 indices report 12 triangles.
            m_infomationLabel.text += "Tris : " + (modelMesh.triangles.Length / 3);
        }

        // Closes the model popup after a pick.
        m_modelToggle.SetIndex(0);
    }
    void OnSceneSelect(OBMEREX_ModelViewer_SceneSelection a_selection)
    {
        m_sceneSelectFrame.SetActive(true);
        // Reparenting moves the highlight under the chosen entry, offset by -1 on local z.
        m_sceneSelectFrame.transform.parent = a_selection.transform;
        m_sceneSelectFrame.transform.localPosition = new Vector3(0.0f, 0.0f, -1.0f);
        m_sceneSelectFrame.transform.localRotation = Quaternion.identity;
        m_sceneSelectFrame.transform.localScale = Vector3.one;

        // Loads the scene by name; the viewer survives the load because of DontDestroyOnLoad in
        // Start.
        Application.LoadLevel(a_selection.GetSceneName());

        m_sceneToggle.SetIndex(0);
    }
    void OnSceneAutoRotationCheck(bool a_isChecked)
    {
        // Unchecking snaps the scene back to its unrotated pose; checking needs no action, since
        // Update does the rotating.
        if (!a_isChecked && OBMEREX_ModelViewer_Scene.GetLastLoadedScene() != null)
        {
            OBMEREX_ModelViewer_Scene.GetLastLoadedScene().transform.localRotation = Quaternion.identity;
        }
    }
    void OnModelAutoRotationCheck(bool a_isChecked)
    {
        // Unchecking returns the model to its unrotated pose under the root.
        if (!a_isChecked && m_model != null)
        {
            m_model.transform.localRotation = Quaternion.identity;
        }
    }
    void OnFireframeModeCheck(bool a_isChecked)
    {
        SetWireframeMode(a_isChecked);
    }
    void OnSimpleMaterialCheck(bool a_isChecked)
    {
        // With no model, the table is empty; a model loaded later applies the checkbox state
        // itself in OnModelSelect.
        if (m_model==null)
        {
            return;
        }
        if (a_isChecked)
        {
            foreach (var modelMaterialInfo in m_modelMaterialTable)
            {
				modelMaterialInfo.Key.material = m_modelDefaultMaterial;
            }
        }
        else
        {
            foreach (var modelMaterialInfo in m_modelMaterialTable)
            {
				modelMaterialInfo.Key.material = modelMaterialInfo.Value;
            }
        }
    }
    void SetWireframeMode(bool a_isEnable)
    {
        // Wireframe is switched by enabling the component on the model camera; if the camera has
        // none, nothing happens.
        var wireframe = m_modelCamera.GetComponent<OBMEREX_ModelViewer_Wireframe>();
        if (wireframe != null)
        {
            wireframe.enabled = a_isEnable;
        }
    }
    #endregion //CALLBACK

    #region DATA
    /// <summary>
    /// Serializable so m_sceneList can be edited in the inspector; the name is passed to
    /// Application.LoadLevel and the icon is shown in the picker.
    /// </summary>
    [System.Serializable]
    public class SceneInfo
    {
        public string sceneName;
        public Texture2D sceneIcon;
    }
    #endregion //DATA
}
