/*
 * Fills a popup with four character slots: slot 0 is the player and slots 1–3 are unlocked
 * characters. Each slot has a name, a reading label (slots 1–3 only) and two buttons. Initialize
 * binds buttons and labels by path once, and Setup and Update return early until it has run. Setup
 * fills the slots, lists up to four names whose IsOver is set and writes the next stress care
 * time. Update polls every button, forwards clicks through ButtonClickHandler and refreshes the
 * two remaining-time labels from the footer text each frame.
 */
using LitJson;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 発動チェック用クラス.
/// </summary>
public class UIMissionPUCCOver : Evac_PopupWindow
{
    #region Properties

    /// <summary>
    /// ボタン.
    /// </summary>
    public enum eButton
    {
        /// <summary>
        /// CHARA_1_A to CHARA_4_A and CHARA_1_B to CHARA_4_B are contiguous blocks that
        /// SetCharacter reaches by adding a slot index 0–3, so this order must match ButtonPath.
        /// </summary>
        CLOSE = 0,   // ウィンドウ閉じるボタン
        BG,	         // ウィンドウ枠
        CHARA_1_A,   // キャラ 1 治療
        CHARA_2_A,   // キャラ 2 治療
        CHARA_3_A,   // キャラ 3 治療
        CHARA_4_A,   // キャラ 4 治療
        CHARA_1_B,   // キャラ 1 ケア
        CHARA_2_B,   // キャラ 2 ケア
        CHARA_3_B,   // キャラ 3 ケア
        CHARA_4_B,   // キャラ 4 ケア
        MAX
    }

    /// ボタンクリックハンドラ.
    public event System.Action<eButton> ButtonClickHandler;

    /// ルートオブジェクト
    public GameObject RootObject { get; private set; }

    /// 初期化済みかどうか.
    public bool IsInitialize { get; private set; }

    /// ウィンドウ
    public Evac_PopupWindow Window { get; set; }

    /// 表示しているかどうか
    public bool Active
    {
        get
        {
            return RootObject.activeSelf;
        }
        set
        {
            RootObject.SetActive( value );
        }
    }

    /// ラベル.
    public enum eLabel
    {
        /// <summary>
        /// Reached by offset as well: CHARACTER_OVER_1 + i, CHARACTER_1 + i and CHARACTER_FURI_2 +
        /// (i - 1). There is no reading label for slot 0, and the order must match LabelPath.
        /// </summary>
        STRESS_CARE = 0,
        STRESS_CARE_COUNT_1,
        STRESS_CARE_COUNT_2,
        CHARACTER_OVER_1,
        CHARACTER_OVER_2,
        CHARACTER_OVER_3,
        CHARACTER_OVER_4,
        CHARACTER_1,
        CHARACTER_2,
        CHARACTER_3,
        CHARACTER_4,
        CHARACTER_FURI_2,
        CHARACTER_FURI_3,
        CHARACTER_FURI_4,
        MAX,
    }

    /// スプライト一覧.
    public enum eSprite
    {
        /// <summary>
        /// With MAX at 0 and SpritePath empty, Initialize creates an empty sprite array and looks
        /// nothing up.
        /// </summary>
        MAX
    }

    //----------------------------------------
    // 定数.
    //----------------------------------------

    /// ボタンパス.
	private static readonly string[] ButtonPath =
	{
		"MainObject/ButtonGroup/Button08/Button08",				// CLOSE.
		"CommonBlackBG",				                            // BG.
        "MainObject/ButtonGroup/Character_01/Button07_01/Button07", // CHARA_1_A.
        "MainObject/ButtonGroup/Character_02/Button07_01/Button07", // CHARA_2_A.
        "MainObject/ButtonGroup/Character_03/Button07_01/Button07", // CHARA_3_A.
        "MainObject/ButtonGroup/Character_04/Button07_01/Button07", // CHARA_4_A.
        "MainObject/ButtonGroup/Character_01/Button07_02/Button07", // CHARA_1_B.
        "MainObject/ButtonGroup/Character_02/Button07_02/Button07", // CHARA_2_B.
        "MainObject/ButtonGroup/Character_03/Button07_02/Button07", // CHARA_3_B.
        "MainObject/ButtonGroup/Character_04/Button07_02/Button07", // CHARA_4_B.
    };

    /// ラベルパス.
    private static readonly string[] LabelPath =
    {
        "MainObject/FontGroup/OrdinaryStressCareParts/OrdinaryStressCare01", // 通常ストレスケア  STRESS_CARE.
        "MainObject/FontGroup/OrdinaryStressCareParts/TimeCount01", // 時  STRESS_CARE_COUNT_1.
        "MainObject/FontGroup/OrdinaryStressCareParts/TimeCount02", // 分  STRESS_CARE_COUNT_2.
        "MainObject/FontGroup/CharacterName01", // 探索隊員１  CHARACTER_OVER_1.
        "MainObject/FontGroup/CharacterName02", // 探索隊員２  CHARACTER_OVER_2.
        "MainObject/FontGroup/CharacterName03", // 探索隊員３  CHARACTER_OVER_3.
        "MainObject/FontGroup/CharacterName04", // 探索隊員４  CHARACTER_OVER_4.
        "MainObject/FontGroup/Name_01/Name", // プレイヤー名  CHARACTER_1.
        "MainObject/FontGroup/Name_02/Name", // 救助キャラ２名前  CHARACTER_2.
        "MainObject/FontGroup/Name_03/Name", // 救助キャラ３名前  CHARACTER_3.
        "MainObject/FontGroup/Name_04/Name", // 救助キャラ４名前  CHARACTER_4.
        "MainObject/FontGroup/Name_02/NameKatakana", // フリガナ  CHARACTER_FURI_2.
        "MainObject/FontGroup/Name_03/NameKatakana", // フリガナ  CHARACTER_FURI_3.
        "MainObject/FontGroup/Name_04/NameKatakana", // フリガナ  CHARACTER_FURI_4.
    };
    
    /// スプライトパス
	private static readonly string[] SpritePath =
	{
	};

    #endregion

    #region Variables

    /// ボタン
    private CommonButton[] m_Buttons;
    /// ラベル.
    private UILabel[] m_Labels;
    /// スプライト.
    private UISprite[] m_Sprites;
    #endregion

    #region Functions

    /// <summary>
    /// 初期化.
    /// </summary>
    public void Initialize()
    {
        if ( IsInitialize )
        {
            return ;
        }
        IsInitialize = true;

        RootObject = this.gameObject;

        m_Buttons = new CommonButton[(int)eButton.MAX];
        for( int i = 0; i < (int)eButton.MAX; ++i )
        {
            m_Buttons[i] = RootObject.transform.Find(ButtonPath[i]).GetComponent<CommonButton>();
        }

        m_Labels = new UILabel[(int)eLabel.MAX];
        for( int i = 0; i < (int)eLabel.MAX; ++i )
        {
            m_Labels[i] = RootObject.transform.Find(LabelPath[i]).GetComponent<UILabel>();
        }

        m_Sprites = new UISprite[(int)eSprite.MAX];
        for( int i = 0; i < (int)eSprite.MAX; ++i )
        {
            m_Sprites[i] = RootObject.transform.Find(SpritePath[i]).GetComponent<UISprite>();
        }
    }

    /// <summary>
    /// 表示設定.
    /// </summary>
    public void Setup( MissionData i_MissionData )
    {
        if ( IsInitialize == false ||
            i_MissionData == null )
        {
            return;
        }

        List<string> lstOver = new List<string>();

        //----------------------------------------

        PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
        if ( player != null )
        {
            // The player fills slot 0 with no reading, and both of its buttons follow
            // player.IsOver.
            this.SetCharacter( 0, player.Name, string.Empty, player.IsOver, player.IsOver);
            if ( player.IsOver == true )
            {
                lstOver.Add( player.Name );
            }
        }
        
        //----------------------------------------

        List<UnlockMissionCharacter> lstChara = i_MissionData.UnlockChara;
        // Slots 1–3 take the first three UnlockChara entries; any further entries are ignored.
        for( int i = 0; i < 3; ++i )
        {
            SupportCharacter chara = null;
            if ( i < lstChara.Count )
            {
                chara = UIMissionCommon.GetSupportCharacter( lstChara[i].CharaId);
            }
            if ( chara != null )
            {
                this.SetCharacter( i+1, PSY_CommonUtility.GetCharacterNameKanji(chara.CharacterId), PSY_CommonUtility.GetCharacterNameKatakana(chara.CharacterId), chara.IsOver, chara.IsOver );
            }
            else
            {
                // A missing entry, or an id for which GetSupportCharacter returns null, gets the
                // dash placeholder, an empty reading and both buttons hidden.
                this.SetCharacter( i+1, "--------------", string.Empty, false, false );
            }
        }
        
        //----------------------------------------

        SupportCharacter supportChara = i_MissionData.SupportChara;
        // The over list holds the player first, then the mission's SupportChara if it is set and
        // over; the characters in slots 1–3 are not added to it.
        if ( supportChara != null && supportChara.IsOver )
        {
            lstOver.Add( PSY_CommonUtility.GetCharacterNameKanji(supportChara.CharacterId) );
        }
        // All four labels are written every time, and unused ones are cleared so names from an
        // earlier Setup do not linger; names past the fourth are not shown.
        for( int i = 0; i < 4; ++i ) 
        {
            if ( i < lstOver.Count )
            {
                this.SetOverdCharacter( i, lstOver[i] );
            }
            else
            {
                this.SetOverdCharacter( i, string.Empty );
            }
        }
        
        //----------------------------------------

        if (player != null)
        {
            // Without a player the time label keeps whatever text it had before.
            this.SetStressCareTime(player.NextStressCare);
        }
    }

    /// <summary>
    /// 更新.
    /// </summary>
    public void Update()
    {
        if ( IsInitialize == false )
        {
            return;
        }

        // ボタン
        for( int i = 0; i < (int)eButton.MAX; ++i )
        {
            if ( m_Buttons[i].IsClick == true )
            {
                // ボタン押下状態リセット
                m_Buttons[i].ResetState();
                if ( ButtonClickHandler != null )
                {
                    // The press is reset before the handler is invoked, so each press fires the
                    // handler once, with the button's enum value.
                    ButtonClickHandler.Invoke( (eButton)i );
                }
            }
        }

        // ストレスケア残り時間.
        if ( Singleton<GameMenuManager>.Instance.footerManager != null )
        {
            string text = Singleton<GameMenuManager>.Instance.footerManager.stressCareTimeText;
            // The footer text is split at its first colon: "12:34" gives "12" and "34". With no
            // colon, or with the colon as the last character, both labels keep their old text.
            int separatorIndex = text.IndexOf(':');
            if (separatorIndex >= 0 && separatorIndex + 1 < text.Length)
            {
                m_Labels[(int)eLabel.STRESS_CARE_COUNT_1].text = text.Substring(0, separatorIndex);
                m_Labels[(int)eLabel.STRESS_CARE_COUNT_2].text = text.Substring(separatorIndex + 1, text.Length - separatorIndex - 1);
            }
        }
    }

    /// <summary>
    /// オーバードキャラクター設定.
    /// </summary>
    public void SetOverdCharacter( int i_Index, string i_Name )
    {
        // Expects i_Index 0–3, which selects CHARACTER_OVER_1 to CHARACTER_OVER_4.
        m_Labels[(int)eLabel.CHARACTER_OVER_1 + i_Index].text = i_Name;
    }

    /// <summary>
    /// キャラクター設定.
    /// </summary>
    public void SetCharacter( int i_Index, string i_Name, string i_Furigana, bool i_IsTerapy, bool i_IsCare )
    {
        // i_Index 0–3 picks a slot's name label and its A/B button pair; for example, 2 selects
        // CHARACTER_3, CHARA_3_A and CHARA_3_B.
        m_Labels[(int)eLabel.CHARACTER_1 + i_Index].text = i_Name;
        m_Buttons[(int)eButton.CHARA_1_A + i_Index].gameObject.SetActive( i_IsTerapy );
        m_Buttons[(int)eButton.CHARA_1_B + i_Index].gameObject.SetActive( i_IsCare );

        // フリガナは少ないため、調整.
        if ( i_Index > 0 )
        {
            // Slot i writes reading label CHARACTER_FURI_2 + (i - 1), so slot 2 writes
            // CHARACTER_FURI_3.
            m_Labels[(int)eLabel.CHARACTER_FURI_2 + ( i_Index - 1 )].text = i_Furigana;
        }
    }
    
    /// <summary>
    /// ストレスケア時間設定.
    /// </summary>
	public void SetStressCareTime( DateTime i_Time )
    {
        // "HH" is the 24-hour hour, so 21:05 shows as "21:05" and the date part is dropped.
        m_Labels[(int)eLabel.STRESS_CARE].text = i_Time.ToString( "HH:mm" );
    }
    #endregion
}
