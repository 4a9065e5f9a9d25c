/*
 * Drives the battle HUD of a touch-controlled shooter scene. Start builds wrapper objects for each
 * UI panel from root GameObjects assigned in the inspector and subscribes to their button events.
 * Update then polls those wrappers every frame to refresh the timer, scan readout, enemy attack
 * gauges, tap markers, tutorial overlay and evade button state. Game code pushes state in through
 * public methods such as SetTimeGauge, StartScan, SetPlayerLife, StartFighting,
 * OpenNegotiationWindow and the item popup openers, and reads choices back through
 * SelectItemButton and the IsOpen queries. Setup must supply the player before the first Update
 * after a successful Start, because Update dereferences it. Crime coefficients read from enemies
 * are divided by ten before they are displayed or banded into dominator modes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;


/// <summary>
/// The component relies on its camera and root GameObject fields being assigned in the inspector
/// before Start runs, since Start builds every panel wrapper from them.
/// </summary>
[AddComponentMenu("BCR/TPS/TPS_UI")]
public class BCR_TPS_UI : MonoBehaviour {
    /// <summary>
    /// Threshold that SetPlayerLife compares directly against the incoming life value. At or below
    /// it the pinch animation plays, and crossing it from above also raises the low-life support
    /// message.
    /// </summary>
    public float m_PinchRate = 0.25f; //ピンチ状態になる確率
    /// <summary>
    /// Both limit values are handed to UIBattleUpper.SetLimitTime once, in Start, so changing them
    /// later has no effect on the upper bar.
    /// </summary>
    public float m_LimitTime = 60f;         //制限時間の警告を出し始める時間
    public float m_LimitMessageTime = 30f;  //メッセージを出す時間
    /// <summary>
    /// Added per real-time second to m_scoreSyncTimer by UpdateScore. At 0.5 per second, a score
    /// set without sync takes 2 seconds to climb from 0 to 1 and count as fixed.
    /// </summary>
    private const float ScoreSyncSpeed = 1f / 2.0f;
    /// <summary>
    /// This field has no initializer, so it holds the int default of 0. As a result,
    /// GetCrimeCoefficient maps only an exact displayed value of 0 to the decomposer band.
    /// </summary>
    private readonly static int USE_DECOMPOSER_CRIMECOEFFICIENT;
    /// <summary>
    /// Band thresholds on the displayed crime coefficient, which is the enemy value divided by ten.
    /// The value 300 also decides whether negotiation is offered in ChangeNegotiationButton.
    /// </summary>
    private readonly static int USE_ELIMINATOR_CRIMECOEFFICIENT = 300;
    private readonly static int USE_PARALYZER_CRIMECOEFFICIENT = 200;

    /// <summary>
    /// UI camera: screen points computed with m_worldCamera are turned back into world positions
    /// with this camera, at depth 1, to place HUD markers over enemies.
    /// </summary>
    public Camera m_camera;
    /// <summary>
    /// Camera that renders the enemies. Lock-on positions are projected to screen space with it
    /// before being placed on the UI camera's plane.
    /// </summary>
    public Camera m_worldCamera;

    // アクティブなイベントの種類.
    private ControlEvent    m_controlEvent;    // コントロールイベント
    /// <summary>
    /// Aim adjustment from the last Moved touch while m_controlEvent is Aiming, returned by
    /// GetAimAdjustRate.
    /// </summary>
    private Vector2 m_aimAdjustRate;
    private Vector2 m_aimAdjustStartPos;
    /// <summary>
    /// Chooses the Scan event on touch begin and selects the divisor used for aim adjustment in
    /// ControlTouchMoved.
    /// </summary>
    private bool m_isSightHold;

    private BCR_TPS_Player m_player;            // プレイヤー.
    private BCR_TPS_PlayerCamera m_playerCamera; //プレイヤーのカメラ

    /// <summary>
    /// Runs from 0 to 1. Reaching 1 means the displayed score is fixed (see IsScoreFixed).
    /// </summary>
    private float m_scoreSyncTimer;
    /// <summary>
    /// Last dominator mode passed to ShootDominator. FullBattery uses it to refresh the bullet
    /// count for the eliminator and decomposer modes.
    /// </summary>
    private UIBattlePlayer.eDominator m_last_shoot;

    /// <summary>
    /// Texts for UIBattleItemUsePopup: the use-confirm and buy-confirm prompts, the buy details,
    /// the two result dialogs and the age check. The OpenXxx methods further down pass them in
    /// pairs of text and title.
    /// </summary>
    private readonly static string USEOPENTEXT = "ドミネーターのエネルギーが足りません。\n予備ドミネーターを使用しますか？";
    private readonly static string USEOPENTITLE = "使用確認";

    private readonly static string BUYCHECKOPENTEXT = "予備ドミネーターを所持していません。\n購入しますか？";
    private readonly static string BUYCHECKOPENTITLE = "購入確認";

    private readonly static string BUYTEXT = "アイテム説明";
    private readonly static string BUYTITLE = "購入確認";
    private readonly static string BUYUNIT = "個";
    /// <summary>
    /// Price shown by OpenBuyWindow. The buy flow itself is handled by the popup and GetBuyResult.
    /// </summary>
    private readonly static int BUYPRICE = 100;
    private readonly static string BUYICON = "ItemIconL_Dominator";
    private readonly static string BUYNAME = "SprLabel_keitaidomideita@sprite";

    private readonly static string RESULTTEXT = "予備ドミネーターに持ち替えました。";
    private readonly static string RESULTTITLE = "使用結果";
    private readonly static string RESULTCOUNT = "所持数";
    private readonly static string RESULTUNIT = "個";
    private readonly static string RESULTSPRITET = "ItemIconL_Dominator";

    private readonly static string RESULTTEXT2 = "購入しました。";
    private readonly static string RESULTTITLE2 = "購入結果";
    private readonly static string RESULTCOUNT2 = "所持数";
    private readonly static string RESULTUNIT2 = "個";
    private readonly static string RESULTSPRITET2 = "ItemIconL_Dominator";

    private readonly static string AGECHECKTEXT = "年齢によって、月内での購入金額に\n上限が設定されます。\n必ず正しい年齢を選んでください";
    private readonly static string AGECHECKTITLE = "あなたの年齢確認";
    private readonly static string BUTTONTEXT = "アイテム説明";
    private readonly static string BUTTONTITLE = "使用確認";
    private readonly static string BUTTONUNIT = "個";
    private readonly static string BUTTONICON = "ItemIconL_Dominator";
    private readonly static string BUTTONNAME = "SprLabel_keitaidomideita@sprite";
    /// <summary>
    /// Seconds the evade input stays blocked after an evade. Update counts this down only while
    /// neither the negotiation window nor the fighting window is open.
    /// </summary>
    private readonly static float EVADE_BLANK_TIME = 3.0f;

    /// <summary>
    /// Tutorial pages registered by InitBattleTutorialInfo. The suffix after the underscore is the
    /// page order within the tutorial with the same number.
    /// </summary>
    private readonly static string TUTO01_1 = "相手をタップすることで、[00e0ff]犯罪係数[-]測定\n(サイマティックスキャン)を開始する。";
    private readonly static string TUTO01_2 = "ドミネーターはシビュラシステムに\n割り込み処理を要請できるが、\n犯罪係数を割り出すには[00e0ff]若干時間を\n要する[-]ぞ。";

    private readonly static string TUTO02_1 = "上の数値が犯罪係数、\n下の数値がこちらの命中率を示している。\n[00e0ff]犯罪係数も命中率も、状況によって\n変化するぞ。[-]";
    private readonly static string TUTO02_2 = "犯罪係数が１００を超えていれば\n潜在犯だ。\nドミネーターで確実に執行しろ！\n";

    private readonly static string TUTO03_1 = "攻撃をするには、相手も前動作がある。\n[00e0ff]攻撃してくるタイミングを見計らって[-]、\n回避行動をとれ！";
    private readonly static string TUTO03_2 = "タイミングが合えば、\n[00e0ff]確実に避けることもできる[-]ぞ！";
    private readonly static string TUTO03_3 = "これが君のライフになる。\nゼロになった場合、そのミッションは、\n[00e0ff]サポートキャラクターが処理する[-]。";
    private readonly static string TUTO03_4 = "サポートキャラクターが処理した場合、\nその[00e0ff]ミッションは失敗[-]になる。\nゼロにしないよう気をつけることだ。";

    private readonly static string TUTO04_1 = "相手の犯罪係数が３００を超えた場合、\nドミネーターは[00e0ff]《エリミネーター》[-]となる。\nもはや、更生の余地はない。\n躊躇せず、執行しろ。";
    private readonly static string TUTO04_2 = "ただし、《エリミネーターモード》には\n[00e0ff]弾数制限[-]がある。\nこれがエリミネーターの残弾数だ。\n残弾が尽きれば、そこで終わりだ。";
    private readonly static string TUTO04_3 = "サポートキャラクターが後は処理して、\nその[00e0ff]ミッション[-]は失敗となる。\n無駄撃ちはするなよ。";
    private readonly static string TUTO04_4 = "だが、残弾が尽きても[00e0ff]《予備ドミネーター》[-]\nがあれば、最悪の事態は免れる。\n購入を選択肢の１つに入れておくのも\n良いかもしれないな。";

    private readonly static string TUTO05_1 = "相手に距離を詰められると\n[00e0ff]近接戦闘[-]となる。\n相手が攻撃してくるタイミングを\n見計らって、カウンターをたたきこめ！";
    private readonly static string TUTO05_2 = "タイミングよくカウンターを繰り出すと、\n[00e0ff]相手は暫く動けなくなる[-]。\nドミネーターを確実に当てるチャンスだ！";

    private readonly static string TUTO06_1 = "犯罪係数３００以上の潜在犯には、\n呼び掛けて[00e0ff]《交渉》[-]することができるぞ。";

    private readonly static string TUTO07_1 = "《交渉》は、失敗すれば、\n逆に潜在犯の[00e0ff]犯罪係数を上げかねない[-]。\n諸刃の剣ではあるが、ドミネーターの\nバッテリーの節約には重要な要素だ。";

    private readonly static string TUTO08_1 = "[00e0ff]複数の相手を同時に対処[-]しなければ\nならないこともある。\n状況を見極めて的確な判断をしろ。";
    private readonly static string TUTO08_2 = "以上で俺からの助言は終わりだ。\n君が一日も早く一人前の\n監視官になることを願っているぞ。";


    /// <summary>
    /// Last button reported by the item popup. It is set to MAX in Start and stays MAX until
    /// OnClickUIItemUsePopup records a press, so callers can poll it to see which choice was made.
    /// </summary>
    public UIBattleItemUsePopup.eButton SelectItemButton
    {
        get { return m_JustSelectItemButton; }
    }

    public bool SelectBuyItemButton()
    {
        // Delegates to the popup's own record of whether the buy went through.
        return m_UIItemUsePopup.GetBuyResult();
    }

    private void Awake()
    {
        // Runs before Start. UpdateZoneGuide returns early only when the move point count is zero
        // or less, and 1 is passed here.
        CreateZoneGuide();

    }

    public void StartExceptionPopup(string e)
    {
        // Shows a fixed error text with a single button and auto close. Closing calls
        // StartExceptionPopupCloseCallback, which opens this popup again, so it stays on screen
        // while Update keeps time frozen.
        Evac_PopupWindowGeneral window = Singleton<Evac_PopupWindowCommunicationManager>.Instance.Open(
        1, null, StartExceptionPopupCloseCallback) as Evac_PopupWindowGeneral;
        window.SetTitleLabel("Error", "");
        window.SetMessageLabel("バトルパートの初期化に失敗しました。"
            + "\n"
            + "\n端末のメモリが不足している可能性があります。"
            + "\n他に使用中のアプリを終了して、"
            + "\n時間をおいて再起動してください。");
        window.SetButtonLabel(0, "ERROR");
        window.enableAutoClose = true;
        window.EnableBgEvent(false);

    }

    public void StartExceptionPopupCloseCallback(Evac_PopupWindow window)
    {
        // 終了はできないので、再度ポップアップを開く。
        StartExceptionPopup(string.Empty);
    }

    /// <summary>
    /// Builds all panel wrappers and wires their events. Every step is inside the try block, so a
    /// failure anywhere leaves m_IsFinishStart false; Update then freezes time and the error popup
    /// loops.
    /// </summary>
    private void Start()
    {
        m_IsFinishStart = false;
        try
        {
            m_controlEvent = ControlEvent.None;

            // Passing true makes the score count as fixed immediately, so UpdateScore does nothing
            // until SetScore is called with false.
            this.SetScore(0, true);
            ResetCombo();

            this.m_UIPlayer = m_BattlePlayer_root.GetComponent<UIBattlePlayer>();
            // Player button presses such as evade, shoot and lock-on arrive in OnClickUIPlayer
            // through this handler.
            this.m_UIPlayer.ButtonClickHandler += this.OnClickUIPlayer;

            // Pool-backed manager for enemy attack gauges. SetTimeGauge takes entries from it, and
            // the update and game-over paths hand them back with ReturnUI.
            this.m_UIEnemyManager = new UIBattleEnemyManager(3, m_BattleEnemyManager_root, m_UIEnemy);

            this.m_UIFighting = new UIBattleFighting(this.m_BattleFighting_root);
            // The fighting and negotiation panels start hidden. Their UIActive flags later decide
            // which HUD pieces Update hides.
            this.m_UIFighting.UIActive = false;
            this.m_UIFighting.ButtonClickHandler += this.OnClickUIFighting;

            this.m_UINegotiation = new UIBattleNegotiation(this.m_BattleNegotiation_root);
            this.m_UINegotiation.UIActive = false;
            this.m_UINegotiation.ButtonClickHandler += this.OnClickUINegotiation;
            // EndDispNegoResult runs once the result effect of a negotiation command has finished,
            // and re-enables the evade area.
            this.m_UINegotiation.EndDispResultHandler += this.EndDispNegoResult;

            this.m_UIBattleUpper = new UIBattleUpper(this.m_BattleUpper_root, 0);
            this.m_UIBattleUpper.SetTimeLabel(BCR_TPS_Manager.Instance.GetLimitTime());
            this.m_UIBattleUpper.SetLimitTime(this.m_LimitTime, this.m_LimitMessageTime);

            this.m_UIItemUsePopup = new UIBattleItemUsePopup(this.m_BattleItemUse_root, this.m_BattleMenuBg_root);
            this.m_UIItemUsePopup.ButtonClickHandler += this.OnClickUIItemUsePopup;

            this.m_UIMenuPopup = new UIBattleMenuPopup(this.m_BattleMenu_root, this.m_BattleMenuBg_root);

            // Two shot-mode views: m_ScanEnemy shows an in-progress cymatic scan and the
            // coefficient reveal for StartScan's target, and m_ScanedEnemy marks a locked-on
            // target that has already been scanned.
            this.m_ScanEnemy = new UIBattleShotMode(this.m_BattleShot_root, false);
            m_ScanEnemy.CymaticScanUIActive = false;
            this.m_ScanEnemy.CrimeCoefficientUIActive = false;
            this.m_ScanEnemy.Enemy = null;

            this.m_ScanedEnemy = new UIBattleShotMode(this.m_BattleScaned_root, true);
            this.m_ScanedEnemy.Scaned();
            m_ScanedEnemy.CymaticScanUIActive = true;
            this.m_ScanedEnemy.SetActiveScan(false);
            this.m_ScanedEnemy.Enemy = null;

            // Lock-on marker placed over the player's current target by UpdateEnemyTarget.
            this.m_EnemyTarget = new UIBattleEnemyTarget(this.m_BattleEnemyTarget_root);
            this.m_EnemyTarget.UIActive = false;

            this.m_UIShotAnimation = new UIBattleShotAnimation(this.m_BattleParalyser_root, this.m_BattleEliminator_root, this.m_BattleDecomposer_root);

            this.m_UIPinchAnimation = new UIBattlePinchAnimation(m_BattlePinch_root);

            // Pool-backed manager for the tap prompts over enemies, used by SetTapTarget and
            // UpdateTapTargetList.
            this.m_UITapTargetManager = new UIBattleTapTargetManager(3, m_BattleTap_root, m_UITapTarget);

            this.m_UISceneMask = new UIBattleSceneMask(this.m_BattleMask_root);

            this.m_UITutorial = new UIBattleTutorial(this.m_BattleTuto_root);

            // MAX stands for no item popup choice made yet.
            this.m_JustSelectItemButton = UIBattleItemUsePopup.eButton.MAX;
            this.m_IsGameOver = false;

            m_UIConversion = new UiBattleConversion();

            // Must run before any StartBattleTutorial call, which indexes into the list filled
            // here.
            InitBattleTutorialInfo();

            // Set last, so it becomes true only when every step above succeeded.
            m_IsFinishStart = true;

        }
        catch(Exception e)
        {
            // Shows the looping error popup and queues the exception text as a log entry.
            StartExceptionPopup(e.ToString());
            Singleton<GlobalDataManager>.Instance.DelaySendLog("BCR_TPS_UI.Start Exception", e.ToString());
        }
    }

    /// <summary>
    /// Per-frame driver. It returns early while Start has not completed, plays the opening
    /// animation once, advances each panel wrapper and then settles the evade button colliders. It
    /// dereferences m_player, so Setup must have run by the first frame after Start succeeds.
    /// </summary>
    private void Update()
    {
        if(m_IsFinishStart == false)
        {
            // With timeScale at 0, scaled-time gameplay stops as long as initialization has not
            // finished.
            Time.timeScale = 0.0f;
            return;
        }

        // The opening animation is started from the first complete Update rather than from Start.
        if(initFlag == false)
        {
            PlayGameStartAnimation(UiBattleConversion.eUIobject.START);

            initFlag = true;
        }

        // The UI refresh steps run in a fixed order each frame. The evade logic below reads
        // m_EnemyGaugeList after UpdateEnemyGaugeList has removed dead enemies from it.
        UpdatePlayBonusNotice();
        UpdateScore();

        if (this.m_UIPlayer != null)
            this.m_UIPlayer.update();
        if (m_UIFighting != null)
            m_UIFighting.Update();
        if (m_UINegotiation != null)
            m_UINegotiation.Update();
        if (m_UIItemUsePopup != null)
            m_UIItemUsePopup.Update();
        if (m_UIShotAnimation != null)
            m_UIShotAnimation.Update();
        //更新系


        UpdateUpper();
        UpdateMenuPopup();
        UpdateScan();
        UpdateEnemyTarget();
        UpdateEnemyGaugeList();
        UpdateTapTargetList();
        UpdateScaned();
        UpdateBattleTutorial();
        ChangeNegotiationTarget();
        //表示物更新系

        bool aIs_visible_evade = (this.m_EnemyGaugeList.Count > 0) ? true : false;
        // The evade button is visible only while at least one enemy attack gauge exists.
        this.m_UIPlayer.SetVisibleEvade( aIs_visible_evade );

        // The dominator display is refreshed only while the player's lock-on target has been
        // scanned.
        if (this.m_player.IsLockOnTargetIsScaned() == true)
        {
            this.m_UIPlayer.UpdateDominator();
        }

        bool aIsNegotiationOpen = IsOpenNegotiationWindow();
        bool aIsFightingOpen = IsOpenFightingWindow();

        // The evade area collider is re-enabled every frame when no window is open. The blank
        // timer branch below can turn it off again within the same frame.
        if ( aIsNegotiationOpen == false && aIsFightingOpen == false )
        {
            this.m_UIPlayer.SetEvadeBlankButtonCollider(true);
        }

        // During the post-evade blank the collider is held off. The timer pauses while a
        // negotiation or fighting window is open, so the 3 seconds count only during normal play.
        if (this.m_EvadeBlankTimer > 0.0f)
        {
            this.m_UIPlayer.SetEvadeBlankButtonCollider(false);
            //交渉中だったら、時間を加算しないようにしました
            if ( aIsNegotiationOpen == false && aIsFightingOpen == false )
            {
                this.m_EvadeBlankTimer -= Time.deltaTime;
            }
        }
        else
        {
            if ( aIsNegotiationOpen == false && aIsFightingOpen == false )
            {
                // Once the blank is over, the evade button collider is enabled only if some gauge
                // with a live enemy reports IsMoveGauge. For example, if two gauges exist and only
                // the second is moving, the loop stops there and enables it.
                bool is_pressed_evasion = false;

                for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
                {
                    BCR_TPS_Enemy aEnemy_inst = this.m_EnemyGaugeList[i].Enemy;

                    if ( aEnemy_inst == null )
                    {
                        continue;
                    }

                    if ( this.m_EnemyGaugeList[i].IsMoveGauge() )
                    {
                        is_pressed_evasion = true;
                        break;
                    }
                }

                this.m_UIPlayer.SetEvadeButtonCollider(is_pressed_evasion);

            }
        }

        // Animation is updated last, after all collider and visibility changes of this frame.
        this.m_UIPlayer.UpdateAnimation();
    }

    private void LateUpdate()
    {
    }

    public void SetActive(bool a_isActive)
    {
        this.gameObject.SetActive(a_isActive);
    }

    public void SetDeadFlag(bool a_isDead)
    {
    }

    public void SwitchResultMode(bool a_isActive)
    {
        // While result mode is active the popup root is hidden, and it is shown again when result
        // mode is turned off.
        this.m_popupRoot.gameObject.SetActive(!a_isActive);
    }

    public void SetEquipWeapon(int a_weaponIdx)
    {
        this.UpdateWeaponTab();
    }

    private void UpdateWeaponTab()
    {
    }

    public int GetEquipWeapon()
    {
        return 0; 
    }
    public int GetSelectWeapon()
    {
        return 0;
    }

    /// <summary>
    /// Stores the player, fetches its camera for evade animations and pushes player stats, the
    /// support character and the sub-dominator count into the player panel. Update needs m_player,
    /// so this call must come before play begins.
    /// </summary>
    public void Setup(BCR_TPS_Player a_player)
    {
        this.m_player = a_player;
        this.m_playerCamera = BCR_TPS_Camera.GetPlayerCamera();
        this.ResetPlayBonusNotice();


        if(this.m_UIPlayer != null){
            this.m_UIPlayer.SetPlayerParameter( m_player.getBodyCoefficient(), m_player.getInteligenceCoefficient(), m_player.getMentalCoefficient() );
            // The support character id is converted to an index before it is passed to the player
            // panel.
            int aSupportCharId = PSY_CommonUtility.SafeCharacterIdToIndex(Singleton<MissionDataManager>.Instance.Core.SupportCharacterId);
            this.m_UIPlayer.SetSupportCharacter(aSupportCharId);

            // The count held for item 1003 is the same number OpenUseItemDone1Window,
            // OpenBuyItemDoneWindow and OpenSupplyGunEnergyWindow2 read for their popups.
            this.m_UIPlayer.SetSubDominatorNum(Singleton<ItemDataManager>.Instance.GetUserItemNum(1003));
        }
    }

    public void EntryReward(List<BCR_TPS_Reward> a_rewardList)
    {
    }


    public BCR_TPS_UIReward GetRewardPanel()
    {
        return null;
    }

    /// <summary>
    /// Dispatches a touch by phase and reports the resulting event through a_event. The return
    /// value says whether the UI consumed the touch. Began, Moved and Ended update m_controlEvent
    /// through their helpers, and Stationary clears it while still consuming the touch.
    /// </summary>
    public bool Control(BCR_TPS_Input.Touch a_touch, out ControlEvent a_event)
    {
        bool is_consume_touch = false;

        switch (a_touch.phase)
        {
            case TouchPhase.Began:
                is_consume_touch = this.ControlTouchBegan(a_touch);
                break;
            case TouchPhase.Stationary:
                is_consume_touch = true;
                this.m_controlEvent = ControlEvent.None;
                break;
            case TouchPhase.Moved:
                is_consume_touch = this.ControlTouchMoved(a_touch);
                break;
            case TouchPhase.Ended:
            case TouchPhase.Canceled:
                is_consume_touch = this.ControlTouchEnded(a_touch);
                break;
        }

        // The output is whatever the phase handler left in m_controlEvent, including events
        // carried over from earlier touches.
        a_event = this.m_controlEvent;

        return is_consume_touch;
    }

    private bool ControlTouchBegan(BCR_TPS_Input.Touch a_touch)
    {
        // The touch is consumed and turned into a Scan request only while the sight is held;
        // otherwise the touch is passed on with no event.
        bool is_consume_touch = true;

                is_consume_touch = true;
                if (this.m_isSightHold == true)
                {
                    this.m_controlEvent = ControlEvent.Scan;
                }
                else
                {
                    this.m_controlEvent = ControlEvent.None;
                    is_consume_touch = false;
                }

        return is_consume_touch;
    }

    /// <summary>
    /// Moved touches never count as consumed. While Aiming, the offset from m_aimAdjustStartPos
    /// becomes the aim rate, and a swipe cancels the auto-aim and pause holds.
    /// </summary>
    private bool ControlTouchMoved(BCR_TPS_Input.Touch a_touch)
    {
        if (this.m_controlEvent == ControlEvent.None)
        {
            return false;
        }


        switch (this.m_controlEvent)
        {
            case ControlEvent.Shooting:
                this.m_controlEvent = ControlEvent.None;
                break;

            case ControlEvent.Aiming:
                if (this.m_isSightHold == true)
                {
                    // With the sight held, the offset is scaled by screen width; for example, a
                    // 108-pixel drag on a 1080-pixel-wide screen gives 0.1. Without the hold the
                    // divisor is a fixed 256, so the same drag gives about 0.42.
                    this.m_aimAdjustRate = (a_touch.position - this.m_aimAdjustStartPos) / (float)Screen.width;
                }
                else
                {
                    this.m_aimAdjustRate = (a_touch.position - this.m_aimAdjustStartPos) / 256.0f;
                }
                break;

            case ControlEvent.ReloadPanelHold:
                break;

            case ControlEvent.AutoAimHold:
                // Swiping away from the auto-aim or pause control turns the hold into None, so
                // releasing the touch later triggers nothing.
                if (BCR_TPS_Input.IsSwipe( 0 ) == true)
                {
                    this.m_controlEvent = ControlEvent.None;
                }

                break;

            case ControlEvent.PauseButtonHold:
                if (BCR_TPS_Input.IsSwipe( 0 ) == true)
                {
                    this.m_controlEvent = ControlEvent.None;
                }
                break;
        }

        return false;
    }



	/// <summary>
	/// Turns a hold into its action when the touch is released: reload hold becomes Reload,
	/// auto-aim hold becomes AutoAim and pause hold becomes Pause. Shooting, Aiming and any other
	/// event are cleared. It never reports the touch as consumed.
	/// </summary>
	private bool ControlTouchEnded(BCR_TPS_Input.Touch a_touch)
    {
        if (this.m_controlEvent == ControlEvent.None)
        {
            return false;
        }

        switch (this.m_controlEvent)
        {
            case ControlEvent.Shooting:
            case ControlEvent.Aiming:
                this.m_controlEvent = ControlEvent.None;
                break;

            case ControlEvent.WeaponPanelHold:
                this.m_controlEvent = ControlEvent.None;
                break;

            case ControlEvent.ReloadPanelHold:
                // FlickReloadPanel is called after the event is set, so the caller sees Reload for
                // this release.
                this.m_controlEvent = ControlEvent.Reload;
                this.FlickReloadPanel();
                break;

            case ControlEvent.AutoAimHold:
                this.m_controlEvent = ControlEvent.AutoAim;
                break;

            case ControlEvent.PauseButtonHold:
                this.m_controlEvent = ControlEvent.Pause;
                break;

            default:
                this.m_controlEvent = ControlEvent.None;
                break;
        }

        return false;
    }




    public void SetWeaponChangeEnable(bool a_isEnable)
    {
    }

    public Vector2 GetAimAdjustRate()
    {
        // Holds the value from the last Aiming move; it is not reset when the touch ends.
        return this.m_aimAdjustRate;
    }

    private void UpdateBulletNum(BCR_TPS_SoldierWeapon a_weapon)
    {
    }

    private float CalcReloadPanelSlideRate()
    {
        return 1.0f;
    }

    private void BackReloadPanel()
    {
    }

    public void FlickReloadPanel()
    {

    }

    public void NoticePlayBonus(BCR_TPS_UIBonusIcon.BonusType a_playBonusType)
    {
    }


    public void NoticeGameClearBonus(BCR_TPS_ClearBonus a_clearBonus, float a_displayTime, float a_delayTime)
    {
    }


    public bool IsPlayBonusNoticeEnd()
    {
        return true;
    }

    private void UpdatePlayBonusNotice()
    {
    }

    public void ResetPlayBonusNotice()
    {
    }

    public void SetComboEffectiveTime(float a_normalizedTime)
    {
    }

    public void SetComboCount(int a_comboCount)
    {
    }

    public void ResetCombo()
    {
    }

    public void SetScore(int a_score, bool a_isSync)
    {
        // Only the sync flag changes state here. True marks the score fixed at once, and false
        // restarts the 2-second sync in UpdateScore.
        if (a_isSync == true)
        {
            this.m_scoreSyncTimer = 1.0f;
        }
        else
        {
            this.m_scoreSyncTimer = 0.0f;
        }

    }

    public bool IsScoreFixed()
    {
        // Fixed means the sync timer has reached 1, the value UpdateScore clamps to.
        return (this.m_scoreSyncTimer >= 1.0f);
    }

    private void UpdateScore()
    {
        if (this.IsScoreFixed() == true)
        {
            return;
        }

        // Uses real delta time, so the sync still advances when timeScale is 0. For example,
        // starting from 0 it reaches 0.5 after 1 second and is clamped to 1 after 2 seconds.
        this.m_scoreSyncTimer = Mathf.Clamp01(this.m_scoreSyncTimer + BCR_TPS_UI.ScoreSyncSpeed * BCR_TPS_Time.GetRealDeltaTime());
    }

    private void CreateZoneGuide()
    {
        // Called from Awake with one move point and a player point of 0.
        this.UpdateZoneGuide(1, 0.0f);
    }


    public void UpdateZoneGuide(int a_movePointNum, float a_playerPoint)
    {
        if (a_movePointNum <= 0)
        {

            return;
        }


    }


    public void SetAutoAimEnable(bool a_isEnable)
    {
    }

    public void SetAutoAim(bool a_isAutoAim)
    {
    }

    /// <summary>
    /// The same transform that SwitchResultMode shows and hides.
    /// </summary>
    public Transform GetPopupRoot()
    {
        return this.m_popupRoot;
    }

   #region NewUITest
    /// <summary>
    /// Prefabs handed to the enemy gauge and tap target managers in Start.
    /// </summary>
    public GameObject m_UIEnemy;
    public GameObject m_UITapTarget;

    /// <summary>
    /// Active enemy gauges and tap prompts, with at most one entry per enemy. SetTimeGauge and
    /// SetTapTarget check for duplicates before adding, and the update loops remove entries for
    /// dead enemies or after game over.
    /// </summary>
    List<UIBattleEnemy> m_EnemyGaugeList = new List<UIBattleEnemy>();
    List<UIBattleTapTarget> m_TapTargetList = new List<UIBattleTapTarget>();

    /// <summary>
    /// Root hidden by SwitchResultMode during the result screen.
    /// </summary>
    public Transform m_popupRoot;


    private UIBattlePlayer m_UIPlayer; //プレイヤー



    private UIBattleEnemyManager m_UIEnemyManager; //敵


    UIBattleFighting m_UIFighting;  // 格闘


    private UIBattleNegotiation m_UINegotiation; // 交渉

    private UIBattleUpper m_UIBattleUpper;

    private UIBattleMenuPopup m_UIMenuPopup;

    UIBattleItemUsePopup.eButton m_JustSelectItemButton = UIBattleItemUsePopup.eButton.MAX;

    private UIBattleItemUsePopup m_UIItemUsePopup;

    private UIBattleShotAnimation m_UIShotAnimation;

    private UIBattlePinchAnimation m_UIPinchAnimation;

    private UIBattleTapTargetManager m_UITapTargetManager;

    private UIBattleSceneMask m_UISceneMask;

    private UIBattleTutorial m_UITutorial;

    public UiBattleConversion m_UIConversion;

    /// <summary>
    /// Set by the first complete Update so that PlayGameStartAnimation runs only once.
    /// </summary>
    private bool initFlag = false;

    private UIBattleShotMode m_ScanEnemy;
    private UIBattleShotMode m_ScanedEnemy;


    private UIBattleEnemyTarget m_EnemyTarget;  //ターゲット

    /// <summary>
    /// Seconds since the scan reached its scanned state. UpdateScan shows the completed gauge until
    /// this reaches 0.5 and then swaps to the coefficient display.
    /// </summary>
    float m_ScanDispTimer = 0;
    /// <summary>
    /// Guards the one-time coefficient reveal in UpdateScan. StartScan resets it for each new scan.
    /// </summary>
    bool m_IsFinishScan = false;

    public GameObject m_BattleUpper_root;

    public GameObject m_BattleTuto_root;

    public GameObject m_BattleTap_root;
    public GameObject m_BattleScaned_root;
    public GameObject m_BattleShot_root;

    public GameObject m_BattleParalyser_root;
    public GameObject m_BattleEliminator_root;
    public GameObject m_BattleDecomposer_root;
    public GameObject m_BattleMask_root;

    public GameObject m_BattlePlayer_root;
    public GameObject m_BattleDecoration_root;

    public GameObject m_BattlePinch_root;

    public GameObject m_BattleNegotiation_root;

    public GameObject m_BattleMenu_root;

    public GameObject m_BattleMenuBg_root;

    public GameObject m_BattleItemUse_root;

    public GameObject m_BattleFighting_root;

    public GameObject m_BattleEnemyTarget_root;

    public GameObject m_BattleEnemyManager_root;

    /// <summary>
    /// Enemy total from SetEnemyNum, and the number of gauges removed by UpdateEnemyGaugeList. The
    /// upper bar shows the total minus removed against the total.
    /// </summary>
    int m_EnemyNum = 0;
    int m_DeadEnemyNum = 0;

    /// <summary>
    /// Set by GameOverUI. After that, the gauge and tap target updates remove their remaining
    /// entries and the timer label stops updating.
    /// </summary>
    bool m_IsGameOver = false;

    /// <summary>
    /// Post-evade lockout time in seconds. It is set to EVADE_BLANK_TIME on each evade and counted
    /// down in Update.
    /// </summary>
    float m_EvadeBlankTimer = 0;

    /// <summary>
    /// Read by Update to decide whether to freeze time. It is true only after Start has completed
    /// without an exception.
    /// </summary>
    bool m_IsFinishStart = false;

    /// <summary>
    /// This field has no initializer, so every tutorial page gets a message z position of 0.
    /// </summary>
    static readonly float TUTOMESSZPOS;


    //チュートリアル用データ
    public class BattleTutoMess
    {
        /// <summary>
        /// Passed to UIBattleTutorial.StartMessage along with the first page's text and position.
        /// </summary>
        public bool bRflag;     //右から左
        public bool bMask;
        /// <summary>
        /// UI elements to mask around. A value of MAX in obj2 means the page has no second mask.
        /// </summary>
        public UIBattleTutorial.eGameObject obj1;
        public UIBattleTutorial.eGameObject obj2;

        //表示するゲームオブジェクトと文章
        public string Message;
        /// <summary>
        /// A y value of 1000 or more works as a marker: for TapIconPosition it means no tap icon,
        /// and for the mask positions it means DispMask is called without an explicit position.
        /// </summary>
        public Vector3 MessagePosition = new Vector3();
        public Vector3 TapIconPosition = new Vector3();
        public Vector3 MaskPosition1 = new Vector3();
        public Vector3 MaskPosition2 = new Vector3();
    }

    /// <summary>
    /// Tutorial identifiers. StartBattleTutorial uses the integer value of an id as an index into
    /// m_battleTutorialInfo, whose order comes from the first registration of each id.
    /// </summary>
    public enum BattleTutoId
    {
        None,
        TUTO01,
        TUTO02,
        TUTO03,
        TUTO04,
        TUTO05,
        TUTO06,
        TUTO07,
        TUTO08
    }

    /// <summary>
    /// One tutorial: its id and its pages in display order.
    /// </summary>
    public class BattleTutorialInfo
    {
        public BattleTutoId id;
        public List<BattleTutoMess> MessageInfo;
    }

    /// <summary>
    /// Appends one page to the tutorial with the given id, creating the tutorial entry on first
    /// use. A new id is appended to the end of m_battleTutorialInfo, so list order follows the
    /// order of the first calls. The page's message x is always 0, and its z comes from
    /// TUTOMESSZPOS.
    /// </summary>
    private void AddBattleTutorialInfo(BattleTutoId in_id, bool in_LR, UIBattleTutorial.eGameObject obj1, UIBattleTutorial.eGameObject obj2, string in_message, float messYpos, Vector3 in_iconpos,
                                        Vector3 in_maskpos1, Vector3 in_maskpos2)
    {

        bool bset = false;
        //既に登録されていたら
        foreach (var it in m_battleTutorialInfo)
        {
            // At most one entry per id exists, so the page is added to the first match and the
            // loop ends there.
            if (it.id == in_id)
            {
                bset = true;
                BattleTutoMess mess = new BattleTutoMess();
                mess.Message = in_message;
                mess.MessagePosition.x = 0;
                mess.MessagePosition.y = messYpos;
                mess.MessagePosition.z = TUTOMESSZPOS;

                mess.TapIconPosition = in_iconpos;

                mess.MaskPosition1 = in_maskpos1;
                mess.MaskPosition2 = in_maskpos2;

                mess.obj1 = obj1;
                mess.obj2 = obj2;

                mess.bRflag = in_LR;
                it.MessageInfo.Add(mess);
                break;
            }
        }

        // まだ無ければ追加
        if (false == bset)
        {
            BattleTutorialInfo i = new BattleTutorialInfo();
            i.MessageInfo = new List<BattleTutoMess>();
            BattleTutoMess mess = new BattleTutoMess();
            mess.Message = in_message;
            mess.MessagePosition.x = 0;
            mess.MessagePosition.y = messYpos;
            mess.MessagePosition.z = TUTOMESSZPOS;
            mess.TapIconPosition = in_iconpos;

            mess.MaskPosition1 = in_maskpos1;
            mess.MaskPosition2 = in_maskpos2;

            mess.obj1 = obj1;
            mess.obj2 = obj2;

            mess.bRflag = in_LR;
            i.id = in_id;
            i.MessageInfo.Add(mess);

            m_battleTutorialInfo.Add(i);
        }
    }

    /// <summary>
    /// Registers eight tutorials, with 2, 2, 4, 4, 2, 1, 1 and 2 pages in that order. Positions
    /// with y set to 1000 use the marker rule of BattleTutoMess to suppress the tap icon or to use
    /// the default mask placement.
    /// </summary>
    private void InitBattleTutorialInfo()
    {
        //敵をスターとするタッチ

        AddBattleTutorialInfo(BattleTutoId.TUTO01, true, UIBattleTutorial.eGameObject.ENEMY_1, UIBattleTutorial.eGameObject.MAX, TUTO01_1, -280, new Vector3(30f, 30f, -5), new Vector3(50f, 0f, -5), new Vector3());

        AddBattleTutorialInfo(BattleTutoId.TUTO01, true, UIBattleTutorial.eGameObject.ENEMY_1, UIBattleTutorial.eGameObject.MAX, TUTO01_2, -280, new Vector3(30f, 30f, -5), new Vector3(50f, 0f, -5), new Vector3());

        //犯罪係数と命中率

        AddBattleTutorialInfo(BattleTutoId.TUTO02, true, UIBattleTutorial.eGameObject.ENEMY_GAUGE, UIBattleTutorial.eGameObject.MAX, TUTO02_1, -100, new Vector3(-40f, 1000f, 0), new Vector3(-35f, 145, -60f), new Vector3());

        // Here the mask position y is 1000, so the dominator button mask is drawn at its default
        // position, while the tap icon at y -360 is shown.
        AddBattleTutorialInfo(BattleTutoId.TUTO02, true, UIBattleTutorial.eGameObject.DOMINATOR_BTN, UIBattleTutorial.eGameObject.MAX, TUTO02_2, -100, new Vector3(20f, -360f, -5), new Vector3(0, 1000, 0), new Vector3());


        //ライフ

        AddBattleTutorialInfo(BattleTutoId.TUTO03, true, UIBattleTutorial.eGameObject.EVADE_BTN, UIBattleTutorial.eGameObject.ENEMY_GAUGE, TUTO03_1, -30, new Vector3(20f, -200, -5), new Vector3(0,1000,0), new Vector3(-60,140,-5));
        AddBattleTutorialInfo(BattleTutoId.TUTO03, true, UIBattleTutorial.eGameObject.EVADE_BTN, UIBattleTutorial.eGameObject.ENEMY_GAUGE, TUTO03_2, -30, new Vector3(20f, -200, -5),  new Vector3(0, 1000, 0), new Vector3(-60, 140, -5));
        AddBattleTutorialInfo(BattleTutoId.TUTO03, true, UIBattleTutorial.eGameObject.LIFE_GAUGE, UIBattleTutorial.eGameObject.MAX, TUTO03_3, -30, new Vector3(0, 1000, 0),new Vector3(0, 1000, 0),new Vector3());
        AddBattleTutorialInfo(BattleTutoId.TUTO03, true, UIBattleTutorial.eGameObject.LIFE_GAUGE, UIBattleTutorial.eGameObject.MAX, TUTO03_4, -30, new Vector3(0, 1000, 0),new Vector3(0, 1000, 0),new Vector3());

        //エリミネーター

        AddBattleTutorialInfo(BattleTutoId.TUTO04, true, UIBattleTutorial.eGameObject.CRIME_COEFFICIENT, UIBattleTutorial.eGameObject.MAX, TUTO04_1, -100, new Vector3(0, 1000, 0), new Vector3(-174, 165, -60f),new Vector3());
        AddBattleTutorialInfo(BattleTutoId.TUTO04, true, UIBattleTutorial.eGameObject.ELIMINATOR_GAUGE, UIBattleTutorial.eGameObject.MAX, TUTO04_2, -100, new Vector3(0, 1000, 0),new Vector3(0, 1000, 0), new Vector3());
        AddBattleTutorialInfo(BattleTutoId.TUTO04, true, UIBattleTutorial.eGameObject.ELIMINATOR_GAUGE, UIBattleTutorial.eGameObject.MAX, TUTO04_3, -100, new Vector3(0, 1000, 0),new Vector3(0,1000,0),new Vector3());
        AddBattleTutorialInfo(BattleTutoId.TUTO04, true, UIBattleTutorial.eGameObject.SUB_DOMINATOR, UIBattleTutorial.eGameObject.MAX, TUTO04_4, -100, new Vector3(0, 1000, 0),new Vector3(0,1000,0),new Vector3());

        //ブロー

        AddBattleTutorialInfo(BattleTutoId.TUTO05, true, UIBattleTutorial.eGameObject.BLOW_BTN, UIBattleTutorial.eGameObject.MAX, TUTO05_1, 328, new Vector3(18, -365, -5), new Vector3(0, 1000, 0), new Vector3());
        AddBattleTutorialInfo(BattleTutoId.TUTO05, true, UIBattleTutorial.eGameObject.BLOW_BTN, UIBattleTutorial.eGameObject.MAX, TUTO05_2, 328, new Vector3(18, -365, -5), new Vector3(0, 1000, 0), new Vector3());

        //交渉

        AddBattleTutorialInfo(BattleTutoId.TUTO06, true, UIBattleTutorial.eGameObject.NEGO_BTN, UIBattleTutorial.eGameObject.MAX, TUTO06_1, -100, new Vector3(-221, -415, -5), new Vector3(0, 1000, 0), new Vector3());

        AddBattleTutorialInfo(BattleTutoId.TUTO07, true, UIBattleTutorial.eGameObject.NEGO_COMMAND, UIBattleTutorial.eGameObject.MAX, TUTO07_1, -240, new Vector3(0, 85, -5), new Vector3(0, 1000, 0), new Vector3());

        //複数の敵混戦
        AddBattleTutorialInfo(BattleTutoId.TUTO08, true, UIBattleTutorial.eGameObject.ENEMY_1, UIBattleTutorial.eGameObject.ENEMY_2, TUTO08_1, -280, new Vector3(0, 60, -5), new Vector3(-100, 0, -5), new Vector3(100, 0, -5));

        AddBattleTutorialInfo(BattleTutoId.TUTO08, true, UIBattleTutorial.eGameObject.ENEMY_1, UIBattleTutorial.eGameObject.ENEMY_2, TUTO08_2, -280, new Vector3(0, 60, -5), new Vector3(-100, 0, -5), new Vector3(100, 0, -5));

    }

    //表示するオブジェクトを登録する
    public void StartBattleTutorial(BattleTutoId tutoIndex, int in_delay = 0)
    {
        // Activates a tutorial. UpdateBattleTutorial then picks it up in the Start state. The
        // lookup is by list position equal to the enum's integer value, so the list must already
        // have been filled by InitBattleTutorialInfo.
        m_activeTutorial = m_battleTutorialInfo[(int)tutoIndex];
        m_battleTutorialState = BattleTutorialState.Start;
        m_tutoMessIndex = 0;
        m_tutorialIndex = (int)tutoIndex;
        // UpdateBattleTutorial reduces this by one per frame, so the delay is counted in frames. A
        // delay of 0 or 1 shows the first page on the next Update.
        m_tutorialDelay = in_delay;

    }

    public bool IsTutorialEnd()
    {
        // Also true before any tutorial has been started, since both fields begin in their idle
        // values.
        return m_activeTutorial == null && m_battleTutorialState == BattleTutorialState.None;
    }

    private List<BattleTutorialInfo> m_battleTutorialInfo = new List<BattleTutorialInfo>();

    /// <summary>
    /// Also written by StartBattleTutorial. The End state of the tutorial reads it to choose the
    /// touch limit object.
    /// </summary>
    public int TutorialIndex
    {
        get
        {
            return m_tutorialIndex;
        }
        set
        {
            m_tutorialIndex = value;
        }
    }

    /// <summary>
    /// Hold events (suffix Hold) are set while a control is pressed and become their action events
    /// (Reload, AutoAim, Pause) in ControlTouchEnded.
    /// </summary>
    public enum ControlEvent
    {
        None,
        Shooting,   // 射撃中.
        Aiming,     // 射撃中、カメラの微調整をするフリック中.
        WeaponPanelHold,    // 武器パネルを押し中.
        WeaponPanelSwipe,   // 武器パネルを切り替えたい時のスワイプ中.
        ReloadPanelHold,    // リロードパネルを押し中.
        Reload,   // リロードしたい時.
        WeaponChange,       // 武器切り替えしたい時.
        WeaponChangeDisable, // パネルは押されているが、武器切り替え出来ない時
        AutoAimHold,        // オートエイム↔レーザーパネルを押し中.
        AutoAim,        // オートエイムしたいとき.
        PauseButtonHold,    // ポーズボタン押し中.
        Pause,              // ポーズしたいとき.
        Scan,         // サイマティックスキャン.
    }

    int m_tutoMessIndex = 0;
    int m_tutorialIndex;

    /// <summary>
    /// Frame countdown before the active tutorial starts to display.
    /// </summary>
    int m_tutorialDelay;   //チュートリアル開始までの待機時間

    BattleTutorialState m_battleTutorialState = BattleTutorialState.None;

    /// <summary>
    /// Start shows the first page and moves to Idle. Idle advances pages on touch release. End
    /// hides the overlay and returns to None.
    /// </summary>
    enum BattleTutorialState
    {
        None,
        Start,
        Idle,
        End
    }

    BattleTutorialInfo m_activeTutorial;





    /// <summary>
    /// Runs the active tutorial as a small state machine, one step per frame. After the delay it
    /// pauses the game every frame while a tutorial is active. Each page shows its text, an
    /// optional tap icon and one or two masks, and the next page replaces the masks of the previous
    /// one.
    /// </summary>
    private void UpdateBattleTutorial()
    {
        if(m_activeTutorial != null)
        {
            // The delay keeps decreasing below zero on later frames, and the check only needs it
            // to be 0 or less.
            this.m_tutorialDelay--;
            if (this.m_tutorialDelay > 0)
            {
                return;
            }


            // PauseGame is requested each frame the tutorial is displayed. The End state clears
            // m_activeTutorial, which stops these calls.
            BCR_TPS_Manager.Instance.PauseGame(true);

            switch (m_battleTutorialState)
            {
                case BattleTutorialState.Start:
                    m_tutoMessIndex = 0;
                    m_battleTutorialState = BattleTutorialState.Idle;

                    // Only the first page goes through StartMessage with a position and side.
                    // Later pages in Idle only change the text through SetText.
                    m_UITutorial.StartMessage(m_activeTutorial.MessageInfo[m_tutoMessIndex].Message, m_activeTutorial.MessageInfo[m_tutoMessIndex].MessagePosition, m_activeTutorial.MessageInfo[m_tutoMessIndex].bRflag);

                    // A tap icon is shown only when its y is below the 1000 marker. For TUTO06,
                    // whose single page has an icon, the right-side variant is used.
                    if(m_activeTutorial.MessageInfo[m_tutoMessIndex].TapIconPosition.y < 1000)
                    {
                        if(m_activeTutorial.id == BattleTutoId.TUTO06)
                        {
                            m_UITutorial.DispTouchIconRight(m_activeTutorial.MessageInfo[m_tutoMessIndex].TapIconPosition);
                        }
                        else
                        {
                            m_UITutorial.DispTouchIcon(m_activeTutorial.MessageInfo[m_tutoMessIndex].TapIconPosition);
                        }
                        
                    }

                    // With a mask y of 1000 or more the mask is placed at the element's default
                    // position; otherwise the stored position is passed.
                    if(m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition1.y >= 1000)
                    {
                        m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, true);

                    }
                    else 
                    {
                        m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, true, m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition1);

                    }

                    if(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2 != UIBattleTutorial.eGameObject.MAX)
                    {
                        if (m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition2.y >= 1000)
                        {
                            m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, true);
                        }
                        else
                        {
                            m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, true, m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition2);
                        }
                    }

                    break;

                case BattleTutorialState.Idle:

                    // A page advances only when touch 0 is released, so holding the finger on the
                    // screen keeps the current page.
                    BCR_TPS_Input.Touch aTouch = BCR_TPS_Input.GetTouch(0);
                    if (aTouch.phase == TouchPhase.Ended)
                    {
                        // Example: with 4 pages, index 3 gives 4 <= 4 and the tutorial moves to
                        // End. Index 2 instead advances to the last page.
                        if ( m_activeTutorial.MessageInfo.Count <= m_tutoMessIndex + 1)
                        {
                            m_battleTutorialState = BattleTutorialState.End;
                        }
                        else
                        {
                            {
                                // The current page's masks are removed before the index moves on,
                                // so the masks of two pages never overlap.
                                m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, false);
                                if (m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2 != UIBattleTutorial.eGameObject.MAX)
                                {
                                    m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, false);
                                }
                                // After the increment, the tap icon is either shown for the new
                                // page or hidden, so an icon from the previous page does not
                                // remain.
                                ++m_tutoMessIndex;
                                if (m_activeTutorial.MessageInfo[m_tutoMessIndex].TapIconPosition.y < 1000)
                                {
                                    m_UITutorial.DispTouchIcon(m_activeTutorial.MessageInfo[m_tutoMessIndex].TapIconPosition);
                                }
                                else
                                {
                                    m_UITutorial.HideTouchIcon();

                                }
                                m_UITutorial.SetText(m_activeTutorial.MessageInfo[m_tutoMessIndex].Message);

                                if (m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition1.y >= 1000)
                                {
                                    m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, true);

                                }
                                else
                                {
                                    m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, true, m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition1);

                                }

                                if (m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2 != UIBattleTutorial.eGameObject.MAX)
                                {
                                    if (m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition2.y >= 1000)
                                    {
                                        m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, true);
                                    }
                                    else
                                    {
                                        m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, true, m_activeTutorial.MessageInfo[m_tutoMessIndex].MaskPosition2);
                                    }
                                }

                            }
                        }
                    }

                    break;

                case BattleTutorialState.End:

                    // The masks of the last page shown are removed before the overlay closes.
                    m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj1, false);
                    if (m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2 != UIBattleTutorial.eGameObject.MAX)
                    {
                        m_UITutorial.DispMask(m_activeTutorial.MessageInfo[m_tutoMessIndex].obj2, false);
                    }


                    this.m_UITutorial.EndMessage();
                    this.m_UITutorial.HideTouchIcon();

                    m_battleTutorialState = BattleTutorialState.None;
                    // Clearing the active tutorial stops both the per-frame pause requests and
                    // this state machine, and makes IsTutorialEnd true.
                    m_activeTutorial = null;

                    // Chooses the touch limit object to activate. When the started id's value plus
                    // one equals 6, which is TUTO05 with value 5, object 1 is selected; any other
                    // tutorial passes -1.
                    if (m_tutorialIndex+1 == 6 )
                    {
                        TouchLimitManager.Instance.SetActiveSpecifiedTouchLimitObject(1);
                    }
                    else
                    {
                        TouchLimitManager.Instance.SetActiveSpecifiedTouchLimitObject(-1);
                    }

                    break;
            }
        }
    }
    #endregion

        #region UI
    /// <summary>
    /// Stops the attack timer of every gauge. Only if no gauge reports a successful shot does it
    /// play the evade camera animation and sound and raise the enemy-shot-evaded support message.
    /// With no gauges at all the flag stays true, so the effect still plays.
    /// </summary>
    public void StopTimeGauge(PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM avoidType)
    {
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        //全体のフラグに使います
        bool all_visible_gauge = true;

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            //愚直に停止します
            m_EnemyGaugeList[i].StopAttackTimer();

            // A single gauge whose shot already hit is enough to suppress the evade effect for
            // this call.
            if ( m_EnemyGaugeList[i].GetShootingResult() == true )
            {
                all_visible_gauge = false;
            }
        }

        //全体で一回分流します
        if(all_visible_gauge)
        {
            // The animation and sound need the player camera from Setup. The support message below
            // is raised even when the camera is missing.
            if (this.m_playerCamera != null)
            {
                this.m_playerCamera.PlayCameraAnim_Avoid(avoidType);
                BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[11] );
            }

            BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.EVADE_ENEMY_SHOT);
        }
    }

    public UIBattleUpper GetUIBattleUpper()
    {
        return this.m_UIBattleUpper;
    }
    #endregion

    #region NewUI

    // ゲーム開始演出.
    private void PlayGameStartAnimation(UiBattleConversion.eUIobject objType)
    {
        // The scene mask starts fully opaque, so the field stays covered until the coroutine fades
        // it in.
        m_UISceneMask.SetAlpha(1f);
        StartCoroutine(IE_PlayGameStartAnimation(objType));
        // The hand animation is held at the gun set-up pose until the coroutine resumes it at the
        // end of the opening.
        BCR_TPS_Hand.GetHand().SetAnimationStop(BCR_TPS_HandAnimationType.GunSetUp, 0.01f);
    }

    /// <summary>
    /// Opening sequence in scaled time: wait 1 second, play the start decoration (and open the
    /// enemy count for START), wait for the decoration length minus 1 second, wait for the white
    /// effect's returned duration, then fade in the scene and resume the hand animation.
    /// </summary>
    private IEnumerator IE_PlayGameStartAnimation(UiBattleConversion.eUIobject objType)
    {
        yield return new WaitForSeconds(1f);

        m_UIConversion.PlayUiAnimation(objType, -1);
        if (objType == UiBattleConversion.eUIobject.START)
        {
            m_UIBattleUpper.PlayAnimationEnemyCountOpen();
        }

        // The wait is one second shorter than the decoration length. For example, with a length of
        // 4 seconds, the white effect begins 3 seconds after the decoration call.
        yield return new WaitForSeconds(m_UIConversion.GetDecorationAnimationLegnth() - 1f);
        yield return new WaitForSeconds(m_UIConversion.PlayWhiteAnimation());

        m_UISceneMask.FadeIn(0.1f);
        m_UISceneMask.SetAlpha(1f);
        BCR_TPS_Hand.GetHand().ResumPlayAnimation();
        m_UIConversion.ObjectInactive();
    }

    /// <summary>
    /// Routes player panel presses. Evade stops the attack gauges and starts the blank lockout. All
    /// three dominator modes fire through the same manager call. Lock-on asks the manager to
    /// auto-target.
    /// </summary>
    private void OnClickUIPlayer(UIBattlePlayer.eButton i_Button)
    {
        switch (i_Button)
        {
            case UIBattlePlayer.eButton.EVADE:
                this.StopTimeGauge(PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM.RANDOM);
                // This is the same lockout that SwipeAvoidance applies; Update counts it down
                // before the evade collider can return.
                this.m_EvadeBlankTimer = EVADE_BLANK_TIME;
                this.m_UIPlayer.SetEvadeBlankButtonCollider(false);
                break;

            case UIBattlePlayer.eButton.NEGOTIATION_ON:

                break;

            case UIBattlePlayer.eButton.NEGOTIATION_OFF:

                break;

            case UIBattlePlayer.eButton.PARALYZER:
                BCR_TPS_Manager.Instance.ShootingPlayer();

                break;
            case UIBattlePlayer.eButton.ELIMINATOR:

                BCR_TPS_Manager.Instance.ShootingPlayer();

                break;
            case UIBattlePlayer.eButton.DECOMPOSER:

                BCR_TPS_Manager.Instance.ShootingPlayer();

                break;
            case UIBattlePlayer.eButton.LOCKON:
                BCR_TPS_Manager.Instance.SightAutoTargetPlayer( true );
                break;
        }
    }

    private void OnClickUIFighting(UIBattleFighting.eButton i_Button ,BlowGaugeOther.eGaugeType type)
    {
        switch (i_Button)
        {

            case UIBattleFighting.eButton.ATTACK:
                break;

        }

        // Every fighting button, including ATTACK, is forwarded to the player together with the
        // gauge type of the press.
        this.m_player.TapMeleeAttackUI( i_Button, type );
    }

    /// <summary>
    /// Resolves one negotiation command against the player's lock-on target. It rolls success
    /// against the rate stored for that command, changes the target's crime coefficient, uses up
    /// one negotiation (none for STOP), updates the target's gauge and switches the dominator mode
    /// to match the new value.
    /// </summary>
    private void OnClickUINegotiation(UIBattleNegotiation.eButton i_Button)
    {
        // 黙って終了.
        if (m_UINegotiation.IsPush == true)
        {
            return;
        }

        // Without a lock-on target the command is dropped; no negotiation is spent and no message
        // is shown.
        BCR_TPS_Enemy aEnemy_inst = this.m_player.getLockOnTarget();
        if (aEnemy_inst == null)
        {
            return;
        }

        // Both arguments are ints, so the int overload returns 0 to 99. A success rate of 40
        // therefore succeeds on rolls 0 to 39, which is 40 out of 100.
        float aRand = UnityEngine.Random.Range(0, 100);

        // 交渉コマンドによる犯罪係数の変化値の算出
        int aCrimeCoef_diff = 0;
        int aPlayrInteligence = this.m_player.getInteligenceCoefficient();
        int aEnemyMental = aEnemy_inst.getMentalPower();
        int aEffectLevel = 0;
        int aDangerLevel = 0;
        float aSuccessRate = 0.0f;
        // Negotiations spent by this command: 1 by default and 0 for STOP, which also leaves the
        // coefficient change at 0 and the type at MAX.
        int aConsomption = 1;
        bool is_nego_succeeded = false;

        UIBattleNegotiation.eNegotiationType aNegoType = UIBattleNegotiation.eNegotiationType.MAX;


        switch (i_Button)
        {
            case UIBattleNegotiation.eButton.STOP:
                aConsomption = 0;
                break;

            // 注意.
            case UIBattleNegotiation.eButton.WARNING:
                aEffectLevel = m_UINegotiation.GetEffectLevel(UIBattleNegotiation.eNegotiationType.WARNING);
                aDangerLevel = m_UINegotiation.GetDangerLevel(UIBattleNegotiation.eNegotiationType.WARNING);
                aSuccessRate = m_UINegotiation.GetSuccessRate(UIBattleNegotiation.eNegotiationType.WARNING);

                aNegoType = UIBattleNegotiation.eNegotiationType.WARNING;

                if ( aRand < aSuccessRate )
                {
                    // On success the coefficient falls by the calculated decrement, and the
                    // matching result evaluation counter is increased by one.
                    aCrimeCoef_diff = -PSY_FPS_BattleCoefCalc.CalcNegotiationSuccessCrimeCoefDecrement(aPlayrInteligence, aEnemyMental, aEffectLevel);
                    Singleton<MissionDataManager>.Instance.Core.CheckInstanceResultEvaluationCount().AddCount(PSY_ResultEvaluationCount.CountType.NEGOTIATION_WARNING, 1);
                    is_nego_succeeded = true;
                }

                else
                {
                    // On failure the coefficient rises. The failure calculation takes the enemy's
                    // mental value first and the player's intelligence second, the opposite order
                    // from the success call.
                    aCrimeCoef_diff = PSY_FPS_BattleCoefCalc.CalcNegotiationFailureCrimeCoefIncrement(aEnemyMental, aPlayrInteligence, aDangerLevel);
                    is_nego_succeeded = false;
                }
                break;

            // 説教.
            case UIBattleNegotiation.eButton.REPROACH:
                aEffectLevel = m_UINegotiation.GetEffectLevel(UIBattleNegotiation.eNegotiationType.REPROACH);
                aDangerLevel = m_UINegotiation.GetDangerLevel(UIBattleNegotiation.eNegotiationType.REPROACH);
                aSuccessRate = m_UINegotiation.GetSuccessRate(UIBattleNegotiation.eNegotiationType.REPROACH);

                aNegoType = UIBattleNegotiation.eNegotiationType.REPROACH;

                if ( aRand < aSuccessRate )
                {
                    aCrimeCoef_diff = -PSY_FPS_BattleCoefCalc.CalcNegotiationSuccessCrimeCoefDecrement(aPlayrInteligence, aEnemyMental, aEffectLevel);
                    Singleton<MissionDataManager>.Instance.Core.CheckInstanceResultEvaluationCount().AddCount(PSY_ResultEvaluationCount.CountType.NEGOTIATION_REPRIMAND, 1);
                    is_nego_succeeded = true;
                }

                else
                {
                    aCrimeCoef_diff = PSY_FPS_BattleCoefCalc.CalcNegotiationFailureCrimeCoefIncrement(aEnemyMental, aPlayrInteligence, aDangerLevel);
                    is_nego_succeeded = false;
                }
                break;

            // 説得.
            case UIBattleNegotiation.eButton.CONVICTION:
                aEffectLevel = m_UINegotiation.GetEffectLevel(UIBattleNegotiation.eNegotiationType.CONVICTION);
                aDangerLevel = m_UINegotiation.GetDangerLevel(UIBattleNegotiation.eNegotiationType.CONVICTION);
                aSuccessRate = m_UINegotiation.GetSuccessRate(UIBattleNegotiation.eNegotiationType.CONVICTION);

                aNegoType = UIBattleNegotiation.eNegotiationType.CONVICTION;

                if ( aRand < aSuccessRate )
                {
                    aCrimeCoef_diff = -PSY_FPS_BattleCoefCalc.CalcNegotiationSuccessCrimeCoefDecrement(aPlayrInteligence, aEnemyMental, aEffectLevel);
                    Singleton<MissionDataManager>.Instance.Core.CheckInstanceResultEvaluationCount().AddCount(PSY_ResultEvaluationCount.CountType.NEGOTIATION_PURSUASION, 1);
                    is_nego_succeeded = true;
                }
                else
                {
                    aCrimeCoef_diff = PSY_FPS_BattleCoefCalc.CalcNegotiationFailureCrimeCoefIncrement(aEnemyMental, aPlayrInteligence, aDangerLevel);
                    is_nego_succeeded = false;
                }
                break;
        }

        // STOP closes the command UI without a result. Any other command shows its success or
        // failure effect, which ends in EndDispNegoResult.
        if (aConsomption == 0)
        {
            m_UINegotiation.PushStop();
        }
        else
        {
            m_UINegotiation.PushNegotiation(aNegoType, is_nego_succeeded);
        }

        if (aEnemy_inst != null)
        {
            //残り交渉可能回数を減らす
            aEnemy_inst.addNegotiation(aConsomption);

            //交渉失敗時のポップアップ&BGM用
            if ( aConsomption != 0 )
            {
                // Once the spent count reaches the enemy's maximum, the negotiation-over message
                // is shown instead of the negotiation-under one.
                if( aEnemy_inst.getCurrentNegotiation() >= aEnemy_inst.getMaxNegotiation())
                {
                    BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.NEGOTIATION_OVER);
                }
                else
                {
                    BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.NEGOTIATION_UNDER);
                }
            }

            //対象が300以上ならそのシーケンスを再生させる
            int pre_crime = aEnemy_inst.getCurrentCrimeCoefficent();

            aEnemy_inst.addCurrentCrimeCoefficent(aCrimeCoef_diff);

            // Only the gauge belonging to the negotiated enemy is updated, and the loop ends at
            // the first match.
            for (int i = 0; i < m_EnemyGaugeList.Count; i++)
            {
                if ( m_EnemyGaugeList[i].Enemy != aEnemy_inst )
                {
                    continue;
                }

                int aCrimeCoefficensIns = aEnemy_inst.getCurrentCrimeCoefficent();
                float aCrimeCoefficent = aCrimeCoefficensIns / 10.0f;
                // Example: a stored 3125 becomes 312.5, which is banded to 300 and selects the
                // eliminator. A stored 1500 becomes 150, which selects the paralyzer, and 0
                // selects the decomposer.
                int aCrimeCoefficent_int = this.GetCrimeCoefficient(aCrimeCoefficent);

                m_EnemyGaugeList[i].SetCrimeCoefficient(aCrimeCoefficent, aCrimeCoefficent_int);

                this.m_player.ChangeDominatorVoice(pre_crime, aCrimeCoefficensIns);

                //モードが変わっていたら変更
                if (aCrimeCoefficent >= 300f)
                {
                    m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.ELIMINATOR);
                }
                else if (aCrimeCoefficent == 0f)
                {
                    m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.DECOMPOSER);
                }
                else
                {
                    // The change message appears only on the paralyzer branch, and only when
                    // pre_crime is 300 or more.
                    if (pre_crime >= 300f)
                    {
                        BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.NEGOTIATION_CHANGE);
                    }

                    m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.PARALYZER);
                }

                break;
            }
        }
    }

    /// <summary>
    /// Called by the negotiation panel after the result effect, so the evade area is only
    /// re-enabled once the effect has finished.
    /// </summary>
    private void EndDispNegoResult()
    {
        // Push時の演出が終わったら残りの後始末.
        m_UINegotiation.EndNegotiation();
        this.m_UIPlayer.SetEvadeBlankButtonCollider(true);
    }

    private void OnClickUIItemUsePopup(UIBattleItemUsePopup.eButton i_Button)
    {
        // The press is recorded before the panel closes, so SelectItemButton reports it even for
        // the buy-check buttons, which close nothing here.
        m_JustSelectItemButton = i_Button;

        switch (i_Button)
        {
            case UIBattleItemUsePopup.eButton.USE_CHECK_CLOSE:
            case UIBattleItemUsePopup.eButton.USE_CHECK_YES:
            case UIBattleItemUsePopup.eButton.USE_CHECK_NO:
                m_UIItemUsePopup.CloseUseCheck();
                break;

            case UIBattleItemUsePopup.eButton.BUY_CHECK_CLOSE:
            case UIBattleItemUsePopup.eButton.BUY_CHECK_YES:
            case UIBattleItemUsePopup.eButton.BUY_CHECK_NO:
                break;

            case UIBattleItemUsePopup.eButton.USE_CLOSE:
            case UIBattleItemUsePopup.eButton.USE_YES:
            case UIBattleItemUsePopup.eButton.USE_NO:
                m_UIItemUsePopup.CloseUse();
                break;

            case UIBattleItemUsePopup.eButton.BUY_CLOSE:
            case UIBattleItemUsePopup.eButton.BUY_YES:
            case UIBattleItemUsePopup.eButton.BUY_NO:
                m_UIItemUsePopup.CloseBuy();
                break;

            case UIBattleItemUsePopup.eButton.RESULT_1_CLOSE:
            case UIBattleItemUsePopup.eButton.RESULT_1_OK:
                m_UIItemUsePopup.CloseResult1();
                // Only the first result dialog also notifies the global data manager through
                // DialogItemGet.
                Singleton<GlobalDataManager>.Instance.DialogItemGet();
                break;

            case UIBattleItemUsePopup.eButton.RESULT_2_CLOSE:
            case UIBattleItemUsePopup.eButton.RESULT_2_OK:
                m_UIItemUsePopup.CloseResult2();
                break;

            case UIBattleItemUsePopup.eButton.AGE_CHECK_CLOSE:
            case UIBattleItemUsePopup.eButton.AGE_CHECK_1:
            case UIBattleItemUsePopup.eButton.AGE_CHECK_2:
            case UIBattleItemUsePopup.eButton.AGE_CHECK_3:
            case UIBattleItemUsePopup.eButton.AGE_CHECK_4:
                m_UIItemUsePopup.CloseAgeCheck();
                break;
        }
    }



    /// <summary>
    /// Opens the pause menu when the menu button is clicked, keeps the time label in step with the
    /// manager's remaining time unless the game is over or the timer is stopped, and refreshes the
    /// enemy count.
    /// </summary>
    private void UpdateUpper()
    {
        if (m_UIBattleUpper == null)
        {
            return;
        }

        // Pausing the manager and opening the menu popup go together; UpdateMenuPopup undoes both
        // when the player chooses Back.
        if (m_UIBattleUpper.IsClickOpenMenuButton() == true)
        {
            BCR_TPS_Manager.Instance.OpenPauseMenu();
            m_UIMenuPopup.Open();
        }

        if (m_IsGameOver == false && BCR_TPS_Manager.Instance.IsStopTimer() == false)
        {
            this.m_UIBattleUpper.SetTimeLabel(BCR_TPS_Manager.Instance.GetLimitTime());
        }

        this.m_UIBattleUpper.UpdateEnemyCount();
    }


    private void UpdateMenuPopup()
    {
        if (m_UIMenuPopup == null)
        {
            return;
        }

        // The popup is updated before its Retire and Back flags are read, so a choice made this
        // frame is acted on this frame.
        m_UIMenuPopup.UpdateMenuPopup();
        if (m_UIMenuPopup.IsRetire() == true)
        {
            BCR_TPS_Manager.Instance.Retire();
        }

        if (m_UIMenuPopup.IsBack() == true)
        {
            BCR_TPS_Manager.Instance.ClosePauseMenu();
            m_UIMenuPopup.Close();

        }
    }

    /// <summary>
    /// Drives the scan display for the enemy set by StartScan. While the enemy is being scanned it
    /// shows the cymatic progress. When the scan completes it shows a full gauge, picks the
    /// dominator mode once, switches to the coefficient display after 0.5 seconds, and clears the
    /// target when the display timer runs out.
    /// </summary>
    private void UpdateScan()
    {
        if (m_ScanEnemy == null)
        {
            return;
        }

        if (m_ScanEnemy.Enemy == null)
            return;

        // 交渉時スキャンを非表示.
        if (IsOpenNegotiationWindow() == true || IsOpenFightingWindow() == true)
        {
            // During negotiation or fighting the scan is hidden without being cleared, so it
            // resumes when the window closes.
            m_ScanEnemy.SetActiveScan(false);
            m_ScanEnemy.SetActiveCrime(false);
            return;
        }

        // The target is dropped as soon as its scan has not started, for example after the scan is
        // interrupted.
        if (m_ScanEnemy.Enemy.isStartScan() == false)
        {
            m_ScanEnemy.CymaticScanUIActive = false;
            m_ScanEnemy.CrimeCoefficientUIActive = false;
            m_ScanEnemy.Enemy = null;
            return;
        }
        else
        {
            m_ScanEnemy.SetActiveScan(true);
            m_ScanEnemy.SetActiveCrime(true);

            m_ScanEnemy.Update();
            if (m_ScanEnemy.Enemy.isScaned() == true)
            {
                // While the coefficient view is inactive, the first pass after completion does the
                // reveal, and later passes wait for the 0.5-second display timer.
                if (m_ScanEnemy.CrimeCoefficientUIActive == false)
                {
                    if( m_IsFinishScan == false)
                    {
                        m_IsFinishScan = true;
                        m_ScanEnemy.SetCymaticScan(100f);

                        // Example: a stored 2500 is shown as 250.0 with band 200. Since 250 is
                        // below 300 and not 0, the target becomes PARALYZE and the under-300
                        // support message is shown.
                        float aCrimeCoefficientRaw = m_ScanEnemy.Enemy.getCurrentCrimeCoefficent() / 10.0f;
                        int aCrimeCoefficentInt = this.GetCrimeCoefficient(aCrimeCoefficientRaw);

                        m_ScanEnemy.SetCrimeCoefficient(aCrimeCoefficientRaw, aCrimeCoefficentInt);
                        // ドミネーター切り替え.
                        if (aCrimeCoefficientRaw >= 300f)
                        {
                            m_ScanEnemy.SetTarget(UIBattleShotMode.eTarget.ELIMINATION);
                            m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.ELIMINATOR);
                            BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.SCAN_OVER_300);
                        }
                        else if (aCrimeCoefficientRaw == 0f)
                        {
                            m_ScanEnemy.SetTarget(UIBattleShotMode.eTarget.DECOMPOSER);
                            m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.DECOMPOSER);
                        }
                        else
                        {
                            m_ScanEnemy.SetTarget(UIBattleShotMode.eTarget.PARALYZE);
                            m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.PARALYZER);
                            BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.SCAN_UNDER_300);
                        }
                    }

                    // Time.deltaTime is scaled, so this half-second hold stops while the game is
                    // paused.
                    if( m_ScanDispTimer < 0.5f )
                    {
                        m_ScanDispTimer += Time.deltaTime;
                    }
                    else
                    {
                        m_ScanEnemy.CymaticScanUIActive = false;
                        m_ScanEnemy.CrimeCoefficientUIActive = true;
                    }
                }
                else
                {
                    // SetTimer reports when the coefficient display has run its time. The scan
                    // target is then released and the view hidden.
                    if (m_ScanEnemy.SetTimer(Time.deltaTime))
                    {
                        m_ScanEnemy.CrimeCoefficientUIActive = false;
                        m_ScanEnemy.Enemy = null;
                    }
                }
            }
            else
            {
                float aGauge = m_ScanEnemy.Enemy.getScanRatio();
                // The scan-start message is tied to a scan ratio of exactly 0, before any progress
                // is made.
                if (aGauge == 0f)
                {
                    BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.SCAN_START);
                }
                m_ScanEnemy.SetCymaticScan(aGauge);
            }
        }

        // Projects the enemy's lock-on point from the world camera to the screen, then back
        // through the UI camera at depth 1, so the marker sits on a plane 1 unit in front of the
        // UI camera.
        if (m_ScanEnemy.Enemy != null)
        {
            Vector3 pos = m_worldCamera.WorldToScreenPoint(m_ScanEnemy.Enemy.GetLockOnPosition());
            pos.z = 1;
            m_ScanEnemy.Position = m_camera.ScreenToWorldPoint(pos);
        }
    }


    /// <summary>
    /// Shows the lock-on marker over the player's current target and hides it while there is no
    /// target or a negotiation or fighting window is open.
    /// </summary>
    private void UpdateEnemyTarget()
    {
        if (m_EnemyTarget == null)
        {
            return;
        }

        if (IsOpenNegotiationWindow() == true || IsOpenFightingWindow() == true)
        {
            m_EnemyTarget.UIActive = false;
            return;
        }

        BCR_TPS_Enemy aTargetEnemy = this.m_player.getLockOnTarget();

        if ( aTargetEnemy == null )
        {
            m_EnemyTarget.UIActive = false;
            return;
        }

        m_EnemyTarget.UIActive = true;

        Vector3 pos = m_worldCamera.WorldToScreenPoint(aTargetEnemy.GetLockOnPosition());
        pos.z = 1;
        m_EnemyTarget.Position = m_camera.ScreenToWorldPoint(pos);
    }

    /// <summary>
    /// For each gauge entry: after game over, or once its enemy is dead, the gauge goes back to the
    /// pool and the enemy counter in the upper bar drops by one. Otherwise the gauge follows the
    /// enemy on screen and is shown, moved or hidden depending on which window is open.
    /// </summary>
    private void UpdateEnemyGaugeList()
    {
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            BCR_TPS_Enemy aTarget = this.m_EnemyGaugeList[i].Enemy;
            if (m_IsGameOver == true || aTarget.IsDead() == true)
            {
                this.m_UIEnemyManager.ReturnUI(this.m_EnemyGaugeList[i]);
                this.m_EnemyGaugeList.Remove(this.m_EnemyGaugeList[i]);
                ++this.m_DeadEnemyNum;
                // Example: with 5 enemies set and a second removal, the upper bar shows 3 of 5.
                this.m_UIBattleUpper.SetEnemyCount(this.m_EnemyNum - this.m_DeadEnemyNum, this.m_EnemyNum);
            }
            else
            {
                Vector3 pos = m_worldCamera.WorldToScreenPoint(m_EnemyGaugeList[i].Enemy.GetLockOnPosition());
                pos.z = 1;
                m_EnemyGaugeList[i].Position = m_camera.ScreenToWorldPoint(pos);

                // During negotiation the shot UI is hidden. During fighting, a gauge whose enemy
                // is not paused is pinned at local position (-100, 100, 0) instead of following
                // the enemy, and a paused enemy's gauge is hidden.
                if (this.m_UINegotiation.UIActive == true)
                {
                    m_EnemyGaugeList[i].ShotUIActive = false;
                }
                else if( IsOpenFightingWindow() == true )
                {
                    if( aTarget.IsPause() == false )
                    {
                        m_EnemyGaugeList[i].LocalPosition = new Vector3( -100, 100f, 0 );
                    }
                    else
                    {
                        m_EnemyGaugeList[i].ShotUIActive = false;
                    }
                }
                else
                {
                    m_EnemyGaugeList[i].ShotUIActive = true;
                    // The attack timer advances only in normal play, so negotiation and fighting
                    // windows also pause enemy attack countdowns.
                    m_EnemyGaugeList[i].SetAttackTimer(Time.deltaTime);

                    // 交渉画面とスキャンされた対象、演出が確定されていないもの以外。
                    if (m_ScanEnemy != null && aTarget != m_ScanEnemy.Enemy && aTarget.isScaned() == true && m_EnemyGaugeList[i].IsDispCrimeCoefficientAccuracy() == false)
                    {
                        // This fills in the coefficient and hit rate for scanned enemies other
                        // than the current scan target whose gauge is not yet showing them. The
                        // current target gets its values through UpdateScan instead.
                        float aCrimeCoefficent = aTarget.getCurrentCrimeCoefficent() / 10.0f;
                        int aCrimeCoefficent_int = this.GetCrimeCoefficient(aCrimeCoefficent);

                        m_EnemyGaugeList[i].SetCrimeCoefficient(aCrimeCoefficent, aCrimeCoefficent_int);
                        m_EnemyGaugeList[i].SetAccuracy(aTarget.getTakeHitRate());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Keeps tap prompts positioned over their enemies. Entries are removed after game over or once
    /// the enemy is dead, and the prompts are hidden during negotiation, fighting or an ongoing
    /// scan.
    /// </summary>
    private void UpdateTapTargetList()
    {
        if (this.m_TapTargetList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_TapTargetList.Count; i++)
        {
            BCR_TPS_Enemy aTarget = this.m_TapTargetList[i].Enemy;
            if (m_IsGameOver == true || aTarget.IsDead() == true)
            {
                this.m_UITapTargetManager.ReturnUI(this.m_TapTargetList[i]);
                this.m_TapTargetList.Remove(this.m_TapTargetList[i]);
            }
            else
            {
                Vector3 pos = m_worldCamera.WorldToScreenPoint(m_TapTargetList[i].Enemy.GetLockOnPosition());
                pos.z = 1;
                m_TapTargetList[i].Position = m_camera.ScreenToWorldPoint(pos);

                if (this.m_UINegotiation.UIActive == true)
                {
                    m_TapTargetList[i].UIActive = false;
                }
                else if (IsOpenFightingWindow() == true)
                {
                    m_TapTargetList[i].UIActive = false;
                }
                else if ( aTarget.isStartScan() == true && this.m_TapTargetList[i].IsPlayingCloseAnimation() == false)
                {
                    // Once scanning has begun the prompt is hidden, except while its close
                    // animation from CloseTapTarget is still playing, so the animation can finish
                    // on screen.
                    m_TapTargetList[i].UIActive = false;
                }
                else
                {
                    m_TapTargetList[i].UIActive = true;
                }
            }
        }
    }

    /// <summary>
    /// Shows the scanned marker over the lock-on target only after that target has been scanned,
    /// and hides it during negotiation, fighting or when there is no target.
    /// </summary>
    private void UpdateScaned()
    {
        if (m_ScanedEnemy == null)
        {
            return;
        }

        if (IsOpenNegotiationWindow() == true || IsOpenFightingWindow() == true)
        {
            m_ScanedEnemy.SetActiveScan(false);
            return;
        }

        BCR_TPS_Enemy aTargetEnemy = this.m_player.getLockOnTarget();

        if (aTargetEnemy == null || aTargetEnemy.isScaned() == false )
        {
            m_ScanedEnemy.SetActiveScan(false);
            return;
        }

        m_ScanedEnemy.SetActiveScan(true);

        Vector3 pos = m_worldCamera.WorldToScreenPoint(aTargetEnemy.GetLockOnPosition());
        pos.z = 1;
        m_ScanedEnemy.Position = m_camera.ScreenToWorldPoint(pos);
    }

    /// <summary>
    /// Bands a displayed coefficient: 300 or more gives 300, 200 to below 300 gives 200, exactly 0
    /// gives 0, and every other value gives 100. For example, 250 gives 200, 150 gives 100 and 0.5
    /// gives 100.
    /// </summary>
    private int GetCrimeCoefficient(float a_crimeCoefficient)
    {
        int coefficientValue = 100;
        if (USE_ELIMINATOR_CRIMECOEFFICIENT <= a_crimeCoefficient)
        {
            coefficientValue = USE_ELIMINATOR_CRIMECOEFFICIENT;
        }
        else if (USE_PARALYZER_CRIMECOEFFICIENT <= a_crimeCoefficient)
        {
            coefficientValue = USE_PARALYZER_CRIMECOEFFICIENT;
        }
        else if (a_crimeCoefficient == USE_DECOMPOSER_CRIMECOEFFICIENT)
        {
            coefficientValue = 0;
        }
        return coefficientValue;
    }

    // 交渉対象が変わったときに変更を行う.
    public void ChangeNegotiationTarget()
    {
        // Runs every frame from Update. The negotiation button is evaluated only for a scanned
        // lock-on target, and is otherwise set to NONE.
        BCR_TPS_Enemy aNegotiationTarget = m_player.getLockOnTarget();
        if (aNegotiationTarget != null)
        {
            if (aNegotiationTarget.isScaned() == true)
            {
                this.ChangeNegotiationButton(aNegotiationTarget, true);
            }
            else
            {
                this.ChangeNegotiationButton(null, false);
            }
        }
        else
        {
            ChangeNegotiationButton(null, false);
        }
    }

    // 犯罪係数(とサイマティック)を見開始.
    public void StartScan(BCR_TPS_Enemy i_Enemy)
    {
        // Prepares the scan view for a new target. An enemy that has not been scanned yet gets an
        // empty cymatic gauge, the analyze decoration and its tap prompt closed. A null or already
        // scanned enemy clears the view. The reveal timer and flag are reset in both cases, so
        // UpdateScan's one-time reveal runs again.
        if (m_ScanEnemy == null)
        {
            return;
        }

        // 0.5 秒間ほど犯罪係数が具体的になることを見せるため表示を挟む.
        if (i_Enemy != null && i_Enemy.isScaned() == false)
        {
            m_ScanEnemy.CymaticScanUIActive = true;
            m_ScanEnemy.SetCymaticScan(0f);
            m_ScanEnemy.CrimeCoefficientUIActive = false;
            m_ScanEnemy.Enemy = i_Enemy;
            m_ScanEnemy.ResetTimer();

            SetDecoration(UIBattlePlayer.eDecoration.ANALYZE);

            CloseTapTarget(i_Enemy);
        }
        else
        {
            m_ScanEnemy.CymaticScanUIActive = false;
            m_ScanEnemy.CrimeCoefficientUIActive = false;
            m_ScanEnemy.Enemy = null;
        }
        m_ScanDispTimer = 0;
        m_IsFinishScan = false;
    }

    // タップターゲット表示.
    public void DispTapTarget(BCR_TPS_Enemy i_Enemy)
    {
        // Replays the open animation of the first prompt belonging to this enemy. Nothing happens
        // if the enemy has no prompt.
        if (m_TapTargetList == null)
        {
            return;
        }

        for (int i = 0; i < m_TapTargetList.Count; i++)
        {
            if (m_TapTargetList[i].Enemy == i_Enemy)
            {
                m_TapTargetList[i].PlayOpenAnimation();
                return;
            }
        }
    }

    // タップターゲット非表示.
    public void CloseTapTarget(BCR_TPS_Enemy i_Enemy)
    {
        // Plays the close animation of this enemy's prompt. UpdateTapTargetList keeps it visible
        // until the animation finishes.
        if (m_TapTargetList == null)
        {
            return;
        }

        for (int i = 0; i < m_TapTargetList.Count; i++)
        {
            if (m_TapTargetList[i].Enemy == i_Enemy)
            {
                m_TapTargetList[i].PlayCloseAnimation();
                return;
            }
        }
    }

    // スワイプによる回避.
    public void SwipeAvoidance(PSY_FPS_PlayerCameraAnimCtrl.AVOID_ANIM avoidType)
    {
        // A swipe evades only while the evade button collider is enabled, which means the same
        // lockout and gauge conditions Update sets for the button also apply to swipes.
        if ( this.m_UIPlayer.objEvadeButton().collider.enabled == true )
        {
            this.StopTimeGauge( avoidType );
            this.m_EvadeBlankTimer = EVADE_BLANK_TIME;
            this.m_UIPlayer.SetEvadeBlankButtonCollider(false);
        }
    }

    // タップターゲット追加.
    public void SetTapTarget(BCR_TPS_Enemy i_Enemy)
    {
        // Adds one tap prompt per enemy, returning early if the enemy already has one. A prompt is
        // opened at once only if the enemy's scan has not started; otherwise it is still added to
        // the list and UpdateTapTargetList decides when it is visible.
        if (m_TapTargetList == null)
        {
            return;
        }

        for (int i = 0; i < m_TapTargetList.Count; i++)
        {
            // 既に追加されていた場合は何もしなくてオケ.
            if (m_TapTargetList[i].Enemy == i_Enemy)
            {
                return;
            }
        }

        // 無い場合は追加する.
        if (m_UITapTargetManager == null)
        {
            return;
        }

        // タップターゲット追加.
        UIBattleTapTarget aTapTarget = m_UITapTargetManager.GetUI();
        aTapTarget.Enemy = i_Enemy;
        if (i_Enemy.isStartScan() == false)
        {
            aTapTarget.UIActive = true;
            aTapTarget.PlayOpenAnimation();
        }

        m_TapTargetList.Add(aTapTarget);
    }

    // 射撃時刻表示開始.
    public void SetTimeGauge(BCR_TPS_Enemy i_Enemy, float i_gaugeTime, float i_reloadWaitTime)
    {
        // Creates the attack gauge for an enemy on first call and initializes it with the gauge
        // time and reload wait. Later calls for the same enemy do not reset it; use ResetTimeGauge
        // for that.
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        // 既に追加されていた場合は何もしない.
        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            if (this.m_EnemyGaugeList[i].Enemy == i_Enemy)
            {
                return;
            }
        }


        if (this.m_UIEnemyManager == null)
        {
            return;
        }

        // 見つからなければ目標を追加
        UIBattleEnemy aEnemyGauge = this.m_UIEnemyManager.GetUI();
        aEnemyGauge.Enemy = i_Enemy;
        aEnemyGauge.InitShoot(i_gaugeTime, i_reloadWaitTime);
        this.m_EnemyGaugeList.Add(aEnemyGauge);
    
    }

    // 射撃時刻表示開始.
    public void StartTimeGauge(BCR_TPS_Enemy i_Enemy)
    {
        // Marks the enemy's gauge as moving. Update checks this through IsMoveGauge to decide
        // whether the evade button collider is enabled.
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            if (this.m_EnemyGaugeList[i].Enemy == i_Enemy)
            {
                this.m_EnemyGaugeList[i].GaugeMoveFlag = true;
                break;
            }
        }
    }


    // 射撃時刻リセット.
    public void ResetTimeGauge(BCR_TPS_Enemy i_Enemy)
    {
        // Restarts the attack timer of the first gauge belonging to this enemy.
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            if (this.m_EnemyGaugeList[i].Enemy == i_Enemy)
            {
                this.m_EnemyGaugeList[i].ResetAttackTimer();
                break;
            }
        }
    }

    // 犯罪係数と命中率設定.
    public void SetEnemyCrimeCoefficient(BCR_TPS_Enemy i_Enemy, float i_Crime)
    {
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            if (this.m_EnemyGaugeList[i].Enemy == i_Enemy)
            {
                // The band argument is always 0 here, unlike the paths that derive it with
                // GetCrimeCoefficient.
                this.m_EnemyGaugeList[i].SetCrimeCoefficient(i_Crime, 0);
                break;
            }
        }
    }

    /// <summary>
    /// Sets the hit rate on the first gauge belonging to this enemy; enemies without a gauge are
    /// ignored.
    /// </summary>
    public void SetEnemyAccuracy(BCR_TPS_Enemy i_Enemy, float i_Accuracy)
    {
        if (this.m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < this.m_EnemyGaugeList.Count; i++)
        {
            if (this.m_EnemyGaugeList[i].Enemy == i_Enemy)
            {
                this.m_EnemyGaugeList[i].SetAccuracy(i_Accuracy);
                break;
            }
        }
    }

    //ピンチ状態に追従する
    public void SetPlayerLife(float i_Life)
    {
        // The life value from before this call is read first, so the low-life message fires only
        // when life crosses the threshold. For example, going from 0.3 to 0.2 against 0.25 shows
        // the message and the pinch animation, while a later drop to 0.15 only keeps the animation
        // playing.
        float aBeforeLife = m_UIPlayer.Life;
        m_UIPlayer.SetLifeGauge(i_Life);
        if (i_Life <= m_PinchRate)
        {
            if (aBeforeLife > m_PinchRate)
            {
                BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.ALERT_LIFE);
            }
            m_UIPinchAnimation.Play();
        }
        else
        {
            m_UIPinchAnimation.Stop();
        }
    }


    // ドミネーターを固定.
    public void LockDominator()
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        // Locks the dominator display. UnlockDominator lets the panel pick a mode from a crime
        // value again.
        this.m_UIPlayer.SetLockDominator(true);
    }

    // ドミネーターを犯罪係数に合わせて設定.
    public void UnlockDominator(float i_Crime)
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        // The panel chooses the mode from the given crime value itself.
        this.m_UIPlayer.SetDominator(i_Crime);
    }

    // 装飾設定.
    public void SetDecoration( UIBattlePlayer.eDecoration i_Deco )
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        this.m_UIPlayer.SetDecoration(i_Deco);
    }

    // ドミネーター射撃.
    public void ShootDominator(UIBattlePlayer.eDominator i_Dominator)
    {
        // Plays the panel's shot and the matching shot animation with the current battery. Only
        // the three firing modes are recorded in m_last_shoot for FullBattery; other values change
        // neither the record nor the animation.
        if (this.m_UIPlayer == null)
        {
            return;
        }

        this.m_UIPlayer.ShootDominator(i_Dominator);

        if ( i_Dominator == UIBattlePlayer.eDominator.PARALYZER )
        {
            m_last_shoot = UIBattlePlayer.eDominator.PARALYZER;
            m_UIShotAnimation.PlayAnimation(UIBattleShotAnimation.eDominator.PARALYZER, m_UIPlayer.Battery);
        } 
        else if (i_Dominator == UIBattlePlayer.eDominator.ELIMINATOR)
        {
            m_last_shoot = UIBattlePlayer.eDominator.ELIMINATOR;
            m_UIShotAnimation.PlayAnimation(UIBattleShotAnimation.eDominator.ELIMINATOR, m_UIPlayer.Battery);
        } 
        else if (i_Dominator == UIBattlePlayer.eDominator.DECOMPOSER)
        {
            m_last_shoot = UIBattlePlayer.eDominator.DECOMPOSER;
            m_UIShotAnimation.PlayAnimation(UIBattleShotAnimation.eDominator.DECOMPOSER, m_UIPlayer.Battery);
        }
    }

    // 敵人数記録.
    public void SetEnemyNum(int i_Num)
    {
        // Resets the displayed count using gauges removed so far. For example, with 2 removed and
        // 6 set, the bar shows 4 of 6.
        m_EnemyNum = i_Num;
        if (m_UIBattleUpper != null)
        {
            m_UIBattleUpper.SetEnemyCount(m_EnemyNum - m_DeadEnemyNum, m_EnemyNum);
        }
    }

    public void SetMapInfo(int i_MoveNum)
    {
        if (m_UIBattleUpper == null)
        {
            return;
        }

        m_UIBattleUpper.SetMapInfo(i_MoveNum);
    }


    public void SetNextMap()
    {
        if (m_UIBattleUpper == null)
        {
            return;
        }

        m_UIBattleUpper.NextMap();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー補給(使用確認)
    public void OpenSupplyGunEnergyWindow()
    {
        // Each OpenXxx method below returns quietly if the popup wrapper was never built, and its
        // matching IsOpenXxx then returns false.
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        m_UIItemUsePopup.OpenUseCheck(USEOPENTEXT, USEOPENTITLE);
    }

    public bool IsOpenSupplyGunEnergyWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenUseCheck();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー購入(購入確認)
    public void OpenBuyGunEnergyWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        m_UIItemUsePopup.OpenBuyCheck(BUYCHECKOPENTEXT, BUYCHECKOPENTITLE);
    }

    public bool IsOpenBuyGunEnergyWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenBuyCheck();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー補給(アイテム使用結果)
    public void OpenUseItemDone1Window()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        // Opens the first result dialog with one more than the current holding as the first count
        // and the holding itself as the second, for example 3 and 2 when 2 are held.
        int aUseTargetItemCount = Singleton<ItemDataManager>.Instance.GetUserItemNum(1003);

        m_UIItemUsePopup.OpenResult1(RESULTTEXT, RESULTTITLE, RESULTCOUNT, aUseTargetItemCount+1, aUseTargetItemCount, RESULTUNIT, RESULTSPRITET);
    }

    public bool IsOpenUseItemDone1Window()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenResult1();
    }

    ///////////////////////////////////////////////////////////////////////
    //年齢確認
    public void OpenAgeCheckWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        m_UIItemUsePopup.OpenAgeCheck(AGECHECKTEXT, AGECHECKTITLE);
    }

    public bool IsOpenAgeCheckWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenAgeCheck();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー購入(アイテム説明)
    public void OpenBuyWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        // Opens the buy details with counts 0 and 1 and the fixed price, icon and name.
        m_UIItemUsePopup.OpenBuy(BUYTEXT, BUYTITLE, 0, 1, BUYUNIT, BUYPRICE, BUYICON, BUYNAME);
    }

    public bool IsOpenBuyWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenBuy();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー購入(アイテム使用結果)
    public void OpenBuyItemDoneWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        int aBuyTargetItemCount = Singleton<ItemDataManager>.Instance.GetUserItemNum(1003);
        // This uses the same first result dialog as the use result, with the holding and holding
        // plus one, for example 2 and 3. IsOpenBuyItemDoneWindow therefore reports the same state
        // as IsOpenUseItemDone1Window.
        m_UIItemUsePopup.OpenResult1(RESULTTEXT2, RESULTTITLE2, RESULTCOUNT2, aBuyTargetItemCount, aBuyTargetItemCount+1, RESULTUNIT2, RESULTSPRITET2);
    }

    public bool IsOpenBuyItemDoneWindow()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenResult1();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー補給(アイテム使用)
    public void OpenSupplyGunEnergyWindow2()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }


        int aUseItemCount = Singleton<ItemDataManager>.Instance.GetUserItemNum(1003);

        // Shows the holding now and after using one, for example 2 and 1. With nothing held, the
        // second count is -1.
        m_UIItemUsePopup.OpenUse(BUTTONTEXT, BUTTONTITLE, aUseItemCount, aUseItemCount-1, BUTTONUNIT, BUTTONICON, BUTTONNAME);
    }

    public bool IsOpenSupplyGunEnergyWindow2()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenUse();
    }

    ///////////////////////////////////////////////////////////////////////
    //ガンエネルギー補給(アイテム使用結果)
    public void OpenUseItemDone2Window()
    {
        if (m_UIItemUsePopup == null)
        {
            return;
        }

        // The second result dialog shows only the use-result text and title, without counts.
        m_UIItemUsePopup.OpenResult2(RESULTTEXT, RESULTTITLE);
    }

    public bool IsOpenUseItemDone2Window()
    {
        if (m_UIItemUsePopup == null)
        {
            return false;
        }

        return m_UIItemUsePopup.IsOpenResult2();
    }

    ///////////////////////////////////////////////////////////////////////
    //サポート表示
    public void OpenSupportMessage(string message, int priority, bool bCommunication, int charaId)
    {
        // Forwards to the player panel, which receives the priority and character id. The second
        // overload also takes a display time.
        if (this.m_UIPlayer == null)
        {
            return;
        }
  
        this.m_UIPlayer.StartMessage(message, priority, bCommunication, charaId);
    }

    public void OpenSupportMessage(string message, int priority, float i_DispTime, bool bCommunication, int charaId)
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        this.m_UIPlayer.StartMessage(message, priority, i_DispTime, bCommunication, charaId);
    }

    //・サポート消す
    public void CloseSupportMessage()
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        this.m_UIPlayer.EndMessage();
    }

    // 射撃ミスの場合ポップアップを表示する処理
    public void OpenShotMissMessage()
    {
        // Routes through the manager's support message states rather than directly to the player
        // panel.
        BCR_TPS_Manager.Instance.OpenSupportMessage(PSY_SupportMessage.MessageState.SHOT_MISS);
    }

    // ドミネーター弾数取得
    public int GetBattery()
    {
        if (this.m_UIPlayer == null)
        {
            return 0;
        }

        // Returns 0 when the player panel is missing, which is the same value as an empty battery.
        return this.m_UIPlayer.Battery;
    }

    ///////////////////////////////////////////////////////////////////////
    //サブドミネーター使用後の本数更新
    public void SetSubDominatorNum(int num)
    {
        if(this.m_UIPlayer != null){
            this.m_UIPlayer.SetSubDominatorNum(num);
        }
    }


    //サブドミネーター
    public void FullBattery()
    {
        // Refills the battery and plays sound entry 10. If the last shot was eliminator or
        // decomposer, the bullet count for that mode is refreshed too.
        if (this.m_UIPlayer != null)
        {
            this.m_UIPlayer.FullBattery();
            BCR_TPS_Audio.Instance.Play( BattleSoundDefine.Se.fileName[10] );

            if (m_last_shoot == UIBattlePlayer.eDominator.ELIMINATOR || m_last_shoot == UIBattlePlayer.eDominator.DECOMPOSER)
            {
                m_UIPlayer.SetBulletNum(m_last_shoot);
            }
        }
    }

    // 交渉バー表示.
    public void OpenNegotiationWindow()
    {
        // Fills the negotiation panel for the lock-on target and opens it. Success rate, effect
        // level and risk for each of the three commands come from the target's personality, and
        // the remaining count is max minus current. The lock-on target is used without a null
        // check, so callers open this only while a target exists.
        if (m_UINegotiation == null)
        {
            return;
        }

        //対象キャラ
        BCR_TPS_Enemy aNegotiationEnemy = m_player.getLockOnTarget();

        //対象キャラのパーソナリティ
        PSY_FPS_BattleCoefCalc.ePersonality aPersonality = aNegotiationEnemy.getPersonality();

        //交渉残り回数取得(最大値 - 現在値)
        int aNegoriationRemain = aNegotiationEnemy.getMaxNegotiation() - aNegotiationEnemy.getCurrentNegotiation();


        // 各交渉のデータ
        PSY_FPS_BattleCoefCalc.NegotiationData negotiationData_Warning = PSY_FPS_BattleCoefCalc.GetNegotiationData(PSY_FPS_BattleCoefCalc.eNegotiationType.Caveat, aPersonality);
        // The calculator's Caveat data feeds WARNING and its Persuasion data feeds CONVICTION.
        // OnClickUINegotiation later reads these values back from the panel.
        PSY_FPS_BattleCoefCalc.NegotiationData negotiationData_Persuasion = PSY_FPS_BattleCoefCalc.GetNegotiationData(PSY_FPS_BattleCoefCalc.eNegotiationType.Persuasion, aPersonality);
        PSY_FPS_BattleCoefCalc.NegotiationData negotiationData_Reproach = PSY_FPS_BattleCoefCalc.GetNegotiationData(PSY_FPS_BattleCoefCalc.eNegotiationType.Reproach, aPersonality);

        m_UINegotiation.SetSuccessRatio(UIBattleNegotiation.eNegotiationType.CONVICTION, negotiationData_Persuasion.success_rate);
        m_UINegotiation.SetSuccessRatio(UIBattleNegotiation.eNegotiationType.REPROACH, negotiationData_Reproach.success_rate);
        m_UINegotiation.SetSuccessRatio(UIBattleNegotiation.eNegotiationType.WARNING, negotiationData_Warning.success_rate);

        m_UINegotiation.SetEffectLevel(UIBattleNegotiation.eNegotiationType.CONVICTION, negotiationData_Persuasion.effect_level);
        m_UINegotiation.SetEffectLevel(UIBattleNegotiation.eNegotiationType.REPROACH, negotiationData_Reproach.effect_level);
        m_UINegotiation.SetEffectLevel(UIBattleNegotiation.eNegotiationType.WARNING, negotiationData_Warning.effect_level);

        m_UINegotiation.SetRiskLevel(UIBattleNegotiation.eNegotiationType.CONVICTION, negotiationData_Persuasion.danger_level);
        m_UINegotiation.SetRiskLevel(UIBattleNegotiation.eNegotiationType.REPROACH, negotiationData_Reproach.danger_level);
        m_UINegotiation.SetRiskLevel(UIBattleNegotiation.eNegotiationType.WARNING, negotiationData_Warning.danger_level);

        // Example: a maximum of 3 with 1 already spent shows 2 remaining.
        m_UINegotiation.SetNegoriationRemain(aNegoriationRemain);

        //敵をタップして表示したスキャンし始める前に交渉ボタンを押さないため、ここで戦闘回避ボタンの当たり判定を消す
        m_UIPlayer.SetEvadeBlankButtonCollider(false);

        // The evade area is disabled first, so it cannot be pressed while the panel is opening;
        // EndDispNegoResult enables it again.
        m_UINegotiation.StartNegotiation();
    }


    public bool IsOpenNegotiationWindow()
    {
        if (m_UINegotiation == null)
        {
            return false;
        }

        return m_UINegotiation.UIActive;
    }

    /// <summary>
    /// Sets the player panel's negotiation button. NONE is used when display is off or the
    /// coefficient is below 300. At 300 or more it is ON while negotiations remain and OFF once
    /// none are left. For example, a stored 3200 (320 shown) with 3 of 3 spent gives OFF.
    /// </summary>
    private void ChangeNegotiationButton(BCR_TPS_Enemy i_Enemy, bool i_disp_flag)
    {
        if (this.m_UIPlayer == null)
        {
            return;
        }

        if (i_disp_flag == false)
        {
            this.m_UIPlayer.SetNegotiationCommand(UIBattlePlayer.eNegotiation.NONE);
        }

        if ( i_Enemy == null )
        {
            return;
        }

        //犯罪係数関連
        float coefrate = i_Enemy.getCurrentCrimeCoefficent() / 10f;

        //交渉残り回数取得(最大値 - 現在値)
        int aNegoriationRemain = i_Enemy.getMaxNegotiation() - i_Enemy.getCurrentNegotiation();

        // The threshold is compared against the value divided by ten, the same scale the dominator
        // bands use.
        if (coefrate >= USE_ELIMINATOR_CRIMECOEFFICIENT)
        {
            if (aNegoriationRemain <= 0)
            {
                this.m_UIPlayer.SetNegotiationCommand(UIBattlePlayer.eNegotiation.OFF);
            }
            else
            {
                this.m_UIPlayer.SetNegotiationCommand(UIBattlePlayer.eNegotiation.ON);
            }
        }
        else
        {
            this.m_UIPlayer.SetNegotiationCommand(UIBattlePlayer.eNegotiation.NONE);
        }
    }

    // 格闘開始.
    public void StartFighting(BCR_TPS_EnemySoldier in_enemy)
    {
        // Opens the fighting panel for this soldier with its gauge speed divided by 1000 and its
        // life as a fraction of max life, then shows the fighting-start message, blocks the evade
        // area and sets the dominator to NONE.
        if (m_UIFighting == null)
        {
            return;
        }

        m_UIFighting.StartFighting(in_enemy.m_enemyAI.attackTimeGaugeSpeed / 1000f);
        m_UIFighting.SetEnemyName(in_enemy.GetEnemyUnitName());
        // Example: 30 of 120 life gives 0.25. The extra true argument is passed only here, on the
        // opening call.
        m_UIFighting.SetEnemyHp((float)in_enemy.GetLife() / (float)in_enemy.GetMaxLife(), true);

        //格ブロー開始用のポップアップ
        BCR_TPS_Manager.Instance.OpenSupportMessage( PSY_SupportMessage.MessageState.FIGHTING_START );

        //敵をタップして表示したスキャンし始める前に交渉ボタンを押さないため、ここで戦闘回避ボタンの当たり判定を消す
        if (this.m_UIPlayer == null)
        {
            return;
        }

        this.m_UIPlayer.SetEvadeBlankButtonCollider(false);

        //格闘開始でドミネーターのモードをなしに設定する
        this.m_UIPlayer.SetDominator(UIBattlePlayer.eDominator.NONE);
    }

    // 格闘中、対象の体力を減らす.
    public void SetFightingEnemyHP(BCR_TPS_EnemySoldier in_enemy)
    {
        // Updates the fighting panel's HP bar from the soldier's current life fraction.
        if (m_UIFighting == null)
        {
            return;
        }

        m_UIFighting.SetEnemyHp((float)in_enemy.GetLife() / (float)in_enemy.GetMaxLife());
    }

    // 格闘終了.
    public void EndFighting()
    {
        // Closes the fighting panel. The evade area is re-enabled only once the player has left
        // melee; otherwise EndFightingSetupCollision can do it later.
        if (m_UIFighting == null)
        {
            return;
        }

        m_UIFighting.EndFighting();

        if(m_player.IsMelee() == false)
            m_UIPlayer.SetEvadeBlankButtonCollider(true);
    }

    //格闘終了後、回避ボタンを有効にする処理
    public void EndFightingSetupCollision()
    {
        // Re-enables the evade area without checking the melee state.
        if (this.m_UIPlayer == null)
        {
            return;
        }
        //ここで回避ボタンの有効処理
        this.m_UIPlayer.SetEvadeBlankButtonCollider(true);
    }



    public bool IsOpenFightingWindow()
    {
        if (m_UIFighting == null)
        {
            return false;
        }

        // The fight counts as open while the panel is shown or while the player is still in melee,
        // so the HUD stays in fighting layout until both end.
        return m_UIFighting.UIActive || m_player.IsMelee();
    }

    /// <summary>
    /// TPSUIのメニューのコールダイダーを設定
    /// </summary>
    /// <param name="a_Flag">If set to <c>true</c> a_ flag.</param>
    public void SetMenuButtonCollider( bool a_Flag )
    {
        // Toggles the upper bar's menu button collider; nothing happens if the upper bar was never
        // built.
        if (m_UIBattleUpper != null)
        {
            m_UIBattleUpper.SetMenuButtonCollider(a_Flag);
        }
    }

    //シーンマスクのフェードアウト
    public void SceneMaskFadeOut(float fadeTime)
    {
        // The scene mask calls are skipped when the mask wrapper is missing, and IsSceneMaskFade
        // then reports false.
        if(m_UISceneMask != null)
            m_UISceneMask.FadeOut(fadeTime);
    }

    //シーンマスクのフェードIN
    public void SceneMaskFadeIn(float fadeTime)
    {
        if (m_UISceneMask != null)
            m_UISceneMask.FadeIn(fadeTime);
    }

    //シーンマスクのフェードイン中か
    public bool IsSceneMaskFade()
    {
        if(m_UISceneMask == null)
            return false;

        return m_UISceneMask.IsPlaying();
    }

    //ゲームリザルトUIに移行するの表示物はここでけす
    public void GameOverUI()
    {
        // Clears the battle markers before the result screen: it returns gauges and tap prompts to
        // their pools while removing them, hides the scan view and sets m_IsGameOver. The later
        // update loops then remove any entries still in the lists. Each early return skips the
        // remaining steps, including setting m_IsGameOver.
        if (m_EnemyGaugeList == null)
        {
            return;
        }

        for (int i = 0; i < m_EnemyGaugeList.Count; i++)
        {
            this.m_UIEnemyManager.ReturnUI(this.m_EnemyGaugeList[i]);
            m_EnemyGaugeList.Remove(this.m_EnemyGaugeList[i]);
        }

        if (m_TapTargetList == null)
        {
            return;
        }

        for (int i = 0; i < m_TapTargetList.Count; i++)
        {
            this.m_UITapTargetManager.ReturnUI(this.m_TapTargetList[i]);
            m_TapTargetList.Remove(this.m_TapTargetList[i]);
        }

        if (m_ScanEnemy == null)
        {
            return;
        }

        m_ScanEnemy.CymaticScanUIActive = false;
        m_ScanEnemy.CrimeCoefficientUIActive = false;
        m_ScanEnemy.Enemy = null;
        // Set last; from now on the timer label freezes and the update loops treat every remaining
        // entry as finished.
        m_IsGameOver = true;
    }

    #endregion
}
