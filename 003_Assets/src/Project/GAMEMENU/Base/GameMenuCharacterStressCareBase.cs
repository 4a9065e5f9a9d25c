/*
 * Base popup window for a stress-care screen. It holds the selected support character (Data),
 * player data, area data and a draw callback that are set from outside, plus the UI labels.
 * CommonStart hides the name widgets and, when Data is set, builds three parameter plates.
 * CommonUpdate then refreshes the name, four coefficient labels and those plates from Data.
 * PopupResultStatus swaps this window for a support-character info popup, and AcceptEndFunction
 * touches AreaData and runs the callback. CommonUpdate indexes the plates that CommonStart
 * creates, so Data has to be set before CommonStart runs.
 */
using UnityEngine;
using System;

namespace GameMenu
{
    public class GameMenuCharacterStressCareBase : Evac_PopupWindow
    {
        public UILabel NameLabel;
        public GameObject NamePlate;

        public UILabel CrimeCoefBeforeLabel;
        public UILabel CrimeCoefAfterLabel;
        public UILabel CrimeCoefDiffLabel;
        public UILabel BodyCoefBeforeLabel;
        public UILabel BodyCoefAfterLabel;
        public UILabel BodyCoefDiffLabel;
        public UILabel IntellgenceCoefBeforeLabel;
        public UILabel IntellgenceCoefAfterLabel;
        public UILabel IntellgenceCoefDiffLabel;
        public UILabel MentalCoefBeforeLabel;
        public UILabel MentalCoefAfterLabel;
        public UILabel MentalCoefDiffLabel;

        public GameObject ParamPlatePrefab;
        public Transform BeforeParamPlateRoot;
        public Transform AfterParamPlateRoot;

        protected AreaData AreaData;
        protected Action DrawCallback;
        public SupportCharacter Data;
        public PlayerBase PlayerData;
        public bool IsResultCharacterStatus { get; set; }


        /// <summary>
        /// Three plate slots, filled by CreateBeforeParamPlate and refreshed in CommonUpdate; slot
        /// i also takes SUPPORT_STATUS_POS[i] as its position.
        /// </summary>
        private GameMenuCommonStatusParts_StressCare[] supportStatus = new GameMenuCommonStatusParts_StressCare[3];

        /// <summary>
        /// Local positions of the three plates from top to bottom: y = 80, about 3, and -80.
        /// </summary>
        private static readonly Vector3[] SUPPORT_STATUS_POS = 
        {
            new Vector3( 0f, 80f, 0f ),
            new Vector3( 0f, 3.05f, 0f ),
            new Vector3( 0f, -80f, 0f )
        };

        /// <summary>
        /// Reset to false in CommonStart and in PopupResultStatus.
        /// </summary>
        public bool ThisKill { get; set; }

        public void SetAreaData( AreaData _AreaData )
        { 
            this.AreaData = _AreaData;
        }

        public AreaData GetAreaData()
        {
            return this.AreaData;
        }
        public void SetDrawCallback( Action _DrawCallback )
        {
            DrawCallback = _DrawCallback;
        }
        public Action GetDrawCallback()
        {
            return DrawCallback;
        }

        /// <summary>
        /// Setting either data source clears IsResultCharacterStatus, so the flag must be set after
        /// the data for PopupResultStatus to act.
        /// </summary>
        public void SetSupportCharacterData( SupportCharacter In )
        {
            IsResultCharacterStatus = false;
            this.Data = In;
        }

        public void SetPlayerBaseData( PlayerBase In )
        {
            IsResultCharacterStatus = false;
            this.PlayerData = In;
        }

        protected void CommonStart()
        {
            ThisKill = false;
            GameMenuEvacUtility.SetActive( NameLabel, false );
            GameMenuEvacUtility.SetActive( this.NamePlate, false );
            if (Data != null)
            {
                // 各ステータスパラメータ
                CreateBeforeParamPlate();
            }
        }

        private void CreateBeforeParamPlate()
        {
            for (int i = 0; i < supportStatus.Length; i++)
            {
                // Slot i is initialized with COEF value i; CommonUpdate later names BODY, INTELLI
                // and MENTAL explicitly for slots 0 to 2.
                GAMEMENUDEFINE.COEF coef = (GAMEMENUDEFINE.COEF)i;
                GameObject paramPlate = GameObject.Instantiate(ParamPlatePrefab) as GameObject;
                supportStatus[i] = paramPlate.GetComponent<GameMenuCommonStatusParts_StressCare>();

                // The position is set after parenting, so it is taken relative to
                // BeforeParamPlateRoot.
                supportStatus[i].SetParent(BeforeParamPlateRoot);
                supportStatus[i].localPosition = SUPPORT_STATUS_POS[i];
                supportStatus[i].Initialize(Data, coef, 10);
                supportStatus[i].Play();
            }
        }

        protected void CommonUpdate()
        {
            if (Data != null)
            {
                // 名前
                if (Data.IsPlayer)
                {
                    GameMenuEvacUtility.SetActive(this.NameLabel, true);
                    GameMenuEvacUtility.SetText(this.NameLabel, "[b]" + Data.Name);
                }
                else
                {
                    GameMenuEvacUtility.SetActive(this.NamePlate, true);
                    GameMenuEvacUtility.MakeCharNameSprite(this.NamePlate, Data.CharacterId);
                }

                // 犯罪係数
                GameMenuEvacUtility.SetActive(this.CrimeCoefBeforeLabel, true);
                // CrimeCoef is treated as tenths and shown with one decimal: 1234 gives 1234 / 10
                // = 123 and 1234 % 10 = 4, shown as "123.4".
                GameMenuEvacUtility.SetText(this.CrimeCoefBeforeLabel, (Data.CrimeCoef / 10).ToString() + "." + (Data.CrimeCoef % 10).ToString());
                // 肉体係数
                GameMenuEvacUtility.SetActive(this.BodyCoefBeforeLabel, true);
                // Body, intelligence and mental coefficients are shown as their raw values.
                GameMenuEvacUtility.SetText(this.BodyCoefBeforeLabel, Data.BodyCoef.ToString());
                // 知力係数
                GameMenuEvacUtility.SetActive(this.IntellgenceCoefBeforeLabel, true);
                GameMenuEvacUtility.SetText(this.IntellgenceCoefBeforeLabel, Data.IntelliCoef.ToString());
                // 精神係数
                GameMenuEvacUtility.SetActive(this.MentalCoefBeforeLabel, true);
                GameMenuEvacUtility.SetText(this.MentalCoefBeforeLabel, Data.MentalCoef.ToString());


                // Plates are refreshed on every call, so changes to Data show up on the next
                // update.
                supportStatus[0].ChangeParam(Data, GAMEMENUDEFINE.COEF.BODY);
                supportStatus[1].ChangeParam(Data, GAMEMENUDEFINE.COEF.INTELLI);
                supportStatus[2].ChangeParam(Data, GAMEMENUDEFINE.COEF.MENTAL);
            }
        }

        protected void PopupResultStatus()
        {
            // Returns early unless the flag was set after the last SetSupportCharacterData or
            // SetPlayerBaseData call.
            if (IsResultCharacterStatus == false)
            {
                return;
            }

            GameMenuCharacterPopWindowSupportCharInfo script;
            // The info popup is opened from a prefab path through the singleton popup manager; if
            // nothing comes back, this window stays open.
            script = (GameMenuCharacterPopWindowSupportCharInfo)Singleton<Evac_PopupWindowManager>.Instance.OpenFromPrefab("GameMenu/Prefabs/Popup/GameMenuCharaPopupWindowSupportCharInfo", null, null);
            if (script != null)
            {
                script.SetSupportCharacterData(Data);
                script.SetPlayerBaseData(PlayerData);
                script.IsSingleButton = true;

                ThisKill = false;
                // This window closes only after the info popup has been opened and filled with the
                // same character and player data.
                CloseGeneral();
            }
        }

        protected void AcceptEndFunction()
        {
            // Guarded so that a window without area data still reaches the callback.
            if(AreaData != null)
            {
                AreaData.GetSortedMissionList();
            }

            // コールバック呼び出し
            if(DrawCallback != null)
            {
                DrawCallback();
            }
        }
    }
}
