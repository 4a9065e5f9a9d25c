/*
 * Drives the reward-list panel on the area result screen as a small per-frame state machine. The
 * constructor picks the normal or the event panel. It writes the fail, normal and best progress
 * labels from the mission's area data and keeps the light animation and label for the current
 * result type. Update, called each frame by its owner, shows the panel and starts that label's
 * light animation once the panel animation ends. Partway through, Update swaps in the new count.
 * IsEndAnimation reports completion, and ForcingEnd cuts both animations short.
 */
using UnityEngine;

/// <summary>
/// リワードリストウインドウ制御
/// </summary>
public class RewardListWindow
{
    #region Const定数
    private static readonly string PATH_REWARD_LIST_WINDOW = "UIRoot/UiResult_AreaStress_First/RewardList/MainObject";
    private static readonly string PATH_REWARD_LIST_WINDOW_EVENT = "UIRoot/UiResult_AreaStress_First/Event_Object/Event_RewardList/MainObject";

    /// <summary>
    /// Seconds into the light animation after which the label shows the new count.
    /// </summary>
    private static readonly float INCREMENT_TIME = 1.9f;
    /// <summary>
    /// Indexed by result type: 0 is fail, 1 normal and 2 best, matching REWORD_LIST_LABEL_NAME and
    /// the value arrays built in SetMissionRewordListValue.
    /// </summary>
    private static readonly string[] REWORD_LIST_ANIM_NAME =
    {
        "/Font_light_03",
        "/Font_light_02",
        "/Font_light_01",
    };
    private static readonly string[] REWORD_LIST_LABEL_NAME =
    {
        "/Fail",
        "/Normal",
        "/Best",
    };
    #endregion

    /// <summary>
    /// アニメーション状態
    /// </summary>
    private enum eAnimState
    {
        NONE,
        WINDOW,
        FONT_LIGHT,
        END,
    }

    #region Private変数
    private GOAnimation m_Window;
    private GOAnimation m_FontLight;

    /// <summary>
    /// Label and values for the current result type; IncrementResultValue redraws the label from
    /// them.
    /// </summary>
    private UILabel m_FontLabel;
    private int m_ResultValue;
    private int m_ResultRequired;
    /// <summary>
    /// Lets IncrementResultValue set the text only once, although Update calls it on every frame
    /// after INCREMENT_TIME.
    /// </summary>
    private bool m_IsIncrement;

    private eAnimState m_AnimState;

    private string m_RewardListPath = string.Empty;
    #endregion

    #region Public関数

    #region アニメーション関数
    /// <summary>
    /// アニメーション終了
    /// </summary>
    public bool IsEndAnimation
    {
        get
        {
            // True only after the light animation has ended, or from construction onward when the
            // area requires no counts.
            return m_AnimState == eAnimState.END ? true : false;
        }
    }
    #endregion
    #endregion

    #region Override関数

    #region 初期化関数
    /// <summary>
    /// 初期化
    /// </summary>
    public RewardListWindow(bool i_IsEventMission, Result.eResultType i_ReslutType)
    {
        // For event missions the normal reward list object is hidden, so only the event panel
        // shows.
        m_RewardListPath = i_IsEventMission ? PATH_REWARD_LIST_WINDOW_EVENT : PATH_REWARD_LIST_WINDOW;
        if( i_IsEventMission )
        {
            m_Window = new GOAnimation(PATH_REWARD_LIST_WINDOW_EVENT);
            GameObject.Find("UIRoot/UiResult_AreaStress_First/RewardList").SetActive(false);
        }
        else
        {
            m_Window = new GOAnimation(PATH_REWARD_LIST_WINDOW);
        }

        // The labels are looked up with GameObject.Find, which only finds active objects, so this
        // runs before the window is deactivated.
        SetMissionRewordListValue((int)i_ReslutType);
        m_Window.SetActive(false);
    }
    #endregion

    #region 更新関数
    /// <summary>
    /// 更新
    /// </summary>
    public void Update()
    {
        // This also covers END being set in the constructor, in which case the panel is never
        // shown.
        if (IsEndAnimation)
        {
            return;
        }

        switch (m_AnimState)
        {
            // First frame: show the panel and wait for its opening animation.
            case eAnimState.NONE:
                m_Window.SetActive(true);
                m_AnimState = eAnimState.WINDOW;
                break;

            // The light animation for the current result type starts only after the panel
            // animation has finished.
            case eAnimState.WINDOW:
                if (m_Window.IsEndAnimation())
                {
                    m_FontLight.SetActive(true);
                    m_AnimState = eAnimState.FONT_LIGHT;
                }
                break;

            case eAnimState.FONT_LIGHT:
                //-----------------------------------------
                // クリア報酬カウント加算
                //-----------------------------------------
                if (m_FontLight.CurrTime > INCREMENT_TIME)
                {
                    IncrementResultValue();
                }
                    //-----------------------------------------
                // アニメーション終了
                //-----------------------------------------
                if (m_FontLight.IsEndAnimation())
                {
                    m_AnimState = eAnimState.END;
                }

                break;
        }
    }
   
    #endregion
    #endregion

    #region Private関数

    #region ミッション報酬判定関連
    /// <summary>
    /// ミッション報酬リスト設定
    /// </summary>
    /// <param name="i_ResultType"></param>
    private void SetMissionRewordListValue(int i_ResultType)
    {
        int bestClearNum = 0;
        int normalClearNum = 0;
        int failNum = 0;
        // These defaults of 2, with all counts at 0, apply when no area data is found.
        int requiredBestClear = 2;
        int requiredNormalClear = 2;
        int requiredFailClear = 2;

        int missionID = Singleton<MissionDataManager>.Instance.ResultData.MissionId;
        int areaID = Singleton<MissionDataManager>.Instance.GetAreaIdFromMissionId(missionID);
        AreaData areaData = Singleton<MissionDataManager>.Instance.GetAreaDataFromAreaId(areaID);
        if (areaData != null)
        {
            bestClearNum = areaData.BestClearNum;
            requiredBestClear = areaData.RequiredBestClear;
            normalClearNum = areaData.NormalClearNum;
            requiredNormalClear = areaData.RequiredNormalClear;
            failNum = areaData.FailNum;
            requiredFailClear = areaData.RequiredFail;
        }

        // When every requirement is zero there is nothing to show: the state jumps straight to END
        // and m_FontLight stays unset.
        if ((requiredBestClear == 0) &&
            (requiredNormalClear == 0) &&
            (requiredFailClear == 0))
        {
            m_AnimState = eAnimState.END;
            return;
        }

        int[] ResultValues =
        {
            failNum, normalClearNum, bestClearNum
        };

        int[] requiredValues =
        {
            requiredFailClear, requiredNormalClear, requiredBestClear
        };

        // Post-decrement: m_ResultValue keeps the current count while the array entry drops by
        // one, so the label first shows the previous count. For example, failNum 3 with 5 required
        // shows "2/5", then "3/5" after the increment.
        m_ResultValue = ResultValues[i_ResultType]--;
        m_ResultRequired = requiredValues[i_ResultType];

        UILabel label = null;
        GOAnimation ani = null;

        // Each of the three entries has its animation hidden and its label written; only the entry
        // matching the result type is kept for the light animation.
        for (int i = 0; i < ResultValues.Length; i++)
        {
            ani = new GOAnimation(m_RewardListPath + REWORD_LIST_ANIM_NAME[i]);
            ani.SetActive(false);
            
            label = GameObject.Find(m_RewardListPath + REWORD_LIST_LABEL_NAME[i]).GetComponent<UILabel>();
            label.text = string.Format("{0}/{1}", ResultValues[i], requiredValues[i]);

            if (i == i_ResultType)
            {
                m_FontLight = ani;
                m_FontLabel = label;
            }
        }
    }

    /// <summary>
    /// 打倒数インクリメント
    /// </summary>
    private void IncrementResultValue()
    {
        if (m_IsIncrement)
        {
            return;
        }

        // Redraws the kept label with the count wrapped in NGUI color markup; the required value
        // stays plain.
        m_FontLabel.text = string.Format("[00e0ff]{0}[-]/{1}", m_ResultValue, m_ResultRequired);
        m_IsIncrement = true;
    }
    #endregion

    #region アニメーション関連
    /// <summary>
    /// アニメーション強制終了
    /// </summary>
    public void ForcingEnd()
    {
        // Ends the panel animation and the light animation at once.
        m_Window.ForcingEnd();
        m_FontLight.ForcingEnd();
    }
    #endregion
    #endregion
}
