/*
 * Drives the battle screen's item-use dialogs: a set of popups under one root, each with labels,
 * sprites and buttons found by path when the object is built, plus one background button they
 * share. A caller opens a popup with an Open* method, which fills its text, activates it, starts
 * its window and records it in m_PopupId. Update polls every button and raises ButtonClickHandler
 * with the matching eButton, so clicks are only reported while it is being called. Close* methods
 * only ask a window to close; the popup and background are hidden later in OnFinishedClose, which
 * reads m_PopupId. The buy check instead hands off to a shop dialog and reports back through
 * BuyDominatorCallback.
 */
using UnityEngine;

public class UIBattleItemUsePopup
{
    /// <summary>
    /// Used only when the constructor gets a null root; GameObject.Find matches only active
    /// objects, so the root must be active at that moment.
    /// </summary>
    private static readonly string ROOT_OBJECT_PATH = "UIRoot/UiBattle_Window/ItemuUsePopup";
    private static readonly string BG_OBJECT_PATH = "UIRoot/UiBattle_Window/CommonBlackBG";

    /// <summary>
    /// Child name looked up under each popup object to give its PSY_PopupWindow a MainObject, so
    /// every popup in GameObjectPath must have a child with this name.
    /// </summary>
    private static readonly string POPUP_MAIN_OBJECT_PATH = "MainObject";

    /// <summary>
    /// Indexed by eGameObject, so order and count (7) must match that enum. The enum names differ
    /// from these: BUY_CHECK is UseItemCheck02, USE is UseItemCheck03, BUY is UseItemBuyCheck03,
    /// RESULT_1 is UseItemDone01.
    /// </summary>
    private static readonly string[] GameObjectPath = new string[]
    {
        "UseItemCheck01",
        "UseItemCheck02",
        "UseItemCheck03",
        "UseItemBuyCheck03",
        "UseItemDone01",
        "UseItemDone02",
		"AgeCheck",
    };

    /// <summary>
    /// Also indexed by eGameObject: the frame child of each popup whose animation is handed to its
    /// PSY_PopupWindow, e.g. index 2 (USE) resolves UseItemCheck03/Frame03.
    /// </summary>
    private static readonly string[] PopupFramePath = new string[]
    {
        "Frame02",
        "Frame02",
        "Frame03",
        "Frame03",
        "Frame02",
        "Frame02",
		"Frame03",
    };

    /// <summary>
    /// Indexed by eButton, 21 entries. Each popup lists its buttons as close, yes, no (results have
    /// close and ok, the age check has close and four choices), so inserting a path shifts every
    /// later enum value.
    /// </summary>
    private static readonly string[] ButtonPath = new string[]
    {
        "UseItemCheck01/MainObject/Button08A_btn",
        "UseItemCheck01/MainObject/Button02A_btn",
        "UseItemCheck01/MainObject/Button03A_btn",
        "UseItemCheck02/MainObject/Button08A_btn",
        "UseItemCheck02/MainObject/Button02A_btn",
        "UseItemCheck02/MainObject/Button03A_btn",
        "UseItemCheck03/MainObject/Button08A_btn",
        "UseItemCheck03/MainObject/Button02A_btn",
        "UseItemCheck03/MainObject/Button03A_btn",
        "UseItemBuyCheck03/MainObject/Button08A_btn",
        "UseItemBuyCheck03/MainObject/Button02A_btn",
        "UseItemBuyCheck03/MainObject/Button03A_btn",
        "UseItemDone01/MainObject/Button08A_btn",
        "UseItemDone01/MainObject/Button02A_btn",
        "UseItemDone02/MainObject/Button08A_btn",
        "UseItemDone02/MainObject/Button02A_btn",
		"AgeCheck/MainObject/Button08A_btn",
		"AgeCheck/MainObject/Button06A01_btn",
		"AgeCheck/MainObject/Button06A02_btn",
		"AgeCheck/MainObject/Button06A03_btn",
		"AgeCheck/MainObject/Button06A04_btn",
    };

    /// <summary>
    /// Indexed by eLabel, 28 entries, in the same popup order as GameObjectPath; the entries under
    /// etc/ hold the titles and the count units.
    /// </summary>
    private static readonly string[] LabelPath = new string[]
    {
        "UseItemCheck01/MainObject/FontInfomation_lbl",
        "UseItemCheck01/MainObject/etc/FontUseCheck",
        "UseItemCheck02/MainObject/FontInfomation_lbl",
        "UseItemCheck02/MainObject/etc/FontUseCheck",
        "UseItemCheck03/MainObject/FontInfomation_lbl",
        "UseItemCheck03/MainObject/etc/FontUseCheck",
        "UseItemCheck03/MainObject/FontCount01",
        "UseItemCheck03/MainObject/FontCount02",
        "UseItemCheck03/MainObject/etc/FontCount01b",
        "UseItemCheck03/MainObject/etc/FontCount02b",
        "UseItemBuyCheck03/MainObject/FontInfomation_lbl",
        "UseItemBuyCheck03/MainObject/etc/FontUseCheck",
        "UseItemBuyCheck03/MainObject/FontCount01",
        "UseItemBuyCheck03/MainObject/FontCount02",
        "UseItemBuyCheck03/MainObject/etc/FontCount01b",
        "UseItemBuyCheck03/MainObject/etc/FontCount02b",
        "UseItemBuyCheck03/MainObject/FontSubDominatorPrice",
        "UseItemDone01/MainObject/FontInfomation_lbl",
        "UseItemDone01/MainObject/etc/FontUseCheck",
        "UseItemDone01/MainObject/etc/FontStockCountInfo",
        "UseItemDone01/MainObject/FontCount01",
        "UseItemDone01/MainObject/FontCount02",
        "UseItemDone01/MainObject/etc/FontCount01b",
        "UseItemDone01/MainObject/etc/FontCount02b",
        "UseItemDone02/MainObject/FontInfomation_lbl",
        "UseItemDone02/MainObject/etc/FontUseCheck",
		"AgeCheck/MainObject/AgeCheckInfo",
		"AgeCheck/MainObject/etc/AgeCheck",
    };

    /// <summary>
    /// Indexed by eSprite; only the USE, BUY and RESULT_1 popups show images.
    /// </summary>
    private static readonly string[] SpritePath = new string[]
    {
        "UseItemCheck03/MainObject/ItemIconDominator",
        "UseItemCheck03/MainObject/ItemName_keitaidomideita",
        "UseItemBuyCheck03/MainObject/ItemIconDominator",
        "UseItemBuyCheck03/MainObject/ItemName_keitaidomideita",
        "UseItemDone01/MainObject/ItemIconDominator",
    };

    /// <summary>
    /// Each value is also the ButtonPath index and is what ButtonClickHandler receives, from a
    /// direct click or, for the *_CLOSE members, from a background click.
    /// </summary>
    public enum eButton
    {
        USE_CHECK_CLOSE = 0,
        USE_CHECK_YES,
        USE_CHECK_NO,
        BUY_CHECK_CLOSE,
        BUY_CHECK_YES,
        BUY_CHECK_NO,
        USE_CLOSE,
        USE_YES,
        USE_NO,
        BUY_CLOSE,
        BUY_YES,
        BUY_NO,
        RESULT_1_CLOSE,
        RESULT_1_OK,
        RESULT_2_CLOSE,
        RESULT_2_OK,
		AGE_CHECK_CLOSE,
		AGE_CHECK_1,
		AGE_CHECK_2,
		AGE_CHECK_3,
		AGE_CHECK_4,

        MAX,
    }

    /// <summary>
    /// Indexes GameObjectPath, PopupFramePath, m_GameObjects and m_PopupWindows; MAX is used in
    /// m_PopupId to mean no popup is tracked.
    /// </summary>
    public enum eGameObject
    {
        USE_CHECK = 0,
        BUY_CHECK,
        USE,
        BUY,
        RESULT_1,
        RESULT_2,
		AGE_CHECK,

        MAX,
    }
    /// <summary>
    /// Indexes LabelPath and m_Labels; each Open* writes only the labels of its own popup.
    /// </summary>
    public enum eLabel
    {
        USE_CHECK_TEXT = 0,
        USE_CHECK_TITLE,
        BUY_CHECK_TEXT,
        BUY_CHECK_TITLE,
        USE_TEXT,
        USE_TITLE,
        USE_COUNT_BEFORE,
        USE_COUNT_AFTER,
        USE_COUNT_UNIT_BEFORE,
        USE_COUNT_UNIT_AFTER,
        BUY_TEXT,
        BUY_TITLE,
        BUY_COUNT_BEFORE,
        BUY_COUNT_AFTER,
        BUY_COUNT_UNIT_BEFORE,
        BUY_COUNT_UNIT_AFTER,
        BUY_PRICE,
        RESULT_1_TEXT,
        RESULT_1_TITLE,
        RESULT_1_COUNT,
        RESULT_1_COUNT_BEFORE,
        RESULT_1_COUNT_AFTER,
        RESULT_1_COUNT_UNIT_BEFORE,
        RESULT_1_COUNT_UNIT_AFTER,
        RESULT_2_TEXT,
        RESULT_2_TITLE,
        AGE_CHECK_TEXT,
        AGE_CHECK_TITLE,

        MAX,
    }
    public enum eSprite
    {
        USE_ICON,
        USE_NAME,
        BUY_ICON,
        BUY_NAME,
        RESULT_1_ICON,

        MAX,
    }

    /// <summary>
    /// Raised only from Update, never from the Open or Close methods.
    /// </summary>
    public event System.Action<eButton> ButtonClickHandler;

    public GameObject RootObject { get; private set; }

    /// <summary>
    /// Background button shared by all popups; every Open* shows it and OnFinishedClose hides it.
    /// </summary>
    private CommonButton m_Bg;
    private GameObject[] m_GameObjects;
    private CommonButton[] m_Buttons;
    private UILabel[] m_Labels;
    private UISprite[] m_Sprites;
    /// <summary>
    /// One per eGameObject, all wired to the same OnFinishedClose handler, which is why that
    /// handler relies on m_PopupId to know which popup to hide.
    /// </summary>
    private PSY_PopupWindow[] m_PopupWindows;

    /// <summary>
    /// Popup most recently opened: each Open* overwrites it, OnFinishedClose resets it to MAX, and
    /// Update uses it to turn a background click into a close button.
    /// </summary>
    private eGameObject m_PopupId = eGameObject.MAX;
    /// <summary>
    /// Cleared by OpenBuyCheck and set by BuyDominatorCallback; IsOpenBuyCheck reports its inverse.
    /// </summary>
    bool m_buyEndFlag;
    /// <summary>
    /// Last value given to BuyDominatorCallback; meaningful only once m_buyEndFlag is true.
    /// </summary>
    bool m_buyResult;

	/// <summary>
	/// Either argument may be null, and then that object is found by path. Every path table is
	/// resolved here, so a renamed or missing child makes Transform.Find return null and the member
	/// access on it throws at construction.
	/// </summary>
	public UIBattleItemUsePopup(GameObject i_root,GameObject i_rootbg)
    {
        this.RootObject = i_root;
		if (RootObject == null) {
			this.RootObject		= GameObject.Find(ROOT_OBJECT_PATH);
		}

        this.m_GameObjects = new GameObject[(int)eGameObject.MAX];
        for (int index = 0; index < (int)eGameObject.MAX; ++index)
        {
            // Every popup starts hidden; only an Open* call activates one.
            this.m_GameObjects[index] = this.RootObject.transform.Find(GameObjectPath[index]).gameObject;
            this.m_GameObjects[index].SetActive(false);
        }
        this.m_Buttons = new CommonButton[(int)eButton.MAX];
        for (int index = 0; index < (int)eButton.MAX; ++index)
        {
            this.m_Buttons[index] = this.RootObject.transform.Find(ButtonPath[index]).GetComponent<CommonButton>();
        }
        this.m_Labels = new UILabel[(int)eLabel.MAX];
        for (int index = 0; index < (int)eLabel.MAX; ++index)
        {
            this.m_Labels[index] = this.RootObject.transform.Find(LabelPath[index]).GetComponent<UILabel>();
        }
        this.m_Sprites = new UISprite[(int)eSprite.MAX];
        for (int index = 0; index < (int)eSprite.MAX; ++index)
        {
            this.m_Sprites[index] = this.RootObject.transform.Find(SpritePath[index]).GetComponent<UISprite>();
        }
        this.m_PopupWindows = new PSY_PopupWindow[(int)eGameObject.MAX];
        for (int index = 0; index < (int)eGameObject.MAX; ++index)
        {
            this.m_PopupWindows[index] = new PSY_PopupWindow();
            // Uses the legacy Animation component of the popup's frame child.
            this.m_PopupWindows[index].Anime = this.m_GameObjects[index].transform.Find(PopupFramePath[index]).animation;
            this.m_PopupWindows[index].MainObject = this.m_GameObjects[index].transform.Find(POPUP_MAIN_OBJECT_PATH).gameObject;
            this.m_PopupWindows[index].OnFinishedClose += this.OnFinishedClose;
            this.m_PopupWindows[index].Initialize();
        }

		// Background comes from the passed object if given, otherwise from BG_OBJECT_PATH, which
		// GameObject.Find only matches while active.
		if (i_rootbg != null) {
			this.m_Bg				= i_rootbg.GetComponent<CommonButton>();
		} else {
			this.m_Bg				= GameObject.Find(BG_OBJECT_PATH).GetComponent<CommonButton>();
		}
    }

    /// <summary>
    /// Polls instead of receiving events: each clicked button is reset and then reported as its
    /// eButton index, so several clicks in one frame are reported in enum order.
    /// </summary>
    public void Update()
    {
        for (int index = 0; index < (int)eButton.MAX; ++index)
        {
            if (this.m_Buttons[index].IsClick)
            {
                this.m_Buttons[index].ResetState();
                if (this.ButtonClickHandler != null)
                {
                    this.ButtonClickHandler((eButton)index);
                }
            }
        }

        // A background click is turned into the close button of the popup in m_PopupId, e.g. with
        // USE open it reports USE_CLOSE (6).
        if (this.m_Bg.IsClick)
        {
            if (this.ButtonClickHandler != null)
            {
                switch (this.m_PopupId)
                {
                case eGameObject.USE_CHECK:
                    this.ButtonClickHandler(eButton.USE_CHECK_CLOSE);
                    break;
                case eGameObject.BUY_CHECK:
                    this.ButtonClickHandler(eButton.BUY_CHECK_CLOSE);
                    break;
                case eGameObject.USE:
                    this.ButtonClickHandler(eButton.USE_CLOSE);
                    break;
                case eGameObject.BUY:
                    this.ButtonClickHandler(eButton.BUY_CLOSE);
                    break;
                case eGameObject.RESULT_1:
                    this.ButtonClickHandler(eButton.RESULT_1_CLOSE);
                    break;
                case eGameObject.RESULT_2:
                    this.ButtonClickHandler(eButton.RESULT_2_CLOSE);
                    break;
				case eGameObject.AGE_CHECK:
					this.ButtonClickHandler(eButton.AGE_CHECK_CLOSE);
					break;
                // MAX, no popup tracked, so the background click is dropped.
                default:
                    break;
                }
            }
            // Reset happens whether or not a click was reported.
            this.m_Bg.ResetState();
        }
    }

    /// <summary>
    /// Shows the first confirmation popup with the given body text and title, recording it in
    /// m_PopupId last.
    /// </summary>
    public void OpenUseCheck(string i_Text, string i_Title)
    {
        this.RootObject.SetActive(true);
        this.m_Labels[(int)eLabel.USE_CHECK_TEXT].text = i_Text;
        this.m_Labels[(int)eLabel.USE_CHECK_TITLE].text = i_Title;
        this.m_GameObjects[(int)eGameObject.USE_CHECK].SetActive(true);
        // Points the background at this popup's close button, matching the close mapping in
        // Update.
        this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.USE_CHECK_CLOSE].gameObject);
        this.m_Bg.gameObject.SetActive(true);
        this.m_PopupWindows[(int)eGameObject.USE_CHECK].Open();
        this.m_PopupId = eGameObject.USE_CHECK;
    }

    /// <summary>
    /// Only starts the close; the popup stays active, and IsOpenUseCheck stays true, until
    /// OnFinishedClose runs.
    /// </summary>
    public void CloseUseCheck()
    {
        this.m_PopupWindows[(int)eGameObject.USE_CHECK].Close();
    }

    /// <summary>
    /// Uses activeInHierarchy, so it is also false whenever RootObject is inactive.
    /// </summary>
    public bool IsOpenUseCheck()
    {
        return this.m_GameObjects[(int)eGameObject.USE_CHECK].activeInHierarchy;
    }

    /// <summary>
    /// Given to DialogShop as its completion callback; records that the shop dialog ended and its
    /// boolean outcome.
    /// </summary>
    public void BuyDominatorCallback(bool i_msg)
    {
        m_buyEndFlag = true;
        m_buyResult = i_msg;
    }

    /// <summary>
    /// Opens a shop dialog rather than a local popup and leaves m_PopupId as it was; clearing
    /// m_buyEndFlag first makes IsOpenBuyCheck return true until BuyDominatorCallback runs.
    /// </summary>
    public void OpenBuyCheck(string i_Text, string i_Title)
    {
        m_buyEndFlag = false;
        Singleton<GlobalDataManager>.Instance.DialogShop(1003, this.BuyDominatorCallback);
    }

    /// <summary>
    /// Starts closing the BUY_CHECK window; its object is hidden in OnFinishedClose.
    /// </summary>
    public void CloseBuyCheck()
    {
        this.m_PopupWindows[(int)eGameObject.BUY_CHECK].Close();
    }

    /// <summary>
    /// A bool field starts false, so this also returns true before any OpenBuyCheck call.
    /// </summary>
    public bool IsOpenBuyCheck()
    {
        return !m_buyEndFlag;
    }

    /// <summary>
    /// Read it after IsOpenBuyCheck turns false; before that it holds the previous callback's
    /// value, or false if there was none.
    /// </summary>
    public bool GetBuyResult()
    {
        return m_buyResult;
    }

    /// <summary>
    /// Shows the item-use confirmation with stock before and after, e.g. 3 and 2; the same i_Unit
    /// fills both unit labels, and i_Icon and i_Name are sprite names, not display text.
    /// </summary>
    public void OpenUse(string i_Text, string i_Title, int i_CountBefore, int i_CountAfter, string i_Unit, string i_Icon, string i_Name)
    {
        this.RootObject.SetActive(true);
        this.m_Labels[(int)eLabel.USE_TEXT].text = i_Text;
        this.m_Labels[(int)eLabel.USE_TITLE].text = i_Title;
        this.m_Labels[(int)eLabel.USE_COUNT_BEFORE].text = i_CountBefore.ToString();
        this.m_Labels[(int)eLabel.USE_COUNT_AFTER].text = i_CountAfter.ToString();
        this.m_Labels[(int)eLabel.USE_COUNT_UNIT_BEFORE].text = i_Unit;
        this.m_Labels[(int)eLabel.USE_COUNT_UNIT_AFTER].text = i_Unit;
        this.m_Sprites[(int)eSprite.USE_ICON].spriteName = i_Icon;
        this.m_Sprites[(int)eSprite.USE_NAME].spriteName = i_Name;
        this.m_GameObjects[(int)eGameObject.USE].SetActive(true);
        this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.USE_CLOSE].gameObject);
        this.m_Bg.gameObject.SetActive(true);
        this.m_PopupWindows[(int)eGameObject.USE].Open();
        this.m_PopupId = eGameObject.USE;
    }

    /// <summary>
    /// Starts the close; IsOpenUse stays true until OnFinishedClose.
    /// </summary>
    public void CloseUse()
    {
        this.m_PopupWindows[(int)eGameObject.USE].Close();
    }

    public bool IsOpenUse()
    {
        return this.m_GameObjects[(int)eGameObject.USE].activeInHierarchy;
    }

    /// <summary>
    /// Same layout as OpenUse plus a price label filled by plain int ToString, so 1200 shows as
    /// 1200 with no separators.
    /// </summary>
    public void OpenBuy(string i_Text, string i_Title, int i_CountBefore, int i_CountAfter, string i_Unit, int i_Price, string i_Icon, string i_Name)
    {
        this.RootObject.SetActive(true);
        this.m_Labels[(int)eLabel.BUY_TEXT].text = i_Text;
        this.m_Labels[(int)eLabel.BUY_TITLE].text = i_Title;
        this.m_Labels[(int)eLabel.BUY_COUNT_BEFORE].text = i_CountBefore.ToString();
        this.m_Labels[(int)eLabel.BUY_COUNT_AFTER].text = i_CountAfter.ToString();
        this.m_Labels[(int)eLabel.BUY_COUNT_UNIT_BEFORE].text = i_Unit;
        this.m_Labels[(int)eLabel.BUY_COUNT_UNIT_AFTER].text = i_Unit;
        this.m_Labels[(int)eLabel.BUY_PRICE].text = i_Price.ToString();
        this.m_Sprites[(int)eSprite.BUY_ICON].spriteName = i_Icon;
        this.m_Sprites[(int)eSprite.BUY_NAME].spriteName = i_Name;
        this.m_GameObjects[(int)eGameObject.BUY].SetActive(true);
        this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.BUY_CLOSE].gameObject);
        this.m_Bg.gameObject.SetActive(true);
        this.m_PopupWindows[(int)eGameObject.BUY].Open();
        this.m_PopupId = eGameObject.BUY;
    }

    public void CloseBuy()
    {
        this.m_PopupWindows[(int)eGameObject.BUY].Close();
    }

    public bool IsOpenBuy()
    {
        return this.m_GameObjects[(int)eGameObject.BUY].activeInHierarchy;
    }

    /// <summary>
    /// Shows a completed use: i_CountName fills its own count label and only an icon sprite is set,
    /// with no name sprite.
    /// </summary>
    public void OpenResult1(string i_Text, string i_Title, string i_CountName, int i_CountBefore, int i_CountAfter, string i_Unit, string i_Icon)
    {
        this.RootObject.SetActive(true);
        this.m_Labels[(int)eLabel.RESULT_1_TEXT].text = i_Text;
        this.m_Labels[(int)eLabel.RESULT_1_TITLE].text = i_Title;
        this.m_Labels[(int)eLabel.RESULT_1_COUNT].text = i_CountName;
        this.m_Labels[(int)eLabel.RESULT_1_COUNT_BEFORE].text = i_CountBefore.ToString();
        this.m_Labels[(int)eLabel.RESULT_1_COUNT_AFTER].text = i_CountAfter.ToString();
        this.m_Labels[(int)eLabel.RESULT_1_COUNT_UNIT_BEFORE].text = i_Unit;
        this.m_Labels[(int)eLabel.RESULT_1_COUNT_UNIT_AFTER].text = i_Unit;
        this.m_Sprites[(int)eSprite.RESULT_1_ICON].spriteName = i_Icon;
        this.m_GameObjects[(int)eGameObject.RESULT_1].SetActive(true);
        this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.RESULT_1_CLOSE].gameObject);
        this.m_Bg.gameObject.SetActive(true);
        this.m_PopupWindows[(int)eGameObject.RESULT_1].Open();
        this.m_PopupId = eGameObject.RESULT_1;
    }

    public void CloseResult1()
    {
        this.m_PopupWindows[(int)eGameObject.RESULT_1].Close();
    }

    public bool IsOpenResult1()
    {
        return this.m_GameObjects[(int)eGameObject.RESULT_1].activeInHierarchy;
    }

    /// <summary>
    /// Plain text result popup with only body text and title.
    /// </summary>
    public void OpenResult2(string i_Text, string i_Title)
    {
        this.RootObject.SetActive(true);
        this.m_Labels[(int)eLabel.RESULT_2_TEXT].text = i_Text;
        this.m_Labels[(int)eLabel.RESULT_2_TITLE].text = i_Title;
        this.m_GameObjects[(int)eGameObject.RESULT_2].SetActive(true);
        this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.RESULT_2_CLOSE].gameObject);
        this.m_Bg.gameObject.SetActive(true);
        this.m_PopupWindows[(int)eGameObject.RESULT_2].Open();
        this.m_PopupId = eGameObject.RESULT_2;
    }

    public void CloseResult2()
    {
        this.m_PopupWindows[(int)eGameObject.RESULT_2].Close();
    }

    public bool IsOpenResult2()
    {
        return this.m_GameObjects[(int)eGameObject.RESULT_2].activeInHierarchy;
    }
    /// <summary>
    /// Its four choice buttons are reported as AGE_CHECK_1 to AGE_CHECK_4 through Update; a
    /// background click reports AGE_CHECK_CLOSE.
    /// </summary>
    public void OpenAgeCheck(string i_Text, string i_Title)
    {
		this.RootObject.SetActive(true);
		this.m_Labels[(int)eLabel.AGE_CHECK_TEXT].text = i_Text;
		this.m_Labels[(int)eLabel.AGE_CHECK_TITLE].text = i_Title;
		this.m_GameObjects[(int)eGameObject.AGE_CHECK].SetActive(true);
		this.m_Bg.SetTweenTarget(this.m_Buttons[(int)eButton.AGE_CHECK_CLOSE].gameObject);
		this.m_Bg.gameObject.SetActive(true);
		this.m_PopupWindows[(int)eGameObject.AGE_CHECK].Open();
		this.m_PopupId = eGameObject.AGE_CHECK;
    }

    /// <summary>
    /// Starts the close; the popup is hidden in OnFinishedClose.
    /// </summary>
    public void CloseAgeCheck()
    {
		this.m_PopupWindows[(int)eGameObject.AGE_CHECK].Close();
    }
    /// <summary>
    /// Uses activeInHierarchy, so it stays true until OnFinishedClose hides the popup.
    /// </summary>
    public bool IsOpenAgeCheck()
    {
		return this.m_GameObjects[(int)eGameObject.AGE_CHECK].activeInHierarchy;
    }
    /// <summary>
    /// Shared close-finished handler for every PSY_PopupWindow. It hides whichever popup m_PopupId
    /// names, so the id must still refer to the closing popup when the event arrives; it then hides
    /// the background and resets the id so background clicks are ignored until the next Open*.
    /// </summary>
    private void OnFinishedClose()
    {
        this.m_GameObjects[(int)this.m_PopupId].SetActive(false);
        this.m_Bg.gameObject.SetActive(false);
        this.m_PopupId = eGameObject.MAX;
    }
}
