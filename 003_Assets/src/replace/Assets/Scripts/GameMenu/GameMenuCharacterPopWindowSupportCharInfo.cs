/*
 * Displays a character's crime coefficients, portrait, name or name plate, and stress-care times
 * in a popup, and provides static helpers that open the therapy-diagnosis and extraordinary
 * stress-care popups. Callers pass data through the setters before the first frame, because Start
 * hands Data to the three parameter plates it creates. Each Update writes labels and plates from
 * Data, then copies fresh coefficients from the player or support-character managers into Data, so
 * the following frame shows them. Child popups opened through the instance methods are kept in a
 * list, and Update closes and drops one flagged ThisKill per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameMenu
{
    /// <summary>
    /// キャラクター情報ポップアップウィンドウ
    /// </summary>
    public class GameMenuCharacterPopWindowSupportCharInfo : Evac_PopupWindow
    {
        //サポキャラのIDではない
        private const int PLAYER_SUPPORTCHARACTER_ID = 11001;

        public UnityEngine.GameObject CharPhot;              //キャラクター画像
        /// <summary>
        /// Update shows index 0 when Data.Type is 1 and index 1 when it is 2; any other type shows
        /// neither plate.
        /// </summary>
        public GameObject[] PostionPlate = new GameObject[2];//ポジション
        public UILabel NameLabel;                 //名前
        public UILabel CrimeCoefTotal;               //犯罪係数（合計）
        public UILabel BodyCoefLabel;                  //肉体犯罪係数
        public UILabel IntelliCoefLabel;               //知能犯罪係数
        public UILabel MentalCoefLabel;                //精神犯罪係数
        public UILabel NextStressCareTotalLabel;                   //次のストレスチェック
        public UILabel RegularStressCareTotalLabel;                   //定期的なストレスチェック
        public GameObject NoTherapyTicketPopupWindow;//セラピー神の診断がありません

        [SerializeField]
        private UnityEngine.GameObject ParamPrefab;                 //カラーを設定するサンプルプレート

        public Transform ParamRoot;

        //ストレスケア
        public GameObject StressCareButton;
        //セラピー診断
        public GameObject TherapyButton;
        public GameObject CloseButton;

        /// <summary>
        /// Index i holds the plate created for COEF value i, and Update writes body, intelligence
        /// and mental values to indexes 0, 1 and 2 in that order. Update uses them without a null
        /// check, so it relies on Unity calling Start, which fills them, before the first Update.
        /// </summary>
        private GameMenuCommonStatusParts_StressCare[] supportStatus = new GameMenuCommonStatusParts_StressCare[3];

        public GameObject NamePlate;

        /// <summary>
        /// Local positions of the three plates in index order; each row sits 72 units lower and 18
        /// or 19 units further right than the one before.
        /// </summary>
        private static readonly Vector3[] SUPPORT_STATUS_POS = {
				new Vector3( 125.0f, -21.0f, 0.0f ),
				new Vector3( 144.0f, -93.0f, 0.0f ),
				new Vector3( 162.0f, -165.0f, 0.0f )
			};

        /// <summary>
        /// True shows only CloseButton; false shows the stress-care and therapy buttons instead.
        /// Both setters reset it to false, so a caller wanting the single button must set it after
        /// them.
        /// </summary>
        public bool IsSingleButton { get; set; }

        public SupportCharacter Data;                // ポップアップのキャラクターデータ
        public PlayerBase PlayerData;              // ポップアップのPlayerデータ

        /// <summary>
        /// Setting the data also turns the two-button layout back on.
        /// </summary>
        public void SetSupportCharacterData(SupportCharacter In)
        {
            this.IsSingleButton = false;
            this.Data = In;
        }

        public void SetPlayerBaseData(PlayerBase In)
        {
            this.IsSingleButton = false;
            this.PlayerData = In;
        }

        //ストレスケアポップアップ（生成したインスタンスを保持するリスト）
        List<GameMenuCharacterStressCareBase> StressCareWindow = new List<GameMenuCharacterStressCareBase>();

        /// <summary>
        /// 臨時ストレスケアポップアップウィンドウ表示
        /// </summary>
        public void PopupExtraordinaryStressCareWindow(string Name)
        {
            // Uses the SupportCharacter overload with the Character call type. The result is null
            // when the "not needed" message appears or the prefab fails to open, and that null
            // still goes into the list, which CloseChildStressCareWindow skips.
            GameMenuCharacterPopWindowExtraordinaryStressCare result = PopupExtraordinaryStressCareWindow(Data, PlayerData, null, null, STRESSCARE_POPUPWINDOW_CALLTYPE.Character);
            StressCareWindow.Add(result);
        }

        /// <summary>
        /// YES and NO both close the window; any other button name leaves it open.
        /// </summary>
        public static void PopupInputCallback(Evac_PopupWindow window, string buttonName)
        {
            switch (buttonName)
            {
                case "NO":
                    Singleton<Evac_PopupWindowManager>.Instance.Close(window);
                    break;

                case "YES":
                    Singleton<Evac_PopupWindowManager>.Instance.Close(window);
                    break;
            }
        }

        public static void PopupCloseCallback(Evac_PopupWindow window)
        {
        }

        /// <summary>
        /// Type 0 gives the therapy-diagnosis message, 1 the extraordinary stress-care message, and
        /// any other value a generic "coefficient is normal" message.
        /// </summary>
        public static void PopupTherapyUnnecessaryMessage(int Type)
        {
            Evac_PopupWindowGeneral window = Singleton<Evac_PopupWindowManager>.Instance.Open(Evac_PopupWindowManager.PREFAB_TYPE.GENERAL_OK, PopupInputCallback, PopupCloseCallback) as Evac_PopupWindowGeneral;
            switch (Type)
            {
                case 0:
                    window.SetTitleLabel("セラピー診断", string.Empty);
                    window.SetMessageLabel("犯罪係数が正常のため、セラピー診断を\n受ける必要がありません");
                    break;
                case 1:
                    window.SetTitleLabel("臨時ストレスケア", string.Empty);
                    window.SetMessageLabel("犯罪係数が正常のため、臨時ストレスケアを\n行う必要がありません");
                    break;
                default:
                    window.SetTitleLabel("犯罪係数", string.Empty);
                    window.SetMessageLabel("犯罪係数は正常です");
                    break;
            }

            window.SetButtonLabel(0, "CLOSE");
            // Auto close is turned off, so the window closes only through PopupInputCallback.
            window.enableAutoClose = false;
        }

        /// <summary>
        /// セラピー診断表示
        /// </summary>
        public void PopupTherapyDiagnosisWindow(string Name)
        {
            GameMenuCharacterPopWindowTherapyDiagnosis Panel = PopupTherapyDiagnosisWindow(Data, PlayerData, null, null, STRESSCARE_POPUPWINDOW_CALLTYPE.Character);
            StressCareWindow.Add(Panel);
        }

        /// <summary>
        /// ステータスバーのサンプル画像作成
        /// </summary>
        void CreateParamPlate()
        {
            // One plate is built for each of the three COEF values, parented under ParamRoot,
            // placed from SUPPORT_STATUS_POS and initialised with Data, so Data must already be
            // set.
            for (int i = 0; i < 3; i++)
            {
                GAMEMENUDEFINE.COEF type = (GAMEMENUDEFINE.COEF)i;
                GameObject obj = UnityEngine.Object.Instantiate(ParamPrefab) as GameObject;
                supportStatus[i] = obj.GetComponent<GameMenuCommonStatusParts_StressCare>();
                supportStatus[i].SetParent(ParamRoot);
                supportStatus[i].localPosition = SUPPORT_STATUS_POS[i];
                supportStatus[i].Initialize(Data, type, 10);
                supportStatus[i].AddSpriteDepth(17);
                supportStatus[i].Play();
            }
        }

        /// <summary>
        /// 生成したストレスケアウィンドウを削除
        /// </summary>
        void CloseChildStressCareWindow()
        {
            // Only the first window flagged ThisKill is closed on each call; any others wait for
            // later frames. It is removed after the loop because changing a list during foreach
            // throws.
            GameMenuCharacterStressCareBase removeWindow = null;
            foreach (var Parts in StressCareWindow)
            {
                if (Parts != null &&
                    Parts.ThisKill)
                {
                    removeWindow = Parts;
                    Parts.CloseGeneral();
                    break;
                }
            }

            if (removeWindow != null)
                StressCareWindow.Remove(removeWindow);
        }

        /// <summary>
        /// Every data field starts hidden, and Update reveals each one once Data or PlayerData is
        /// present. CharPhot is hidden twice.
        /// </summary>
        void Start()
        {
            GameMenuEvacUtility.SetActive(CharPhot,                 false);
            for (int i = 0; i < PostionPlate.Length; i++)
                GameMenuEvacUtility.SetActive(PostionPlate[i],        false);
            GameMenuEvacUtility.SetActive(NameLabel,                false);
            GameMenuEvacUtility.SetActive(CrimeCoefTotal,              false);
            GameMenuEvacUtility.SetActive(BodyCoefLabel,                 false);
            GameMenuEvacUtility.SetActive(IntelliCoefLabel,              false);
            GameMenuEvacUtility.SetActive(MentalCoefLabel,               false);
            GameMenuEvacUtility.SetActive(NextStressCareTotalLabel,                  false);
            GameMenuEvacUtility.SetActive(RegularStressCareTotalLabel,                  false);
            GameMenuEvacUtility.SetActive(NamePlate,               false);
            GameMenuEvacUtility.SetActive(CharPhot, false);

            // The same button visibility is set again every Update, so IsSingleButton changes made
            // after Start still take effect.
            GameMenuEvacUtility.SetActive(StressCareButton,         !IsSingleButton);
            GameMenuEvacUtility.SetActive(TherapyButton,            !IsSingleButton);
            GameMenuEvacUtility.SetActive(CloseButton,              IsSingleButton);

            CreateParamPlate();

            GameMenuTutorialManager.StartTutorial(TutorialType.CHARA_DESCRIPTION);
        }

        /// <summary>
        /// Releases the portrait that Update loaded through Resources.Load. A texture is only
        /// present if Update ran with Data set.
        /// </summary>
        void OnDestroy()
        {
            UITexture I = CharPhot.GetComponent<UITexture>();
            Resources.UnloadAsset(I.mainTexture);
        }

        /// <summary>
        /// Linear search that returns the first support character with a matching id, or null when
        /// none matches.
        /// </summary>
        SupportCharacter GetSupportCharData(int CharacterId)
        {
            foreach (var supportCharacter in Singleton<CharacterDataManager>.Instance.SupportCharacters)
            {
                if (supportCharacter.CharacterId != CharacterId) continue;

                return supportCharacter;
            }

            return null;
        }

        /// <summary>
        /// Overwrites Data's coefficients and extraordinary stress-care count with the manager's
        /// current values, so the next Update displays them. When no source object is found, Data
        /// is left unchanged.
        /// </summary>
        void UpdateStatus()
        {
            if (Data != null)
            {
                if (Data.IsPlayer)
                {
                    PlayerBase target = Singleton<PlayerDataManager>.Instance.Player;
                    if (target != null)
                    {
                        Data.CrimeCoef = target.CrimeCoef;
                        Data.BodyCoef = target.BodyCoef;
                        Data.IntelliCoef = target.IntelliCoef;
                        Data.MentalCoef = target.MentalCoef;
                        Data.ExStressCareNum = target.ExStressCareNum;
                    }
                    else return;
                }
                else
                {
                    SupportCharacter target = GetSupportCharData(Data.CharacterId);
                    if (target != null)
                    {
                        Data.CrimeCoef = target.CrimeCoef;
                        Data.BodyCoef = target.BodyCoef;
                        Data.IntelliCoef = target.IntelliCoef;
                        Data.MentalCoef = target.MentalCoef;
                        Data.ExStressCareNum = target.ExStressCareNum;
                    }
                    else return;

                }
            }
        }

        void Update()
        {
            // Hour and minute strings for the four regular stress-care slots; the same index is
            // used into both arrays.
            string[] HardCode = { "00", "06", "12", "18" };
            string[] HardByou = { "00", "00", "00", "00" };

            if (Data != null)
            {
                // The same int holds the position type first and, below, the integer part of the
                // crime coefficient.
                int SupportPos = (int)Data.Type;
                switch (SupportPos)
                {
                    case 1: GameMenuEvacUtility.SetActive(PostionPlate[0], true); break;
                    case 2: GameMenuEvacUtility.SetActive(PostionPlate[1], true); break;
                }

                GameMenuEvacUtility.SetActive(CrimeCoefTotal, true);
                // CrimeCoef is displayed with one decimal: 1234 gives 123 and a remainder of 4, so
                // the label shows "123.4".
                SupportPos = Data.CrimeCoef / 10;
                GameMenuEvacUtility.SetText(CrimeCoefTotal, ((int)SupportPos).ToString()+"."+(Data.CrimeCoef%10).ToString());

                GameMenuEvacUtility.SetActive(BodyCoefLabel, true);
                GameMenuEvacUtility.SetText(BodyCoefLabel, Data.BodyCoef.ToString());
                GameMenuEvacUtility.SetActive(IntelliCoefLabel, true);
                GameMenuEvacUtility.SetText(IntelliCoefLabel, Data.IntelliCoef.ToString());
                GameMenuEvacUtility.SetActive(MentalCoefLabel, true);
                GameMenuEvacUtility.SetText(MentalCoefLabel, Data.MentalCoef.ToString());

                // The player is shown with a text name and a portrait chosen by gender. A support
                // character is shown with a name sprite and a portrait chosen by CharacterId.
                if (Data.IsPlayer)
                {
                    GameMenuEvacUtility.SetActive(NameLabel, true);
                    GameMenuEvacUtility.SetText(NameLabel, "[b]" + Data.Name);

                    GameMenuEvacUtility.SetActive(CharPhot, true);
                    UITexture tex = CharPhot.GetComponent<UITexture>();
                    // The portrait is loaded only while none is assigned, so it is loaded once per
                    // popup instead of every frame. The CHIMI extra UI adds an "_EX" suffix to the
                    // path.
                    if (tex.mainTexture == null)
                    {
                        string CharaFaceTexturePath = "Common/Textures/CharacterFace_LL_" + Data.Gender;
                        if (Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI)
                        {
                            CharaFaceTexturePath += "_EX";
                        }

                        tex.mainTexture = (Texture)Resources.Load<Texture2D>(CharaFaceTexturePath);
                    }
                }
                else
                {
                    GameMenuEvacUtility.SetActive(NamePlate, true);
                    GameMenuEvacUtility.MakeCharNameSprite(NamePlate, Data.CharacterId);

                    GameMenuEvacUtility.SetActive(CharPhot, true);
                    UITexture tex = CharPhot.GetComponent<UITexture>();
                    // Same one-time load as the player branch, keyed by CharacterId instead of
                    // Gender.
                    if (tex.mainTexture == null)
                    {
                        string CharaFaceTexturePath = "Common/Textures/CharacterFace_LL_" + Data.CharacterId;
                        if (Singleton<GlobalDataManager>.Instance.extraType == EXTRA_UI.CHIMI)
                        {
                            CharaFaceTexturePath += "_EX";
                        }

                        tex.mainTexture = (Texture)Resources.Load<Texture2D>(CharaFaceTexturePath);
                    }
                }

                // The fill color and the outline color both come from GetCrimCoefColor, with false
                // and true selecting the two variants.
                if (CrimeCoefTotal != null)
                {
                    GameMenuEvacUtility.SetColor(CrimeCoefTotal, GameMenuEvacUtility.GetCrimCoefColor(Data, false));
                    CrimeCoefTotal.effectStyle = UILabel.Effect.Outline;
                    CrimeCoefTotal.effectColor = GameMenuEvacUtility.GetCrimCoefColor(Data, true);
                    CrimeCoefTotal.effectDistance = new Vector2(1.0f, 1.0f);
                }

                // The plates take their values before UpdateStatus refreshes Data, so they, like
                // the labels, show the previous frame's values.
                supportStatus[0].ChangeParam(Data.BodyCoef, GAMEMENUDEFINE.COEF.BODY);
                supportStatus[1].ChangeParam(Data.IntelliCoef, GAMEMENUDEFINE.COEF.INTELLI);
                supportStatus[2].ChangeParam(Data.MentalCoef, GAMEMENUDEFINE.COEF.MENTAL);

                UpdateStatus();
            }

            if (PlayerData != null)
            {
                //-----------------------------
                // 次のストレスケア
                GameMenuEvacUtility.SetActive(NextStressCareTotalLabel, true);
                // Without a footer manager the label is shown but keeps whatever text it already
                // had.
                if (Singleton<GameMenuManager>.Instance.footerManager != null) {
                    GameMenuEvacUtility.SetText( NextStressCareTotalLabel, Singleton<GameMenuManager>.Instance.footerManager.stressCareTimeText );
                }
                // 定期的なストレスケア
                GameMenuEvacUtility.SetActive(RegularStressCareTotalLabel, true);
                // 1 2 3 4
                // 0 6 12 18
                int stressCareIndex = PlayerData.StressCareLocalType < HardCode.Length - 1 ? PlayerData.StressCareLocalType + 1 : 0;
                GameMenuEvacUtility.SetText(RegularStressCareTotalLabel, HardCode[stressCareIndex] + " : " + HardByou[stressCareIndex]);
            }

            GameMenuEvacUtility.SetActive(StressCareButton,         !IsSingleButton);
            GameMenuEvacUtility.SetActive(TherapyButton,            !IsSingleButton);
            GameMenuEvacUtility.SetActive(CloseButton,              IsSingleButton);
            // Cleanup runs every frame, so a child window that sets ThisKill is closed on the next
            // Update.
            CloseChildStressCareWindow();
        }

        /// <summary>
        /// GameMenuCharacterPopWindowTherapyDiagnosisを生成
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="PlayerData"></param>
        public static GameMenuCharacterPopWindowTherapyDiagnosis PopupTherapyDiagnosisWindow(PlayerBase Data, PlayerBase PlayerData, AreaData _AreaData = null, Action DrawCallback = null, STRESSCARE_POPUPWINDOW_CALLTYPE CallType = STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
        {
            // Copies the PlayerBase into a fresh SupportCharacter so both overloads share one code
            // path.
            SupportCharacter InData = new SupportCharacter();
            GameMenuEvacUtility.ConvertPlayerBaseToSupportCharacter(InData, Data);

            return PopupTherapyDiagnosisWindow(InData, PlayerData, _AreaData, DrawCallback, CallType);
        }

        /// <summary>
        /// セラピー診断の内容を設定できるポップアップを生成
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="PlayerData"></param>
        public static GameMenuCharacterPopWindowTherapyDiagnosis PopupTherapyDiagnosisWindow(SupportCharacter Data, PlayerBase PlayerData, AreaData _AreaData = null, Action DrawCallback = null, STRESSCARE_POPUPWINDOW_CALLTYPE CallType = STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
        {
            if (Data != null)
            {
                // The number of held item 1002 is checked only after the lower-limit test passes.
                int remainingNum = Singleton<ItemDataManager>.Instance.GetUserItemNum(1002);
                // The player has no support-character id, so the constant is used to look up the
                // player's lower limit.
                int CharID = (Data.IsPlayer == false) ? Data.CharacterId : PLAYER_SUPPORTCHARACTER_ID;

                // パラメータ非表示の場合は、該当キャラクター解禁状況パラメータに依存
                if ((int)Evac_MenuCharaPageObject.GetParam(Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit, CharID) >= Data.CrimeCoef)
                {
                    // A coefficient at or below the character's lower limit shows message 0 and
                    // returns null. For example, a limit of 800 and a CrimeCoef of 800 gives the
                    // message.
                    PopupTherapyUnnecessaryMessage(0);
                }
                else
                {
                    if (remainingNum > 0)
                    {
                        // The cast assumes the prefab's root component is the therapy-diagnosis
                        // window type.
                        GameMenuCharacterPopWindowTherapyDiagnosis Window = (GameMenuCharacterPopWindowTherapyDiagnosis)Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab("GameMenu/Prefabs/Popup/GameMenuCharaPopupWindowTherapyDiagnosis");

                        if (Window != null)
                        {
                            Window.SetSupportCharacterData(Data);
                            Window.SetPlayerBaseData(PlayerData);
                            Window.SetAreaData(_AreaData);
                            Window.SetDrawCallback(DrawCallback);
                            // Only the Mission call type marks the window as a result-screen
                            // status.
                            if (CallType == STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
                            {
                                Window.IsResultCharacterStatus = true;
                            }
                            else
                            {
                                Window.IsResultCharacterStatus = false;
                            }

                            GameMenuTutorialManager.StartTutorial(TutorialType.PRECEPT);

                            return Window;
                        }
                    }
                    else
                    {
                        // With none of item 1002 held, the shop dialog for that item opens in
                        // place of the diagnosis window.
                        Singleton<GlobalDataManager>.Instance.DialogShop(1002);
                        return null;
                    }
                }
            }

            // Null is also returned when Data is null or the prefab fails to open.
            return null;
        }

        /// <summary>
        /// 臨時ストレスケアポップアップウィンドウ表示
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="PlayerData"></param>
        public static GameMenuCharacterPopWindowExtraordinaryStressCare PopupExtraordinaryStressCareWindow(PlayerBase Data, PlayerBase PlayerData, AreaData _AreaData = null, Action DrawCallback = null, STRESSCARE_POPUPWINDOW_CALLTYPE CallType = STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
        {
            // Converts the data and then delegates, as the therapy-diagnosis overload does.
            SupportCharacter InData = new SupportCharacter();
            GameMenuEvacUtility.ConvertPlayerBaseToSupportCharacter(InData, Data);
            return PopupExtraordinaryStressCareWindow(InData, PlayerData, _AreaData, DrawCallback, CallType);
        }

        /// <summary>
        /// 臨時ストレスケアポップアップウィンドウ表示
        /// </summary>
        /// <param name="Data"></param>
        /// <param name="PlayerData"></param>
        public static GameMenuCharacterPopWindowExtraordinaryStressCare PopupExtraordinaryStressCareWindow(SupportCharacter Data, PlayerBase PlayerData, AreaData _AreaData = null, Action DrawCallback = null, STRESSCARE_POPUPWINDOW_CALLTYPE CallType = STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
        {
            if (Data != null)
            {
                // Unlike therapy diagnosis, this path does not check any item count; only the
                // lower-limit test can block it.
                int CharID = (Data.IsPlayer == false) ? Data.CharacterId : PLAYER_SUPPORTCHARACTER_ID;
                // パラメータ非表示の場合は、該当キャラクター解禁状況パラメータに依存
                if ((int)Evac_MenuCharaPageObject.GetParam(Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit, CharID) >= Data.CrimeCoef)
                {
                    // Message type 1 is the extraordinary stress-care wording.
                    PopupTherapyUnnecessaryMessage(1);
                }
                else
                {
                    GameMenuCharacterPopWindowExtraordinaryStressCare Window = (GameMenuCharacterPopWindowExtraordinaryStressCare)Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab("GameMenu/Prefabs/Popup/GameMenuCharaPopupWindowExtraordinaryStressCare");

                    if (Window != null)
                    {
                        Window.SetSupportCharacterData(Data);
                        Window.SetPlayerBaseData(PlayerData);
                        Window.SetAreaData(_AreaData);
                        Window.SetDrawCallback(DrawCallback);
                        // Mission sets IsResultCharacterStatus, matching the therapy-diagnosis
                        // path.
                        if (CallType == STRESSCARE_POPUPWINDOW_CALLTYPE.Mission)
                        {
                            Window.IsResultCharacterStatus = true;
                        }
                        else
                        {
                            Window.IsResultCharacterStatus = false;
                        }

                        GameMenuTutorialManager.StartTutorial(TutorialType.STRESS_CARE);

                        return Window;
                    }
                }
            }

            // Null is returned when the message is shown, when Data is null, or when the prefab
            // cannot be opened.
            return null;
        }

        /// <summary>
        /// Chooses the windows' IsResultCharacterStatus. The static overloads default to Mission,
        /// while the instance wrappers in this class pass Character.
        /// </summary>
        public enum STRESSCARE_POPUPWINDOW_CALLTYPE
        {
            Character,  //キャラクター詳細ページから開かれたポップアップ
            Mission,    //ミッション結果発表ページから開かれたポップアップ
        }
    }
}
