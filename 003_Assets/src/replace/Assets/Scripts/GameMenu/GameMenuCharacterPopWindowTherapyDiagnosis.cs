/*
 * Runs a confirm-and-spend popup that uses one of item 1002 to bring a character's crime
 * coefficient down to its lower limit. Start builds three after-status plates when Data is set.
 * Update redraws the item count and the before and after values every frame. AcceptButton and the
 * YES answer both check the lower limit first; only then does the coroutine send the item-use
 * request and, once it succeeds, show the results.
 */
using System.Collections;
using UnityEngine;

namespace GameMenu
{
    /// <summary>
    /// 通常版
    /// </summary>
    public class GameMenuCharacterPopWindowTherapyDiagnosis : GameMenuCharacterStressCareBase
    {
        public UILabel TherapyMediCertBeforeCount;
        public UILabel TherapyMediCertAfterCount;
        public UILabel TherapyMediCertDiffCount;
        /// <summary>
        /// Whenever Data.IsPlayer is true, this value replaces Data.CharacterId, both for the
        /// lower-limit lookup and in the item-use request.
        /// </summary>
        private const int PLAYER_SUPPORTCHARACTER_ID = 11001;   //サポキャラのIDではない（GameMenuCharacterPopWindowSupportCharInfoと同じ）

        /// <summary>
        /// Filled by CreateAfterParamPlate in Start; Update indexes slots 0 to 2 directly, so it
        /// relies on Start having run with Data set.
        /// </summary>
        GameMenuCommonStatusParts_StressCare[] AfterStatusParts = new GameMenuCommonStatusParts_StressCare[3];

        /// <summary>
        /// One local position per plate index, stacking the three plates vertically at y 80, 3.05
        /// and -80.
        /// </summary>
        private static readonly Vector3[] SUPPORT_STATUS_POS = {
			new Vector3(   0.0f,  80.0f, 0.0f ),
			new Vector3(   0.0f,   3.05f, 0.0f ),
			new Vector3(   0.0f, -80.0f, 0.0f )
		};


        ApiProcess apiProcess = new ApiProcess();

        /// <summary>
        /// Forwards to the shared static popup with this window's Data and PlayerData, passes no
        /// callbacks and tags the caller as Character; the Name argument is not passed on.
        /// </summary>
        public void PopupExtraordinaryStressCareWindow(string Name)
        {
            GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(Data, PlayerData, null, null, GameMenuCharacterPopWindowSupportCharInfo.STRESSCARE_POPUPWINDOW_CALLTYPE.Character);
        }

        /// <summary>
        /// ステータスバーのサンプル画像作成
        /// </summary>
        void CreateAfterParamPlate()
        {
            // The loop index is both the COEF value cast from i and the row in SUPPORT_STATUS_POS,
            // so plate i shows coefficient i at position i.
            for (int i = 0; i < 3; i++) 
            {
                GAMEMENUDEFINE.COEF type = (GAMEMENUDEFINE.COEF)i;
                GameObject obj = Object.Instantiate(ParamPlatePrefab) as GameObject;
                AfterStatusParts[i] = obj.GetComponent<GameMenuCommonStatusParts_StressCare>();
                AfterStatusParts[i].SetParent(AfterParamPlateRoot);
                AfterStatusParts[i].localPosition = SUPPORT_STATUS_POS[i];
                AfterStatusParts[i].Initialize(Data, type, 10);
                AfterStatusParts[i].Play();
            }

        }

        //セラピー神の診断を消費する際に呼び出される
        IEnumerator PopupInputCallbackSub()
        {
            Singleton<GlobalDataManager>.Instance.SetBefforUserNum();

            //受け取ったキャラのキャラクターID
            //プレイヤーの場合はサポートキャラの固定ＩＤを設定
            int CharacterId = (Data.IsPlayer == true) ? PLAYER_SUPPORTCHARACTER_ID : Data.CharacterId;
            //サーバーへ消費要求をだす	
            Singleton<CommunicationManager>.Instance.Send.ItemUseProcess(1002, 1, CharacterId);
 
            //結果待ち
            yield return StartCoroutine(this.apiProcess.Process(CONNECTION_PROCESS.ITEM_USE_PROCESS));

            // Check Error
            if (this.apiProcess.isError == false)
            {
                // Reached only when the API process reports no error; on error the coroutine ends
                // without showing a result, and the confirmation window has already been closed.
                ThisKill = true;
                PopupResultStatus();
                AcceptEndFunction();
                MetapsAnalyticsScript.TrackEvent("character", "TherapyDiagnosis");
                Singleton<GlobalDataManager>.Instance.DialogItemGet();
            } 
        }

        /// <summary>
        /// セラピー診断ポップアップ：ボタンが押されたら呼び出される
        /// </summary>
        /// <param name="buttonName"></param>
        public void PopupInputCallback(Evac_PopupWindow window, string buttonName)
        {
            // Button names match the labels set in PopupTherapyCheckeMessage; any other name is
            // ignored.
            switch (buttonName)
            {
                case "NO":
                    Singleton<Evac_PopupWindowManager>.Instance.Close(window);
                    break;

                // Checks the lower limit again at the moment of confirming. If the limit is at or
                // above the current CrimeCoef, a message is shown and this window stays open,
                // because auto-close is off.
                case "YES":
                    {
                        // パラメータ非表示の場合は、該当キャラクター解禁状況パラメータに依存
                        if ((int)Evac_MenuCharaPageObject.GetParam(Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit, (Data.IsPlayer == true) ? PLAYER_SUPPORTCHARACTER_ID : Data.CharacterId) >= Data.CrimeCoef)
                        {
                            GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyUnnecessaryMessage(0);
                        }
                        else
                        {
                            // StartCoroutine runs the coroutine up to its first yield, so the
                            // request is sent before the window closes on the next line.
                            StartCoroutine(PopupInputCallbackSub());
                            Singleton<Evac_PopupWindowManager>.Instance.Close(window);
                        }
                        break;
                    }
            }
        }

        /// <summary>
        /// Passed to Open along with PopupInputCallback; it does nothing.
        /// </summary>
        public void PopupCloseCallback(Evac_PopupWindow window)
        {
        }

        /// <summary>
        /// セラピー診断ポップアップ表示
        /// </summary>
        public void PopupTherapyCheckeMessage()
        {
            Evac_PopupWindowGeneral window = Singleton<Evac_PopupWindowManager>.Instance.Open(Evac_PopupWindowManager.PREFAB_TYPE.GENERAL_YES_NO, PopupInputCallback, PopupCloseCallback) as Evac_PopupWindowGeneral;
            window.SetTitleLabel("セラピー診断", string.Empty);
            window.SetMessageLabel("セラピー診断を実行します。\nよろしいですか？");
            window.SetButtonLabel(0, "NO");
            window.SetButtonLabel(1, "YES");
            // With auto-close off, the window closes only through the Close calls in
            // PopupInputCallback.
            window.enableAutoClose = false;

        }

        /// <summary>
        /// セラピー診断開始時に呼び出される
        /// </summary>
        public void AcceptButton()
        {
            // パラメータ非表示の場合は、該当キャラクター解禁状況パラメータに依存
            if ((int)Evac_MenuCharaPageObject.GetParam(Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit, (Data.IsPlayer == true) ? PLAYER_SUPPORTCHARACTER_ID : Data.CharacterId) >= Data.CrimeCoef)
            {
                // A lower limit at or above the current coefficient leaves nothing to reduce, so
                // the confirmation popup is not opened.
                GameMenuCharacterPopWindowSupportCharInfo.PopupTherapyUnnecessaryMessage(0);
            }
            else
            {
                PopupTherapyCheckeMessage();
            }
        }



        void Start()
        {
            // CommonStart runs before the plates are built; without Data, no plates are created.
            CommonStart();

            if (Data != null)
            {
                CreateAfterParamPlate();
            }
        }

        void Update()
        {
            CommonUpdate();

            int remainingNum = Singleton<ItemDataManager>.Instance.GetUserItemNum(1002);
            GameMenuEvacUtility.SetText(TherapyMediCertBeforeCount, remainingNum.ToString());
            // The after count stops at 0. For example, 3 shows as 3, 2 and "-1", and 0 shows as 0,
            // 0 and "-1".
            GameMenuEvacUtility.SetText(TherapyMediCertAfterCount, (remainingNum > 0) ? (remainingNum - 1).ToString() : "0");
            GameMenuEvacUtility.SetText(TherapyMediCertDiffCount, "-1");

            if (Data != null)
            {
                int CharacterId = (Data.IsPlayer == true) ? PLAYER_SUPPORTCHARACTER_ID : Data.CharacterId;

                int Lower = (int)Evac_MenuCharaPageObject.GetParam(Evac_MenuCharaPageObject.SUPPORTCHAR_DATA.crime_coef_lower_limit, CharacterId);
                // The coefficient is shown with one decimal place by splitting it into /10 and
                // %10. For example, a Lower of 85 shows "8.5", and a CrimeCoef of 123 gives Consum
                // 38, shown as "-3.8".
                int Consum = Data.CrimeCoef - Lower;
                GameMenuEvacUtility.SetText(CrimeCoefAfterLabel, ((int)Lower / 10).ToString() + "." + (Lower % 10).ToString());
                GameMenuEvacUtility.SetText(CrimeCoefDiffLabel, "-" + ((int)Consum / 10).ToString() + "." + (Consum % 10).ToString());

                // The body, intelligence and mental diffs are always shown as 0.
                int Num = 0;
                GameMenuEvacUtility.SetActive(BodyCoefDiffLabel, true);
                GameMenuEvacUtility.SetText(BodyCoefDiffLabel, Num.ToString());
                GameMenuEvacUtility.SetActive(IntellgenceCoefDiffLabel, true);
                GameMenuEvacUtility.SetText(IntellgenceCoefDiffLabel, Num.ToString());
                GameMenuEvacUtility.SetActive(MentalCoefDiffLabel, true);
                GameMenuEvacUtility.SetText(MentalCoefDiffLabel, Num.ToString());

                // The plates are refreshed from the current Data on every frame.
                AfterStatusParts[0].ChangeParam(Data, GAMEMENUDEFINE.COEF.BODY);
                AfterStatusParts[1].ChangeParam(Data, GAMEMENUDEFINE.COEF.INTELLI);
                AfterStatusParts[2].ChangeParam(Data, GAMEMENUDEFINE.COEF.MENTAL);
            }
        }
    }
}
