/*
 * Maps each scene ID to a Unity scene name and runs transitions as a coroutine. LoadLevel looks up
 * the target and starts _Load. _Load blocks UI input through BCR_MainSystem, fades out and loads
 * the scene asynchronously. It then frees unused memory, turns off multi-touch on the new scene's
 * UI cameras, fades back in and re-enables input. The previous and current scene IDs are updated
 * when a load starts and can be read at any time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BCR_SceneManager : OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>
{
    /// <summary>
    /// 遷移時の演出種別.
    /// 
    /// *NONE
    /// *FADE
    /// </summary>
    public enum SCENE_ANIM_TYPE
    {
        //やってません.
        NONE,

        FADE,
    }

    public enum SCENE_ID
    {
        TITLE,                  //タイトル.
        OUTGAME,                //アウトゲーム.
        
        INGAME_TPS,             //TPSインゲーム.
        INGAME_GVG,             //GvGインゲーム.
        NONE                    //なし.
    }

    /// <summary>
    /// シーン情報.
    /// </summary>
    private class SceneParam
    {
        public SCENE_ID m_ID;   //シーンID.
        public string m_Name;   //シーン名.

        /// <summary>
        /// コンストラクタ.
        /// </summary>
        public SceneParam(SCENE_ID id, string name)
        {
            this.m_ID = id;
            this.m_Name = name;
        }
    }

    private List<SceneParam> m_SceneParams;

    private SceneParam mp_CurrentSceneParam = null;
    private SceneParam mp_PreSceneParam = null;

    /// <summary>
    /// Set by LoadLevel and read once at the start of _Load, which copies it into a local.
    /// </summary>
    private SCENE_ANIM_TYPE m_AnimType;

    //title.
    public void LoadScene_TITLE()
    {
        LoadLevel(SCENE_ID.TITLE, SCENE_ANIM_TYPE.FADE);
    }

    //outgame.
    public void LoadScene_OUTGAME()
    {
        LoadLevel(SCENE_ID.OUTGAME, SCENE_ANIM_TYPE.FADE);
    }

	//tps_ingame.
    public void LoadScene_INGAME_TPS()
    {
		LoadLevel(SCENE_ID.INGAME_TPS, SCENE_ANIM_TYPE.FADE);
    }

	//gvg_ingame.
    public void LoadScene_INGAME_GvG()
    {
		LoadLevel(SCENE_ID.INGAME_GVG, SCENE_ANIM_TYPE.FADE);
    }

    public void LoadLevel(SCENE_ID scene_id, SCENE_ANIM_TYPE animType = SCENE_ANIM_TYPE.FADE)
    {
        //対象のシーン情報を取得.
        SceneParam param = GetSceneParam(scene_id);
        // Stored before the null check, so an unknown ID still overwrites the saved animation type
        // even though nothing loads.
        m_AnimType = animType;

        // NONE has no entry in m_SceneParams, so LoadLevel(SCENE_ID.NONE) ends here without a
        // transition.
        if (param == null)
        {
            //nop.
            return;
        }

        StartCoroutine("_Load", param);
    }

    public SCENE_ID GetPreSceneId()
    {
        // Stays NONE until a second load has started; after loading Title and then OutGame, this
        // returns TITLE and GetCurrentSceneId returns OUTGAME.
        return mp_PreSceneParam == null ? SCENE_ID.NONE : mp_PreSceneParam.m_ID;
    }

    public SCENE_ID GetCurrentSceneId()
    {
        return mp_CurrentSceneParam == null ? SCENE_ID.NONE : mp_CurrentSceneParam.m_ID;
    }

    /// <summary>
    /// 初期化処理.
    /// </summary>
    protected override void Initialize()
    {
        // シーン情報を作る.
        this.m_SceneParams = new List<SceneParam>();
        // These names are passed to Application.LoadLevelAsync, so each must match a scene
        // included in the build.
        this.m_SceneParams.Add(new SceneParam(SCENE_ID.TITLE, "Title"));
        this.m_SceneParams.Add(new SceneParam(SCENE_ID.OUTGAME, "OutGame"));

        this.m_SceneParams.Add(new SceneParam(SCENE_ID.INGAME_TPS, "TPS"));
        this.m_SceneParams.Add(new SceneParam(SCENE_ID.INGAME_GVG, "GvG"));
    }

    /// <summary>
    /// 対象のシーン情報を探す.
    /// </summary>
    /// <param name="scene_id">シーンコード</param>
    private SceneParam GetSceneParam(SCENE_ID scene_id)
    {
        SceneParam param = this.m_SceneParams.Find(delegate(SceneParam c) { return c.m_ID == scene_id; });
        return param;
    }


    /// <summary>
    /// シーンロード.
    /// </summary>
    /// <param name="_param">Scene info.</param>
    private IEnumerator _Load(SceneParam _param)
    {
        OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.InputEnable(false);
        // Copied so that another LoadLevel call changing m_AnimType while this coroutine waits
        // does not change which fades this run performs.
        SCENE_ANIM_TYPE anim_type = m_AnimType;
        // The IDs move before the scene loads, so during the transition GetCurrentSceneId already
        // reports the target scene.
        mp_PreSceneParam = mp_CurrentSceneParam; 
        mp_CurrentSceneParam = _param;

        //フェードアウト.
        if (anim_type == SCENE_ANIM_TYPE.FADE)
        {
            OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.FadeOut();
        }

        if (anim_type == SCENE_ANIM_TYPE.FADE)
        {
            // Polled once per frame; with SCENE_ANIM_TYPE.NONE neither wait runs and the scene
            // loads with no fade.
            while (!OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.IsEndFade())
            {
                yield return null;
            }
        }

        // 遷移開始.
        AsyncOperation async_base = Application.LoadLevelAsync(_param.m_Name);
        // Yielding the AsyncOperation resumes the coroutine only when the new scene has finished
        // loading.
        yield return async_base;
        // Runs after the old scene is gone, so assets only it referenced can now be unloaded.
        ClearMemory();
        // Must come after the load, since it reaches only the UI cameras present in the new scene.
        DontAllowMultiTouch();

        //シーンが立ち上がったのでフェードイン.
        if (anim_type == SCENE_ANIM_TYPE.FADE)
        {            
            OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.FadeIn();
            while (!OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.IsEndFade())
            {
                yield return null;
            }
        }


        // Input returns only after the fade in ends, restoring the event masks saved when the load
        // began.
        OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.InputEnable(true);
    }
    
    private void DontAllowMultiTouch()
    {
        UICamera[] camera = FindObjectsOfType(typeof(UICamera)) as UICamera[];
        foreach (var uicamera in camera)
        {
            uicamera.allowMultiTouch = false;
        }
    }

    private void ClearMemory()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    protected override void OnDebugGUI()
    {
        int h = 64;
        GUILayout.Box("", GUILayout.Height(h));

        // Draws one row with a LOAD button for each registered scene.
        foreach (SceneParam param in m_SceneParams)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Box(param.m_Name, GUILayout.Height(h));
            if (GUILayout.Button("LOAD", GUILayout.Height(h)))
            {
                LoadLevel(param.m_ID, SCENE_ANIM_TYPE.FADE);
            }
            GUILayout.EndHorizontal();
        }
    }
}
