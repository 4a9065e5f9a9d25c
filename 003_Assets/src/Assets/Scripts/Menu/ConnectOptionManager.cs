/*
 * Holds development connection settings (server type, app version, BTF switch) in two static
 * copies. The copy in now holds the saved values, loaded once from PlayerDataManager, and the copy
 * in custom holds the values being edited. InitializeDialog copies now into custom, the Change,
 * Set and Input methods edit custom, and SaveSettingData writes custom back into now and into save
 * data. OpenDialog instantiates the ConnectOption prefab under dialogAnchor unless save data was
 * cleared, in which case it shows a message instead.
 */
using UnityEngine;

/// <summary>
///　(仮)開発時に接続先等を切り替えるマネージャ
/// </summary>
public class ConnectOptionManager : Evac_PopupWindow {

	public enum LABEL_TYPE {
		OLD_SETTING,		//前回からの変更内容
		APP_VER_NOTICE,		//アプリVer注意
		SERVER_TYPE,		//SERVERタイプ
		BTF,				//BTFスイッチ
		MAX,
	}

	private enum SEQ {
		OPEN,
		DISP,
		CLOSE,
	}

	private class Value {
		public GameMenu.GameMenuEvacUtility.SERVER_TYPE serverType = GameMenu.GameMenuEvacUtility.SERVER_TYPE.STG;
		public int appVer;
		public bool isBtf;
	};

	public UILabel[] labels;
	public UIInput appVerInput;
	private SEQ seq;

	private static Value now = new Value();
	private static Value custom = new Value();

	private static GameObject dialogAnchor = null;
	private static bool isSaveCleared = false;
	private static bool isFirstData   = false;

	private static bool init = false;

	private GameMenu.GameMenuEvacUtility.SERVER_TYPE ChangeServerType()
	{
		// Steps to the next enum value and wraps around: the value just before MAX becomes MAX,
		// which is then replaced by STG.
		custom.serverType = (GameMenu.GameMenuEvacUtility.SERVER_TYPE)((int)custom.serverType + 1);
		
		if (custom.serverType == GameMenu.GameMenuEvacUtility.SERVER_TYPE.MAX) {
			custom.serverType = GameMenu.GameMenuEvacUtility.SERVER_TYPE.STG;
		}
		
		return custom.serverType;
	}

	private static string GetServerTypeString(Value setting)
	{
		return string.Empty;
	}
	
	public static int GetAppVer()
	{
        // An appVer of 0 in custom means no version has been edited, so the saved one is returned.
        if(custom.appVer == 0) {
			return now.appVer;
		}
		return custom.appVer;
	}

	private int SetAppVer(int ver)
	{
		custom.appVer = ver;
		return custom.appVer;
	}
	
	private bool ChangeBtf()
	{
		custom.isBtf = !custom.isBtf;
		return custom.isBtf;
	}

	private string GetBTFString(Value setting)
	{
		if(setting.isBtf) {
			return "ON";
		}
		return "OFF";
	}

	public static void SaveDataClear()
	{
		isSaveCleared = true;
	}

	public static void LoadSettingData()
	{
		// The init flag makes the load run only once; later calls keep the values already in now.
		if (init == false) {
			// Load Save Data
			now.serverType = (GameMenu.GameMenuEvacUtility.SERVER_TYPE)(int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.CONNECT_OPTION_TYPE);
			now.appVer     = (int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.CONNECT_OPTION_VER);

			// (btf true/false)
			int btfNo = (int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.CONNECT_OPTION_BTF);
			if (btfNo == 0) {
				now.isBtf = false;
			} else {
				now.isBtf = true;
			}

			// first setting data.
			if (now.appVer == 0) {
				now.serverType = GameMenu.GameMenuEvacUtility.SERVER_TYPE.STG;
				now.appVer     = GlobalDataManager.APP_VER;
				now.isBtf	   = false;
				isFirstData    = true;
			}

			SetGlobalData();
			init = true;
		}
	}

	private static void SaveSettingData()
	{
		// Saving clears isFirstData, so IsOpenAttentionDialog returns false afterwards.
		isFirstData	   = false;
		now.serverType		= custom.serverType;
		now.appVer			= custom.appVer;
		now.isBtf			= custom.isBtf;

		Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.CONNECT_OPTION_TYPE, (int)now.serverType);
		Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.CONNECT_OPTION_VER, now.appVer);
		// ここではPlayerDataManager内の設定情報を使わない
		if (now.isBtf) {
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.CONNECT_OPTION_BTF, 1);
		} else {
			Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.CONNECT_OPTION_BTF, 0);
		}
		SetGlobalData();
	}
	
	private static void SetGlobalData()
	{
	}
	
	public static bool IsOpenAttentionDialog()
	{
		return isFirstData;
	}

	// EvacSDKのダイアログUIを再利用
	public static void OpenAttentionDialog()
	{		
		DialogManager dm = Singleton<GlobalDataManager>.Instance.OpenDialog(dialogAnchor.transform, LayerMask.NameToLayer("UI"), 1, 1);
		if (dm != null) {
			dm.mainMessage.text = "[ デバッグ ]\n\nセーブデータがありません。\n\n必ず接続設定（右上ボタン）を\n行ってください。";
			dm.SetAlphaBG(false);
		}
	}

	public static void OpenDialog()
        {
                // Once SaveDataClear has set the flag, nothing shown here clears it again, so only
                // a message dialog is shown from then on.
                if (isSaveCleared == false) {
				GameObject dialogBase = Instantiate(Resources.Load("Common/Prefabs/ConnectOption")) as GameObject;
				dialogBase.transform.parent        = dialogAnchor.transform;
				dialogBase.transform.localPosition = new Vector3(0, 0, -220.0f);
				dialogBase.transform.localScale    = Vector3.one;
				ConnectOptionManager connectOption = dialogBase.GetComponent<ConnectOptionManager>();
				connectOption.InitializeDialog();
			} else {
				DialogManager dm = Singleton<GlobalDataManager>.Instance.OpenDialog(dialogAnchor.transform, LayerMask.NameToLayer("UI"), 1, 1);
				if (dm != null) {
					dm.mainMessage.text = "[ デバッグ ]\n\nセーブデータクリア後は\n設定できません。\n再起動後に、もう一度\n設定しなおしてください。";
					dm.SetAlphaBG(false);
				}
			}
    }

	private static void EndDialog()
	{
	}
	
    private void InitializeDialog()
    {
		LoadSettingData();
		// Copies the saved values into custom so that edits start from them; LoadSettingData first
		// makes sure now is populated.
		custom.serverType = now.serverType;
		custom.appVer     = now.appVer;
		custom.isBtf      = now.isBtf;
	}

	private void InputAppVer()
	{
		// An empty field, or a value of 0 or below, falls back to the saved version: for example,
		// "-3" leaves custom.appVer equal to now.appVer.
		if (appVerInput.value == string.Empty) {
			custom.appVer = now.appVer;
			return;
		}

		int ver = int.Parse(appVerInput.value);
		if (ver <= 0) {
			ver = now.appVer;
		}
		custom.appVer = ver;
	}

	public void PushDialogButton(string button)
	{
	}

	private void PopupInputCallback(Evac_PopupWindow window, string buttonName)
	{
		// Both popup callbacks close every open popup, passing 0.1 seconds.
		Singleton<Evac_PopupWindowManager>.Instance.CloseAll(0.1f);
	}

	private void PopupCloseCallback(Evac_PopupWindow window)
	{
		Singleton<Evac_PopupWindowManager>.Instance.CloseAll(0.1f);
	}

	// Use this for initialization
	void Start () {
		// Runs the same initialization when the component starts, including for instances that
		// OpenDialog has already initialized.
		ConnectOptionManager connectOption = this.GetComponent<ConnectOptionManager>();
		connectOption.InitializeDialog();
	}
}
