/*
 * Runs a battle negotiation panel: it shows a success rate and two five-step gauges (A, which the
 * API calls effect, and B, which it calls risk) for each of three negotiation options, and reports
 * player input and the end of the result display through two events. Callers set rates and levels,
 * call StartNegotiation, then call Update every frame; Update polls the buttons and steps a state
 * machine. PushNegotiation or PushStop moves that machine into a close-and-judge sequence or a
 * stop sequence on the root Animator. Each sequence waits for the Animator state named in
 * m_AnimName to finish, then fires EndDispResultHandler once when it reaches END. Frame time comes
 * from Time.realtimeSinceStartup, so the panel keeps running when Time.timeScale is zero.
 */
using UnityEngine;

public class UIBattleNegotiation
{
    /// <summary>
    /// The order of the members matches ButtonPath, so the value passed to ButtonClickHandler is
    /// the index of the clicked button.
    /// </summary>
    public enum eButton
    {
        STOP,
        WARNING,
        REPROACH,
        CONVICTION,

        MAX
    }

    /// <summary>
    /// The order of the members matches GameObjectPath; the three NEGOTIATION_COUNT entries must
    /// stay consecutive because SetNegoriationRemain offsets from NEGOTIATION_COUNT_1.
    /// </summary>
    public enum eGameObject
    {
        DECO,
        BUTTON,
        WARNING,
        REPROACH,
        CONVICTION,
        CENTER_CIRCLE,
        NEGOTIATION_COUNT_1,
        NEGOTIATION_COUNT_2,
        NEGOTIATION_COUNT_3,

        MAX
    }

    public enum eNegotiationType
    {
        WARNING,
        REPROACH,
        CONVICTION,

        MAX
    }

    public enum eLabel
    {
        WARNING_SUCCESS_RATE,
        REPROACH_SUCCESS_RATE,
        CONVICTION_SUCCESS_RATE,

        MAX
    }

    /// <summary>
    /// Sprites come in groups of five per gauge: A then B for each type. SetEffectLevel and
    /// SetRiskLevel add a clamped level 0..4 to the first index of a group, so each group must keep
    /// exactly MAX_EFFECT + 1 or MAX_RISK + 1 entries in SpritePath order.
    /// </summary>
    public enum eSprite
    {
        WARNING_GAGE_A_1,
        WARNING_GAGE_A_2,
        WARNING_GAGE_A_3,
        WARNING_GAGE_A_4,
        WARNING_GAGE_A_5,
        WARNING_GAGE_B_1,
        WARNING_GAGE_B_2,
        WARNING_GAGE_B_3,
        WARNING_GAGE_B_4,
        WARNING_GAGE_B_5,
        REPROACH_GAGE_A_1,
        REPROACH_GAGE_A_2,
        REPROACH_GAGE_A_3,
        REPROACH_GAGE_A_4,
        REPROACH_GAGE_A_5,
        REPROACH_GAGE_B_1,
        REPROACH_GAGE_B_2,
        REPROACH_GAGE_B_3,
        REPROACH_GAGE_B_4,
        REPROACH_GAGE_B_5,
        CONVICTION_GAGE_A_1,
        CONVICTION_GAGE_A_2,
        CONVICTION_GAGE_A_3,
        CONVICTION_GAGE_A_4,
        CONVICTION_GAGE_A_5,
        CONVICTION_GAGE_B_1,
        CONVICTION_GAGE_B_2,
        CONVICTION_GAGE_B_3,
        CONVICTION_GAGE_B_4,
        CONVICTION_GAGE_B_5,

        MAX
    }

    /// <summary>
    /// The first three entries are the A gauges and the last three the B gauges, in
    /// eNegotiationType order, so UpdateSelect reaches them as type and type + MAX.
    /// </summary>
    public enum eAnimation
    {
        WARNING_P,
        REPROACH_P,
        CONVICTION_P,
        WARNING_N,
        REPROACH_N,
        CONVICTION_N,

        MAX
    }

    /// <summary>
    /// END has no case in Update, so once there the panel does nothing until StartNegotiation or a
    /// push call sets another state.
    /// </summary>
    public enum eState
    {
        SELECT,
        STOP,
        WAIT_BUTTON,
        RESULT,
        WAIT_RESULT,
        END,

        MAX
    }

    /// <summary>
    /// Raised from Update once per click, with the index of the clicked button.
    /// </summary>
    public event System.Action<eButton> ButtonClickHandler;
    /// <summary>
    /// Raised once when the stop sequence or the judge animation has finished, just before the
    /// state becomes END.
    /// </summary>
    public event System.Action EndDispResultHandler;

    /// <summary>
    /// Real time of the previous Update; the difference gives m_deltaTime, which every timer and
    /// the count-up use.
    /// </summary>
    private float m_beforeTime;
    private float m_deltaTime;

    private static readonly string ROOT_OBJECT_PATH = "UIRoot/UiBattle_Negotiation";

    private static readonly string[] ButtonPath = 
    {
        "Stop_btn",
        "Warning/Negotiations_Warning_btn",
        "Reproach/Negotiations_Reproach_btn",
        "Conviction/Negotiations_Conviction_btn",
    };

    private static readonly string[] LabelPath = 
    {
        "Warning/SuccessRateCountWarning_lbl",
        "Reproach/SuccessRateCountReproach_lbl",
        "Conviction/SuccessRateCountConviction_lbl",
    };

    private static readonly string[] SpritePath = 
    {
        "Warning/NW_PositiveGauge/NC_PositiveLv1",
        "Warning/NW_PositiveGauge/NC_PositiveLv2",
        "Warning/NW_PositiveGauge/NC_PositiveLv3",
        "Warning/NW_PositiveGauge/NC_PositiveLv4",
        "Warning/NW_PositiveGauge/NC_PositiveLv5",

        "Warning/NW_NegativeGauge/NC_NegativeLv1",
        "Warning/NW_NegativeGauge/NC_NegativeLv2",
        "Warning/NW_NegativeGauge/NC_NegativeLv3",
        "Warning/NW_NegativeGauge/NC_NegativeLv4",
        "Warning/NW_NegativeGauge/NC_NegativeLv5",

        "Reproach/NR_PositiveGauge/NC_PositiveLv1",
        "Reproach/NR_PositiveGauge/NC_PositiveLv2",
        "Reproach/NR_PositiveGauge/NC_PositiveLv3",
        "Reproach/NR_PositiveGauge/NC_PositiveLv4",
        "Reproach/NR_PositiveGauge/NC_PositiveLv5",

        "Reproach/NR_NegativeGauge/NC_NegativeLv1",
        "Reproach/NR_NegativeGauge/NC_NegativeLv2",
        "Reproach/NR_NegativeGauge/NC_NegativeLv3",
        "Reproach/NR_NegativeGauge/NC_NegativeLv4",
        "Reproach/NR_NegativeGauge/NC_NegativeLv5",

        "Conviction/NC_PositiveGauge/NC_PositiveLv1",
        "Conviction/NC_PositiveGauge/NC_PositiveLv2",
        "Conviction/NC_PositiveGauge/NC_PositiveLv3",
        "Conviction/NC_PositiveGauge/NC_PositiveLv4",
        "Conviction/NC_PositiveGauge/NC_PositiveLv5",

        "Conviction/NC_NegativeGauge/NC_NegativeLv1",
        "Conviction/NC_NegativeGauge/NC_NegativeLv2",
        "Conviction/NC_NegativeGauge/NC_NegativeLv3",
        "Conviction/NC_NegativeGauge/NC_NegativeLv4",
        "Conviction/NC_NegativeGauge/NC_NegativeLv5",
    };

    private static readonly string[] GameObjectPath = 
    {
        "Deco",
        "Stop_btn",
        "Warning",
        "Reproach",
        "Conviction",
        "CenterCircle",
        "CenterCircle/1Time",
        "CenterCircle/2Times",
        "CenterCircle/3Times",
    };

    private static readonly string[] AnimationPath =
    {
        "Warning/NW_PositiveGauge",
        "Reproach/NR_PositiveGauge",
        "Conviction/NC_PositiveGauge",
        "Warning/NW_NegativeGauge",
        "Reproach/NR_NegativeGauge",
        "Conviction/NC_NegativeGauge",
    };

    private CommonButton[] m_Buttons;
    private UILabel[] m_Labels;
    private UISprite[] m_Sprites;
    private GameObject[] m_GameObjects;
    private Animation[] m_Animations;

    private Animator m_Animator;


    private eNegotiationType m_Type = eNegotiationType.MAX;
    private eState m_State;
    private float m_Timer;

    /// <summary>
    /// Length in seconds of the success-rate count-up in UpdateSelect; m_RestTime counts down from
    /// it.
    /// </summary>
    private float m_EndTime = 0.5f;
    private float m_RestTime;

    private float[] m_SuccessRate = new float[3];
    private int[] m_EffectLevel = new int[3];
    private int[] m_DangerLevel = new int[3];

    /// <summary>
    /// The value last shown in each success-rate label during the count-up.
    /// </summary>
    private float[] m_SuccessRateCounter = new float[3];
    private bool m_IsSuccess;

    /// <summary>
    /// Set once UpdateSelect has started the gauge animations, so they start only once per round.
    /// </summary>
    private bool m_IsAnim;

    private bool m_IsPush = false;
    /// <summary>
    /// Full path of the Animator state that IsEndAnimation waits on; every sequence step sets it
    /// before it changes state.
    /// </summary>
    private string m_AnimName = string.Empty;

    public static readonly int MAX_EFFECT = 4;
    public static readonly int MAX_RISK = 4;
    public static readonly int MAX_NEGOTIATION = 3;

    /// <summary>
    /// Every path in the tables must resolve under the root and carry the listed component, because
    /// no lookup result is checked before use. A null root falls back to a scene search by
    /// ROOT_OBJECT_PATH.
    /// </summary>
    public UIBattleNegotiation(GameObject i_root)
    {
        RootObject = i_root;
        if (RootObject == null)
        {
            RootObject = GameObject.Find(ROOT_OBJECT_PATH);
        }

        m_Buttons = new CommonButton[(int)eButton.MAX];
        for (int i = 0; i < (int)eButton.MAX; ++i)
        {
            m_Buttons[i] = RootObject.transform.Find(ButtonPath[i]).GetComponent<CommonButton>();
        }

        m_Labels = new UILabel[(int)eLabel.MAX];
        for (int i = 0; i < (int)eLabel.MAX; ++i)
        {
            m_Labels[i] = RootObject.transform.Find(LabelPath[i]).GetComponent<UILabel>();
        }

        m_Sprites = new UISprite[(int)eSprite.MAX];
        for (int i = 0; i < (int)eSprite.MAX; ++i)
        {
            m_Sprites[i] = RootObject.transform.Find(SpritePath[i]).GetComponent<UISprite>();
        }

        m_GameObjects = new GameObject[(int)eGameObject.MAX];
        for (int i = 0; i < (int)eGameObject.MAX; ++i)
        {
            m_GameObjects[i] = RootObject.transform.Find(GameObjectPath[i]).gameObject;
        }

        m_Animations = new Animation[(int)eAnimation.MAX];
        for (int i = 0; i < (int)eAnimation.MAX; ++i)
        {
            // Gauge clips are started only from UpdateSelect, so automatic playback is turned off
            // here.
            m_Animations[i] = RootObject.transform.Find(AnimationPath[i]).animation;
            m_Animations[i].playAutomatically = false;
        }

        m_Animator = RootObject.GetComponent<Animator>();

        // Seeding the previous time here makes the first Update's delta the time since
        // construction rather than since startup.
        m_beforeTime = Time.realtimeSinceStartup;
    }

    public GameObject RootObject
    {
        get;
        private set;
    }

    public bool UIActive
    {
        get
        {
            // This reads false whenever a parent is inactive, even if the setter has just
            // activated the root.
            return RootObject.activeInHierarchy;
        }

        set
        {
            RootObject.SetActive(value);
        }
    }

    public bool IsPush
    {
        get
        {
            return m_IsPush;
        }
    }

    /// <summary>
    /// This and the two level getters return 0 for MAX or higher instead of indexing the arrays out
    /// of range. Levels come back exactly as stored, without clamping.
    /// </summary>
    public float GetSuccessRate(eNegotiationType i_Type)
    {
        if (i_Type >= eNegotiationType.MAX)
        {
            return 0.0f;
        }
        return m_SuccessRate[(int)i_Type];
    }

    public int GetEffectLevel(eNegotiationType i_Type)
    {
        if(i_Type >= eNegotiationType.MAX)
        {
            return 0;
        }
        return m_EffectLevel[(int)i_Type];
    }

    public int GetDangerLevel(eNegotiationType i_Type)
    {
        if (i_Type >= eNegotiationType.MAX)
        {
            return 0;
        }
        return m_DangerLevel[(int)i_Type];
    }

    public void Update()
    {
        m_deltaTime = Time.realtimeSinceStartup - m_beforeTime;
        m_beforeTime = Time.realtimeSinceStartup;

        // Each click is reset before the handler runs so it is reported only once. A handler that
        // calls PushNegotiation or PushStop changes m_State before the switch below, so the new
        // state runs in the same frame.
        for (int i = 0; i < (int)eButton.MAX; ++i)
        {
            if (m_Buttons[i].IsClick)
            {
				m_Buttons[i].ResetState();
                if (ButtonClickHandler != null)
                {
                    ButtonClickHandler((eButton)i);
                }
            }
        }

        switch (m_State)
        {
            case eState.SELECT:
                UpdateSelect();
                break;

            case eState.STOP:
                UpdateStop();
                break;

            case eState.WAIT_BUTTON:
                UpdateWaitButton();
                break;

            case eState.RESULT:
                UpdateResult();
                break;

            case eState.WAIT_RESULT:
                UpdateWaitResult();
                break;
        }
    }

    private void UpdateSelect()
    {
        // Once the count-up has finished, selection needs no more work.
        if (m_RestTime <= 0.0f)
        {
            return;
        }

        // StartNegotiation sets a 0.1 s delay, and the count-up also waits for the appear
        // animation to end.
        if (0.0f < m_Timer)
        {
            m_Timer -= m_deltaTime;
            if (0.0f < m_Timer)
            {
                return;
            }
        }

        if (!IsEndAnimation())
        {
            return;
        }

        // The labels count up from zero to the full rate over m_EndTime. Example: with m_EndTime
        // 0.5 and 0.2 s elapsed, m_RestTime is 0.3 and rate is 0.6, so a rate of 80 shows 80 - 48
        // = 32, written "32.0". On the frame where m_RestTime reaches 0 the label shows 80.0, and
        // later frames return early.
        m_RestTime = Mathf.Max(0.0f, m_RestTime - m_deltaTime);
        float rate = Mathf.Clamp(m_RestTime / m_EndTime, 0.0f, 1.0f);

        for (int i = 0; i < (int)eNegotiationType.MAX; ++i)
        {
            m_SuccessRateCounter[i] = m_SuccessRate[i] - m_SuccessRate[i] * rate;
            // Label indices match eNegotiationType, so the type index is used directly.
            m_Labels[i + 0].text = m_SuccessRateCounter[i].ToString("F1");
        }

        if (!m_IsAnim)
        {
            // StartNegotiation hid these gauge objects; they come back only after the appear
            // animation, together with their clips.
            for (int i = 0; i < (int)eAnimation.MAX; ++i)
            {
                m_Animations[i].gameObject.SetActive(true);
            }

            for (int i = 0; i < (int)eNegotiationType.MAX; ++i)
            {
                // Stored levels are clamped to 0..4 and shifted to 1..5 to pick a clip. Example:
                // effect level 2 plays "Battle_Negotiation_GuageP3", and a risk level of 9 plays
                // "Battle_Negotiation_GuageN5".
                int effect = Mathf.Clamp(m_EffectLevel[i], 0, MAX_EFFECT) + 1;
                int risk = Mathf.Clamp(m_DangerLevel[i], 0, MAX_RISK) + 1;

                string anim_p = "Battle_Negotiation_GuageP" + effect.ToString();
                string anim_n = "Battle_Negotiation_GuageN" + risk.ToString();

                m_Animations[i].Play(anim_p);
                m_Animations[i + (int)eNegotiationType.MAX].Play(anim_n);
            }

            m_IsAnim = true;
        }
    }

    private void UpdateStop()
    {
        // PushStop sets a 0.1 s wait so the Animator can reach the stop state before
        // IsEndAnimation checks it.
        if (0.0f < m_Timer)
        {
            m_Timer -= m_deltaTime;
            if (0.0f < m_Timer)
            {
                return;
            }
        }

        if (!IsEndAnimation())
        {
            return;
        }

        if (EndDispResultHandler != null)
        {
            EndDispResultHandler();
        }
        m_State = eState.END;
    }

    private void UpdateWaitButton()
    {
        // After PushNegotiation's 0.8 s delay, the close animation for the chosen type starts. Its
        // state name is stored so UpdateResult waits until it ends.
        m_Timer -= m_deltaTime;
        if (m_Timer <= 0.0f)
        {
            switch (m_Type)
            {
                case eNegotiationType.WARNING:
                    m_Animator.SetBool("closeWarning", true);
                    m_AnimName = "Base Layer.Battle_Negotiation_CloseWarning";
                    break;

                case eNegotiationType.REPROACH:
                    m_Animator.SetBool("closeReproach", true);
                    m_AnimName = "Base Layer.Battle_Negotiation_CloseReproach";
                    break;

                case eNegotiationType.CONVICTION:
                    m_Animator.SetBool("closeConviction", true);
                    m_AnimName = "Base Layer.Battle_Negotiation_CloseConviction";
                    break;
            }
            m_State = eState.RESULT;
        }
    }

    private void UpdateResult()
    {
        // Once the close animation ends, the judge animation for the outcome given to
        // PushNegotiation is triggered. UpdateWaitResult then waits for it to finish.
        if (!IsEndAnimation())
        {
            return;
        }

        
        if (m_IsSuccess)
        {
            m_Animator.SetBool("Success", true);
            m_AnimName = "Base Layer.Battle_Negotiation_JudgeSuccess";
        }
        else
        {
            m_Animator.SetBool("Failed", true);
            m_AnimName = "Base Layer.Battle_Negotiation_JudgeFailed";
        }

        m_State = eState.WAIT_RESULT;
    }

    private void UpdateWaitResult()
    {
        if (!IsEndAnimation())
        {
            return;
        }

        if (EndDispResultHandler != null)
        {
            EndDispResultHandler();
        }
        m_State = eState.END;
    }

    /// <summary>
    /// The label is reset to "0.0" so the count-up in UpdateSelect starts from zero; the full rate
    /// is stored as its target. An unknown type changes nothing.
    /// </summary>
    public void SetSuccessRatio(eNegotiationType i_Type, float i_Ratio)
    {
        float zero = 0.0f;

        switch (i_Type)
        {
            case eNegotiationType.WARNING:
                m_Labels[(int)eLabel.WARNING_SUCCESS_RATE].text = zero.ToString("F1");
                m_SuccessRate[(int)eNegotiationType.WARNING] = i_Ratio;
                m_SuccessRateCounter[(int)eNegotiationType.WARNING] = i_Ratio;
                break;

            case eNegotiationType.REPROACH:
                m_Labels[(int)eLabel.REPROACH_SUCCESS_RATE].text = zero.ToString("F1");
                m_SuccessRate[(int)eNegotiationType.REPROACH] = i_Ratio;
                m_SuccessRateCounter[(int)eNegotiationType.REPROACH] = i_Ratio;
                break;

            case eNegotiationType.CONVICTION:
                m_Labels[(int)eLabel.CONVICTION_SUCCESS_RATE].text = zero.ToString("F1");
                m_SuccessRate[(int)eNegotiationType.CONVICTION] = i_Ratio;
                m_SuccessRateCounter[(int)eNegotiationType.CONVICTION] = i_Ratio;
                break;
        }
    }

    /// <summary>
    /// Stores the raw level for the getter and for UpdateSelect, then shows only the A sprite for
    /// the clamped level. Example: REPROACH with level 7 uses offset 10, clamps the level to 4 and
    /// shows only sprite 14, hiding sprites 10 to 13. A negative level shows the first sprite.
    /// </summary>
    public void SetEffectLevel(eNegotiationType i_Type, int i_Level)
    {
        int offset = 0;

        switch (i_Type)
        {
            case eNegotiationType.WARNING:
                offset = (int)eSprite.WARNING_GAGE_A_1;
                m_EffectLevel[(int)eNegotiationType.WARNING] = i_Level;
                break;

            case eNegotiationType.REPROACH:
                offset = (int)eSprite.REPROACH_GAGE_A_1;
                m_EffectLevel[(int)eNegotiationType.REPROACH] = i_Level;
                break;

            case eNegotiationType.CONVICTION:
                offset = (int)eSprite.CONVICTION_GAGE_A_1;
                m_EffectLevel[(int)eNegotiationType.CONVICTION] = i_Level;
                break;

            default:
                return;
        }

        int index = Mathf.Clamp(i_Level, 0, MAX_EFFECT);
        for (int i = 0; i <= MAX_EFFECT; ++i)
        {
            if (i == index)
            {
                m_Sprites[offset + i].gameObject.SetActive(true);
            }
            else
            {
                m_Sprites[offset + i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Works like SetEffectLevel on the B group of the type: the raw level is stored and only the
    /// sprite at the clamped level 0..MAX_RISK is shown.
    /// </summary>
    public void SetRiskLevel(eNegotiationType i_Type, int i_Level)
    {
        int offset = 0;

        switch (i_Type)
        {
            case eNegotiationType.WARNING:
                offset = (int)eSprite.WARNING_GAGE_B_1;
                m_DangerLevel[(int)eNegotiationType.WARNING] = i_Level;
                break;

            case eNegotiationType.REPROACH:
                offset = (int)eSprite.REPROACH_GAGE_B_1;
                m_DangerLevel[(int)eNegotiationType.REPROACH] = i_Level;
                break;

            case eNegotiationType.CONVICTION:
                offset = (int)eSprite.CONVICTION_GAGE_B_1;
                m_DangerLevel[(int)eNegotiationType.CONVICTION] = i_Level;
                break;

            default:
                return;
        }

        int index = Mathf.Clamp(i_Level, 0, MAX_RISK);
        for (int i = 0; i <= MAX_RISK; ++i)
        {
            if (i == index)
            {
                m_Sprites[offset + i].gameObject.SetActive(true);
            }
            else
            {
                m_Sprites[offset + i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Shows only the indicator whose 1-based position equals the clamped count. Example: 2 shows
    /// "CenterCircle/2Times" and hides the other two, and 0 or less hides all three.
    /// </summary>
    public void SetNegoriationRemain(int i_Count)
    {
        int count = Mathf.Clamp(i_Count, 0, MAX_NEGOTIATION);

        for (int i = 0; i < (int)MAX_NEGOTIATION; ++i)
        {
            if (i + 1 == (int)count)
            {
                m_GameObjects[(int)eGameObject.NEGOTIATION_COUNT_1 + i].gameObject.SetActive(true);
            }
            else
            {
                m_GameObjects[(int)eGameObject.NEGOTIATION_COUNT_1 + i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Call this at the start of each round, after setting rates and levels. It clears every
    /// Animator bool so triggers from the last round don't fire again, hides the gauges until the
    /// appear animation ends, restarts the count-up and returns to SELECT.
    /// </summary>
    public void StartNegotiation()
    {
        UIActive = true;

        m_Animator.SetBool("pushWarning", false);
        m_Animator.SetBool("pushReproach", false);
        m_Animator.SetBool("pushConviction", false);

        m_Animator.SetBool("closeWarning", false);
        m_Animator.SetBool("closeReproach", false);
        m_Animator.SetBool("closeConviction", false);

        m_Animator.SetBool("Success", false);
        m_Animator.SetBool("Failed", false);

        m_Animator.SetBool("pushStop", false);

        for (int i = 0; i < (int)eAnimation.MAX; ++i)
        {
            m_Animations[i].gameObject.SetActive(false);
        }

        // The appear state is played directly; SELECT uses its name to wait for it to finish.
        m_Animator.Play("Battle_Negotiation_Appear");
        m_AnimName = "Base Layer.Battle_Negotiation_Appear";
        m_Timer = 0.1f;
        m_RestTime = m_EndTime;
        m_IsAnim = false;

        m_IsPush = false;

        m_State = eState.SELECT;
    }

    /// <summary>
    /// Only hides the root; state and stored values stay until the next StartNegotiation.
    /// </summary>
    public void EndNegotiation()
    {
        UIActive = false;
    }

    /// <summary>
    /// Starts the close-and-judge sequence for a chosen type, with the outcome fixed here. An
    /// unknown type returns before any field changes. WAIT_BUTTON runs on m_Timer alone and doesn't
    /// read m_AnimName.
    /// </summary>
    public void PushNegotiation(eNegotiationType i_Type, bool i_Success)
    {
        switch (i_Type)
        {
            case eNegotiationType.WARNING:
                m_Animator.SetBool("pushWarning", true);
                break;

            case eNegotiationType.REPROACH:
                m_Animator.SetBool("pushReproach", true);
                break;

            case eNegotiationType.CONVICTION:
                m_Animator.SetBool("pushConviction", true);
                break;

            default:
                return;
        }
        m_Type = i_Type;
        m_Timer = 0.8f;
        m_IsSuccess = i_Success;

        m_IsPush = true;

        m_State = eState.WAIT_BUTTON;
    }

    /// <summary>
    /// Can be called from any state. It switches to STOP, which ends with EndDispResultHandler once
    /// the stop animation finishes.
    /// </summary>
    public void PushStop()
    {
        m_Animator.SetBool("pushStop", true);
        m_AnimName = "Base Layer.Battle_Negotiation_PushStop";
        m_Timer = 0.1f;

        m_IsPush = true;

        m_State = eState.STOP;
    }

    /// <summary>
    /// Checks layer 0 only. It returns true when the current state's full path differs from
    /// m_AnimName, which is why the stored names carry the "Base Layer." prefix. It also returns
    /// true once normalizedTime reaches 1, meaning one full pass of the clip.
    /// </summary>
    private bool IsEndAnimation()
    {
        AnimatorStateInfo info = m_Animator.GetCurrentAnimatorStateInfo(0);

        if (!info.IsName(m_AnimName))
        {
            return true;
        }

        if (1.0f <= info.normalizedTime)
        {
            return true;
        }

        return false;
    }

}
