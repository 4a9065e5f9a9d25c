/*
 * Holds the app-wide system object that owns the screen fade, the system camera and audio
 * listener, input blocking for UI cameras and the language choice. Setup creates it from a
 * Resources prefab and points the asset manager at the APK assets. Initialize then sets the fade
 * colour and time and, unless the first loaded scene is "Boot", installs the virtual server. The
 * scene manager calls FadeOut or FadeIn and polls IsEndFade each frame. It also brackets each
 * transition with InputEnable(false) and InputEnable(true), which save and later restore each UI
 * camera's event mask.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BCR_MainSystem : OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>
{
    [SerializeField]
    private OBMEREX_UIFade m_Fade = null;

    [SerializeField]
    private float m_FadeTime;

    [SerializeField]
    private GameObject m_audioControllerPrefab;

    [SerializeField]
    private Camera m_SystemCamera;

    [SerializeField]
    private UICamera m_SystemUICamera;

    [SerializeField]
    private AudioListener m_SystemAudioListener;

    /// <summary>
    /// When true, _GetLanguage returns m_DebugLang instead of the device language; SetDebugLanguage
    /// sets it and ToggleDebugLanguage flips it from the debug GUI.
    /// </summary>
    private bool m_DebugLangEnable = false;
    
    
    /// <summary>
    /// Starts true and is cleared in Initialize only when the scene loaded at startup is named
    /// "Boot"; while it stays true, Initialize installs the virtual server.
    /// </summary>
    private bool m_DebugBoot = true;

    public static void Setup()
    {
		// A call made while an instance already exists returns here, so the prefab is not
		// instantiated again and the asset manager is not set up again.
		if (OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance != null)
		{
			return;
		}

		if (OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance == null)
		{
			
			UnityEngine.Object.Instantiate(UnityEngine.Resources.Load("Prefabs/System/BCR_MainSystem", typeof(GameObject)));
		}
        
		// On Android, Application.dataPath is the APK file path, so this jar URL addresses the
		// assets folder packed inside the APK.
		string url = "jar:file://" + Application.dataPath + "!/assets/";
		OBMEREX_SingletonMonoBehaviour<OBMEREX_AssetManager>.Instance.Setup(url);
        
    }

    public void InputEnable(bool enabled)
    {
        _InputEnable(enabled);
    }

    public SystemLanguage GetLanguage()
    {
        return _GetLanguage();
    }

    public void SetActiveSystemCamera(bool flag)
    {
        _SetActiveSystemCamera(flag);
    }

    public void SetSystemAudioListenerEnable(bool flag)
    {
        _SetSystemAudioListenerEnable(flag);
    }
    public bool IsDebugBoot()
    {
        return m_DebugBoot;
    }

    public void FadeOut()
    {
        FadeOut(m_FadeTime);
    }

    public void FadeOut(float time)
    {
        // The time is set on every call, so a custom time passed here stays on the fade object
        // until a later FadeIn or FadeOut sets it again; the no-argument overloads put back
        // m_FadeTime.
        m_Fade.SetFadeTime(time);
        m_Fade.FadeOut();
    }

    public void FadeIn()
    {
        FadeIn(m_FadeTime);
    }

    public void FadeIn(float time)
    {
        m_Fade.SetFadeTime(time);
        m_Fade.FadeIn();
    }

    public float GetFadeTime()
    {
        return m_FadeTime;
    }

    /// <summary>
    /// The scene manager's load coroutine polls this once per frame to wait out both the fade out
    /// and the fade in.
    /// </summary>
    public bool IsEndFade()
    {
        return m_Fade.IsEndFade();
    }

    protected override void Initialize()
    {
        // Fades go to and from black, with the inspector-set m_FadeTime as the default duration.
        m_Fade.SetFadeColor(new Color(0f, 0f, 0f));
        m_Fade.SetFadeTime(m_FadeTime);

        //このシーンでの起動チェック.
        if (Application.loadedLevelName == "Boot")
        {
            m_DebugBoot = false;
        }

        // The virtual server database is attached to this singleton's GameObject, then the network
        // layer is given a BCR_NetworkVirtualServer and switched to use it.
        if (m_DebugBoot)
        {
            BCR_NetworkVirtualServerDatabase.Setup(OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.gameObject);

            OBMEREX.Network.VirtualServer.Setup(new BCR_NetworkVirtualServer());
            OBMEREX.Network.VirtualServer.SetVirtualServer(true);
        }
    }
    /// <summary>
    /// カメラの選択レイヤーをグループごとに制限する場合に使用してください.
    /// </summary>
    Dictionary<UICamera, LayerMask> m_cameraMask = new Dictionary<UICamera, LayerMask>();
    /// <summary>
    /// Disabling saves each UI camera's current eventReceiverMask and sets it to 0, so the camera
    /// delivers no UI events; cameras on the System layer are skipped and keep responding. Enabling
    /// restores every saved mask, then drops entries whose camera has since been destroyed.
    /// </summary>
    private void _InputEnable(bool enabled)
    {
        // FindObjectsOfType returns only active objects, so a camera that is inactive when input
        // is disabled gets no saved entry and keeps its mask.
        UICamera[] camera = FindObjectsOfType(typeof(UICamera)) as UICamera[];

        if (!enabled)
        {            
            for (int i = 0; i < camera.Length; ++i)
            {
                if (null == camera[i])
                {
                    continue;
                }
                //Systemのレイヤーはタッチを継続.
                if (camera[i].gameObject.layer == LayerMask.NameToLayer("System"))
                {
                    continue;
                }
                OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.StoreCameraMask(camera[i], false);
            }
        }
        else if (enabled)
        {
            for (int i = 0; i < camera.Length; ++i)
            {
                if (null == camera[i])
                {
                    continue;
                }
                OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.StoreCameraMask(camera[i], true);
            }
            // Cameras destroyed since input was disabled were not found above, so their entries
            // are still in the dictionary; ClearCameraMask removes them so they do not pile up
            // across scene loads.
            OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.ClearCameraMask();
        }
    }


    /// <summary>
    /// Keeps one saved mask per camera. Disabling stores a mask only when the camera has no entry
    /// yet, so a second disable does not overwrite the real mask with the 0 written the first time.
    /// Restoring looks the camera up directly. A camera with no entry, such as one on the System
    /// layer, throws KeyNotFoundException; the empty catch swallows it and leaves that camera
    /// unchanged.
    /// </summary>
    private void StoreCameraMask(UICamera camera, bool enabled)
    {
        try
        {
            if (enabled)
            {
                // With an empty dictionary nothing is restored and no lookup is attempted.
                if (m_cameraMask.Count > 0)
                {
                    LayerMask old = m_cameraMask[camera];
                    camera.eventReceiverMask = old;
                    m_cameraMask.Remove(camera);
                }
            }
            else
            {

                bool key = m_cameraMask.ContainsKey(camera);
                if (!key)
                {
                    m_cameraMask.Add(camera, camera.eventReceiverMask);
                }
                camera.eventReceiverMask = 0;
            }

        }
        catch(Exception)
        {
        }
    } 
    private void ClearCameraMask()
    {
        if (null != m_cameraMask)
        {
            // Keys are gathered first and removed afterwards because a Dictionary cannot be
            // changed while its Keys are being enumerated.
            List<UICamera> list = new List<UICamera>();
            foreach (UICamera cam in m_cameraMask.Keys)
            {
                // A destroyed Unity object compares equal to null through UnityEngine.Object's
                // overloaded ==, so this picks out keys whose camera was destroyed.
                if (cam == null)
                {
                    list.Add(cam);
                }
            }
            foreach (UICamera cam in list)
            {
                m_cameraMask.Remove(cam);
            }
        }
    }

    /// <summary>
    /// Only Japanese or English comes out of this method. If the override is on, its value is
    /// returned; otherwise Japanese is returned when the device reports it, and English for every
    /// other result, including Unknown. For example, a device set to French yields
    /// SystemLanguage.French from the lookup and English here.
    /// </summary>
    private SystemLanguage _GetLanguage()
    {
        if (m_DebugLangEnable)
        {
            return m_DebugLang;
        }

        SystemLanguage lang = GetApplicationSystemLanguage();
        if (lang == SystemLanguage.Japanese)
        {
            return lang;
        }

        // 日本語以外ならすべて英語.
        return SystemLanguage.English;
    }

    private SystemLanguage m_DebugLang = SystemLanguage.Japanese;

    /// <summary>
    /// Turns the override on as well as setting it, so the chosen language is used at once.
    /// </summary>
    private void SetDebugLanguage(SystemLanguage lang)
    {
        m_DebugLang = lang;
        m_DebugLangEnable = true;
        if (m_DebugLangEnable)
        {
            UpdateLocalize();
        }
    }

    /// <summary>
    /// Flips only whether the override is used; m_DebugLang keeps its value, so toggling back on
    /// brings back the last chosen language.
    /// </summary>
    private void ToggleDebugLanguage()
    {
        m_DebugLangEnable = !m_DebugLangEnable;
        UpdateLocalize();
    }

    private void UpdateLocalize()
    {

    }

    /// <summary>
    /// Reads the default java.util.Locale through Unity's Android Java bridge and asks for its
    /// language name written in English (Locale.US), such as "Japanese" or "English". Those names
    /// match SystemLanguage member names, so Enum.Parse can map them.
    /// </summary>
    private static SystemLanguage GetApplicationSystemLanguage()
    {
        AndroidJavaClass locale = new AndroidJavaClass("java/util/Locale");
        AndroidJavaObject getDefault = locale.CallStatic<AndroidJavaObject>("getDefault");

        AndroidJavaObject US = locale.GetStatic<AndroidJavaObject>("US");
        System.String lang = getDefault.Call<System.String>("getDisplayLanguage", US);
        SystemLanguage res;

        try
        {
            // Enum.Parse throws on a name with no matching member, and the catch turns that into
            // Unknown.
            res = (SystemLanguage)System.Enum.Parse(typeof(SystemLanguage), lang);
        }
        catch
        {
            res = SystemLanguage.Unknown;
        }

        return res;
    }

    /// <summary>
    /// The Camera and its UICamera event component are switched together, so turning them off stops
    /// both drawing and UI input through the system camera.
    /// </summary>
    private void _SetActiveSystemCamera(bool flag)
    {
        m_SystemCamera.enabled = flag;
        m_SystemUICamera.enabled = flag;

    }

    private void _SetSystemAudioListenerEnable(bool flag)
    {
        m_SystemAudioListener.enabled = flag;
    }



    /// <summary>
    /// Debug panel rows: fade out and fade in with a time of 2, the loading indicator on and off,
    /// the language override toggle, a swap of the override between Japanese and English, and the
    /// system camera on and off.
    /// </summary>
    protected override void OnDebugGUI()
    {
        int h = 64;
        GUILayout.Box("", GUILayout.Height(h));

        GUILayout.BeginHorizontal();
        GUILayout.Box("Fade", GUILayout.Height(h));
        if (GUILayout.Button("OUT", GUILayout.Height(h)))
        {
            FadeOut(2);
        }
        if (GUILayout.Button("IN", GUILayout.Height(h)))
        {
            FadeIn(2);
        }
        GUILayout.EndHorizontal();

        if (GUILayout.Button("LOADING ICON ON", GUILayout.Height(h)))
        {
            OBMEREX_SingletonMonoBehaviour<OBMEREX_ActivityIndicator>.Instance.SetEnable(true);
        }

        if (GUILayout.Button("LOADING ICON OFF", GUILayout.Height(h)))
        {
            OBMEREX_SingletonMonoBehaviour<OBMEREX_ActivityIndicator>.Instance.SetEnable(false);
        }
        if (GUILayout.Button("DebugLanguageToggle[" + m_DebugLangEnable.ToString() + "]", GUILayout.Height(h)))
        {
            ToggleDebugLanguage();
        }

        if (GUILayout.Button("DebugLanguageChage[" + m_DebugLang.ToString() + "]", GUILayout.Height(h)))
        {
            if (m_DebugLang == SystemLanguage.Japanese)
            {
                SetDebugLanguage(SystemLanguage.English);
            }
            else
            {
                SetDebugLanguage(SystemLanguage.Japanese);
            }
        }

        if (GUILayout.Button("SystemCameraON"))
        {
            SetActiveSystemCamera(true);
        }
        if (GUILayout.Button("SystemCameraOFF"))
        {
            SetActiveSystemCamera(false);
        }
    }
}
