/*
 * Runs a loading screen that gets the server's app and resource versions, moves to the app update
 * scene when the server's app version is higher, fetches the asset bundle list, downloads each
 * listed bundle not already cached, saves the master resource version and then loads GameMenu.
 * Update drives a state machine held in seq. Each network step is a coroutine started from one
 * state, which then moves to a waiting state and lets the coroutine set the next state when it
 * ends. A failed download opens a retry dialog whose callback sets dlMode to RETRY, which
 * FirstDownload polls so it can step back one entry. An API give-up locks seq until the fade-out
 * ends and Start runs the sequence again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//リソースバージョン確認とアセットバンドルの解析と記録をしています
public class DownloadingLoad : MonoBehaviour
{
	public UILabel      fileNameLabel;
	public UILabel      fileCntLabel;
	public UILabel      fileTotalCntLabel;
	public GameObject   anchor;
	public UISlider     progressBar;
	
	private enum SEQ
	{
		INIT = 0,
		UPDATE_CHECK,
		APP_UPDATE,
		APP_UPDATE_WAIT,
		GET_ASSETBUNDLE_FILELIST,
		GET_ASSETBUNDLE_FILELIST_CHECK,
		FIRST_DOWNALOD,
		FIRST_DOWNALOD_WAIT,
		FIRST_PROCESS,
		FIRST_PROCESS_WAIT,
		CREATE_DOWNLOAD_LIST,
		DOWNLOAD_END,
		UPDATE_END,
		FADEOUT,
		GIVEUP,
		GIVEUP_FADEOUT,
		ERROR,
		SLEEP,
		END,
		END_SEQ,
	};
	
	private enum DL_MODE
	{
		NONE = 0,
		TASK_END_WAIT,
		ERROR,
		RETRY,
	};

	private SEQ seq_;
	/// <summary>
	/// INIT is always accepted, and GIVEUP may only move on to GIVEUP_FADEOUT. While seq is GIVEUP
	/// or GIVEUP_FADEOUT, every other assignment is dropped, so coroutines that finish late cannot
	/// pull the machine out of a give-up.
	/// </summary>
	private SEQ seq
	{
		get{return seq_;}
		set
		{
			if (value == SEQ.INIT)
			{
				seq_ = value;
				return;
			}

			if (seq_ == SEQ.GIVEUP && value == SEQ.GIVEUP_FADEOUT)
			{
				seq_ = value;
				return;
			}

			if (seq != SEQ.GIVEUP && seq_ != SEQ.GIVEUP_FADEOUT) {
				seq_ = value;
			}
		}
	}
	private SEQ prevSeq;
	
	private int count;
	private int DownloadFileNum;
    private int DownloadCompNum;
	private float percent;
	private string DownloadFileName;
	private int app_ver;
	private int res_ver;
	private int clear_flag;
	private int assetbundle_length;
	private int assetbundleAllDataCount;
	/// <summary>
	/// Counts list entries passed in FirstDownload, leaving out the skipped names, and goes down by
	/// one on a retry; DispProgressBar divides it by assetbundle_length.
	/// </summary>
	private int downloadCnt;
	private DL_MODE dlMode;
	/// <summary>
	/// Highest progress value shown so far, so the bar never moves backwards.
	/// </summary>
	private float beforProgressPer;

	private AssetBundleManagerCS.AssetBundleManager asset_bundle;
	private LinkedList<AssetBundleData> assetbundle_list = new LinkedList<AssetBundleData>();
	private ApiProcess apiProcess = new ApiProcess();
	
	private int download_counter;
	
	
	// Use this for initialization
	void Start()
	{
		Singleton<GlobalDataManager>.Instance.enableQuitOperation = false;
		if(Singleton<CommunicationManager>.Instance != null){
			Singleton<CommunicationManager>.Instance.SetGameMode(true);
			Singleton<CommunicationManager>.Instance.IsPortalRoot = false;
		}
		
		// INIT always passes the setter, which lets Start also serve as the restart from
		// GIVEUP_FADEOUT.
		seq = SEQ.INIT;
		prevSeq = SEQ.INIT;
		app_ver = 0;
		res_ver = 0;
		clear_flag = 0;
		apiProcess = new ApiProcess();
		
		if (progressBar != null) {
			progressBar.sliderValue = 0;
		}
		
		DispDownloadFileName("");

		Singleton<ScreenFader>.Instance.FadeIn(1.0f);
		Singleton<GlobalDataManager>.Instance.isHomeBannerImageAllReload = true;

		//ゲームモード時に、端末をスリープさせない
		Singleton<GlobalDataManager>.Instance.ScreenSleepTimeoutCoroutineDisable();
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		Singleton<GlobalDataManager>.Instance.isLoading = true;

		Singleton<ScreenFader>.Instance.FadeIn(0.5f);
	}
	
	/// <summary>
	/// Each counted entry is worth 1/assetbundle_length of the bar, plus the current bundle's
	/// Progress scaled to one entry. For example, with 50 entries and 10 done at Progress 0.5, the
	/// result is 2*10*0.01 + 0.5*0.02 = 0.21, shown as "21%".
	/// </summary>
	private void DispProgressBar() {
		// プログレスバーの更新
		if (progressBar != null) {
			double ASSET_BUNDLE_DL_PER = 0.01; //1%
			
			float individual_process_per = 0;
			float under_100_per = (100.0f / assetbundle_length);
			float under_100_per_to_1 = under_100_per / 100f;
			if(asset_bundle != null){
				individual_process_per = asset_bundle.Progress;
			} else {
				individual_process_per = 0;
			}
			float progress_total_per = under_100_per*downloadCnt*(float)ASSET_BUNDLE_DL_PER + individual_process_per * under_100_per_to_1;
			
			//戻すことは不可
			if(beforProgressPer > progress_total_per){
				return;
			}			
			
			beforProgressPer = progress_total_per;
			progressBar.sliderValue = progress_total_per;
			// Before the list arrives assetbundle_length is 0, so 100/0 is Infinity and Infinity*0
			// is NaN, which the next check shows as "0%".
			float fileCntPer = Mathf.Floor(progress_total_per * 100);
			if(fileCntPer.ToString() == "NaN"){
				fileCntLabel.text = "0%";
			}else{
				fileCntLabel.text = fileCntPer.ToString()+"%";
			}
		}
	}
	
	private void DispDownloadFileName(string fileName) {
	}
	
	private void DispDownload() {
		string dispStr = "NOW DOWNLOADING";

		for (int i = 0; i < count; i++) {
			dispStr += ".";
		}
		
		// count cycles 0, 1, 2, 3 and then wraps to 0, one step per frame.
		count++;
		if (3 < count) {
			count = 0;
		}
	}
	
	private void DispUpdate() {
		// ダウンロードアニメーション表示
		string dispStr = "NOW DOWNLOADING";
		
		for (int i = 0; i < count; i++) {
			dispStr += ".";
		}
		
		count++;
		if (3 < count) {
			count = 0;
		}
		fileNameLabel.text =  "データ更新中";
	}
	
	private IEnumerator GetAssetBundleMaster()
	{		
		Singleton<CommunicationManager>.Instance.Send.AssetBundleListProcess();
		yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.ASSET_BUNDLE_LIST_PROCESS));
		// After a give-up seq is already GIVEUP, so the rest of the list handling is skipped.
		if (CheckApiGiveUp()) yield break;
		if(!apiProcess.isError){
			bool isDownloadFlagFailed = false;
			
			//マスターレスポンスバージョン未取得の場合はダウンロード済み判定にする（リソースDLの再処理が必要）
			if( (int)Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAS_RESVER) <= 0 ){
				isDownloadFlagFailed = true;
			}

			assetbundle_list = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleData();
			assetbundleAllDataCount = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleDataLength();
			
			//写真用のAssetBundleを除去（プログレスバー表示の計算に除去が必要）
			assetbundle_length = SetAssetBundleDownLoadCount(assetbundle_list,assetbundleAllDataCount);
			
			fileTotalCntLabel.text = ""+"100%";

			// Only reached on success; after an error that is not a give-up, seq stays in
			// GET_ASSETBUNDLE_FILELIST_CHECK.
			seq = SEQ.FIRST_DOWNALOD;
		}

		yield break;
	}
	
	
	/// <summary>
	/// Subtracts one from allDataCount for each entry FirstDownload skips (the three exact gacha
	/// names and names starting with "photo_"). This keeps the progress total equal to the number
	/// of entries that raise downloadCnt.
	/// </summary>
	private int SetAssetBundleDownLoadCount(LinkedList<AssetBundleData> assetbundle_list,int allDataCount){
		LinkedListNode<AssetBundleData> node = assetbundle_list.First;
		while( node != null ){
			AssetBundleData data = node.Value;
			if( data != null ){
				if((data.file_name == "gacha_best_pvr")||
				   (data.file_name == "gacha_fail_pvr")||
				   (data.file_name == "gacha_normal_pvr")){
					
					node = node.Next;
					allDataCount--;
					continue;
				}
				
				string photoFileName = data.file_name.Length >= 6 ? data.file_name.Substring(0,6) : data.file_name;
				if( photoFileName.Equals("photo_") ){
					node = node.Next;
					allDataCount--;
					continue;
				}
			}
			node = node.Next;
		}
		return allDataCount;
	}
	
	
	private bool IsDataCheckError()
	{

		return false;
	}

	/// <summary>
	/// Walks the bundle list one entry at a time and waits on dlMode between entries. TASK_END_WAIT
	/// holds while a download runs, ERROR holds until the dialog closes, and RETRY repeats the
	/// entry that just failed.
	/// </summary>
	private IEnumerator FirstDownload()
	{
		assetbundle_list = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleData();
		LinkedListNode<AssetBundleData> node = assetbundle_list.First;
		LinkedListNode<AssetBundleData> lastNode = null;
		while( node != null ) {
			while (dlMode == DL_MODE.TASK_END_WAIT) {
				yield return null;
			}
			
			while (dlMode == DL_MODE.ERROR) {
				yield return null;
			}
			
			// The failed entry was already passed by node.Next, so Previous returns to it and its
			// count is taken back.
			if (dlMode == DL_MODE.RETRY) {
				dlMode = DL_MODE.NONE;
				downloadCnt--;
				node = node.Previous;
			}
			
			AssetBundleData data = node.Value;
			if (data != null) {
				if((data.file_name == "gacha_best_pvr")||
				   (data.file_name == "gacha_fail_pvr")||
				   (data.file_name == "gacha_normal_pvr")){
					
					node = node.Next;
					continue;
				}

				string photoFileName = data.file_name.Length >= 6 ? data.file_name.Substring(0,6) : data.file_name;
				if( photoFileName.Equals("photo_") ){
					node = node.Next;
					continue;
				}
				
				if (!Singleton<AssetBundleDataManager>.Instance.IsVersionCached(data.dir, data.file_name, data.version)) {
					dlMode = DL_MODE.TASK_END_WAIT;
					// Nesting with yield return keeps downloads one at a time; the task's Finished
					// callback sets dlMode again.
					yield return StartCoroutine(SingleDataDownload(seq, data.dir, data.file_name, data.version));
				}
			}
			
			// Skipped names continue before this line, so they never add to downloadCnt.
			downloadCnt++;
			
			if (node.Next == null) {
				lastNode = node;
			}
			
			node = node.Next;
			// If the last entry fails, node is already null and the loop would end, so the retry
			// is handled here by going back to lastNode.
			if (node == null && dlMode == DL_MODE.ERROR) {
				while (dlMode == DL_MODE.ERROR) {
					yield return null;
				}
				
				if (dlMode == DL_MODE.RETRY) {
					dlMode = DL_MODE.NONE;
					downloadCnt--;
					node = lastNode;
				}
			}
		}
		
		seq = SEQ.DOWNLOAD_END;
		yield return null;
	}
	
	private IEnumerator DownloadResourceVersion() {
		Singleton<CommunicationManager>.Instance.Send.ResourceVersionProcess();
		yield return StartCoroutine(apiProcess.Process(CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS, anchor));
		if (CheckApiGiveUp()) yield break;
		
		if(!apiProcess.isError){
			//レスポンスのアプリバージョンを解析
			app_ver = Singleton<GlobalDataManager>.Instance.GetServerAppVersion();
			res_ver = Singleton<GlobalDataManager>.Instance.GetServerMasterResVersion();
			clear_flag = Singleton<GlobalDataManager>.Instance.GetCacheClearFlag();
			
			// A flag of 1 empties Unity's whole asset bundle cache, so every later IsVersionCached
			// check misses and each bundle downloads again.
			if (clear_flag == 1){
				UnityEngine.Caching.CleanCache();
			}
			
			//レスポンスとアプリバージョンを比較し、バージョンが低い場合はアップデートさせる（為、これ以上の処理を止める）
			if (app_ver > GlobalDataManager.APP_VER) {
				seq = SEQ.APP_UPDATE;
			}else{
				seq = SEQ.GET_ASSETBUNDLE_FILELIST;
			}
		}
		
		yield break;
	}

	/// <summary>
	/// Sets seq to ERROR and keeps nowseq in prevSeq for the dialog callback to restore. It then
	/// opens a one-button retry popup.
	/// </summary>
	private void GotoError(SEQ nowseq, AssetBundleManagerCS.AssetBundleManager.STATUS status = AssetBundleManagerCS.AssetBundleManager.STATUS.ETC_ERROR, string errorMsg = ""){
		seq = SEQ.ERROR;
		prevSeq = nowseq;
		
		if (errorMsg == null)
		{
			errorMsg = "";
		}
		else if (errorMsg != "")
		{
			errorMsg = "";
		}
		
		
		Evac_PopupWindowGeneral window = Singleton<Evac_PopupWindowCommunicationManager>.Instance.Open(1, null,
		    new Evac_PopupWindowManager.CloseCallback(ErrorDialogEndCallback)) as Evac_PopupWindowGeneral;
		window.SetTitleLabel("エラー", "Error");
		window.SetButtonLabel(0, "リトライ");
		
		// The error message is picked from the download status: timeout, unreachable, or any other
		// status.
		if (status == AssetBundleManagerCS.AssetBundleManager.STATUS.TIME_OUT)
		{
			window.SetMessageLabel(Singleton<MessageDataManager>.Instance.GetErrorMessage(99996) +errorMsg);
		}
		else if (status == AssetBundleManagerCS.AssetBundleManager.STATUS.NOT_REACHABLE)
		{
			window.SetMessageLabel(Singleton<MessageDataManager>.Instance.GetErrorMessage(99997) +errorMsg);
		}
		else
		{
			window.SetMessageLabel(Singleton<MessageDataManager>.Instance.GetErrorMessage(99999) +errorMsg);
		}
		
		window.enableAutoClose = true;
	}
	
	/// <summary>
	/// Runs when the retry dialog closes. It restores the saved state, and its RETRY tells
	/// FirstDownload to repeat the entry.
	/// </summary>
	private void ErrorDialogEndCallback(Evac_PopupWindow window)
	{
		seq = prevSeq;
		dlMode = DL_MODE.RETRY;
	}
	
	/// <summary>
	/// Puts seq in SLEEP, runs the manager's Start and Download as tasks, and yields until the
	/// Finished callback has run and the task has stopped.
	/// </summary>
	private IEnumerator SingleDataDownload(SEQ seq_, string dir, string fileName, int ver) {
		seq = SEQ.SLEEP;
		
		if (download_counter == 0) {
			asset_bundle = new AssetBundleManagerCS.AssetBundleManager();
		}
		
		int version = ver;
		DispDownloadFileName(fileName);
		
		
		bool running = true;
		Task task = new Task(asset_bundle.Start(), true);
		new Task(asset_bundle.Download( task, dir, fileName, version), true);
		// manual == false counts as success. Any other end is treated as a failure and opens the
		// error dialog with the manager's status.
		task.Finished += (bool manual) => {
			if (manual == false) {
				download_counter += 1;
				download_counter = 0;

				SaveGachaMovie(asset_bundle, fileName);
				
				dlMode = DL_MODE.NONE;
			} else {
				dlMode = DL_MODE.ERROR;
				GotoError(seq_, asset_bundle.Status, asset_bundle.ErrorMessage);
			}
			
			asset_bundle.UnloadAssetBudle(false);
			running = false;
		};
		
			
		// Both conditions are needed: the loop ends only after the task has stopped and the
		// callback has set running to false.
		while (task.Running || running) {
			yield return null;
		}
	}

	/// <summary>
	/// For names containing "gacha_", the first loaded object's bytes are written under
	/// persistentDataPath with the name's last four characters swapped for ".ffp". For example,
	/// "gacha_01_mov" becomes "gacha_01.ffp". The substring check guarantees at least six
	/// characters, so Remove is in range.
	/// </summary>
	private void SaveGachaMovie(AssetBundleManagerCS.AssetBundleManager  asset_bundle,string fileName)
	{
		if(fileName.Contains("gacha_")){
			Object[] o = asset_bundle.LoadAll();
			TextAsset textAsset = o[0] as TextAsset;
			if (textAsset != null ) {
				byte[] data = textAsset.bytes;
				if (data != null) {
					string newfileName = fileName.Remove(fileName.Length-4,4);
					string path = Application.persistentDataPath + "/" +newfileName + ".ffp";
					if(CynoLor.FSTORAGE.Save(data, path,false,false) > 0){
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Resets the master data success state and moves on, so UPDATE_END can save the version.
	/// </summary>
	private void DataUpdateCheck() {
		Singleton<MasterDataManager>.Instance.ResetSuccessMaster();
		seq = SEQ.UPDATE_END;
	}
	
	// Update is called once per frame
	void Update()
	{
		switch(seq)
		{
			case SEQ.INIT:
				if(!Singleton<ScreenFader>.Instance.IsActive()) {
					StartCoroutine(DownloadResourceVersion());
					// StartCoroutine runs the coroutine up to its first yield before returning, so
					// a give-up set by then is checked before advancing.
					if(seq == SEQ.GIVEUP || seq == SEQ.GIVEUP_FADEOUT) break;
					seq = SEQ.UPDATE_CHECK;
				}
				break;
			case SEQ.UPDATE_CHECK:
				break;
			case SEQ.APP_UPDATE:
				Singleton<SceneManager>.Instance.LoadScene(MAINSCENE.APPUPDATE);
				seq = SEQ.APP_UPDATE_WAIT;
				break;
			case SEQ.APP_UPDATE_WAIT:
				break;
			case SEQ.GET_ASSETBUNDLE_FILELIST:
				StartCoroutine(GetAssetBundleMaster());
				if(seq == SEQ.GIVEUP || seq == SEQ.GIVEUP_FADEOUT) break;
				seq = SEQ.GET_ASSETBUNDLE_FILELIST_CHECK;
				break;
			case SEQ.GET_ASSETBUNDLE_FILELIST_CHECK:
				break;
			case SEQ.FIRST_DOWNALOD:
				// Set before the start because FirstDownload's first nested download sets SLEEP at
				// once; assigning afterwards would overwrite it.
				seq = SEQ.FIRST_DOWNALOD_WAIT;
				StartCoroutine(FirstDownload());
				if(seq == SEQ.GIVEUP || seq == SEQ.GIVEUP_FADEOUT) break;
				break;
			case SEQ.FIRST_DOWNALOD_WAIT:
				break;
			case SEQ.DOWNLOAD_END:
				DataUpdateCheck();
				break;
			case SEQ.UPDATE_END:
				// Only a positive version is saved; GetAssetBundleMaster reads this column and
				// treats a value of 0 or less as not yet received.
				if(res_ver > 0){
					Singleton<PlayerDataManager>.Instance.DataSave(SAVEDATACOLUMN.MAS_RESVER , res_ver );
				}
				seq = SEQ.FADEOUT;
				
				break;
			case SEQ.FADEOUT:
				Singleton<ScreenFader>.Instance.FadeOut(Color.black, 1.0f);
				Singleton<GlobalDataManager>.Instance.isLoading = false;
				seq = SEQ.END;
				break;
			case SEQ.END:
				if(!Singleton<ScreenFader>.Instance.IsActive()) {
					
					//GameMenuシーンからスタートすると初回起動時画面が開かないため、
					//ダウンロードからMenuへ移動させない
					//リソースDL完了時にGameMenuシーンへ移行する
					Application.LoadLevelAsync("GameMenu");
					seq = SEQ.END_SEQ;
					
					//端末をスリープさせない機能をくぐらせる
					Singleton<GlobalDataManager>.Instance.ScreenSleepTimeoutCoroutineEnableDelay();
				}
				break;
			case SEQ.GIVEUP:
				Singleton<ScreenFader>.Instance.FadeOut(Color.black, 1.0f);
				seq = SEQ.GIVEUP_FADEOUT;
				break;
			//通信エラーの為、諦めてフェードアウト中
			case SEQ.GIVEUP_FADEOUT:
				if(Singleton<ScreenFader>.Instance.IsActive()) break;
				// Start assigns INIT, which the setter accepts, so the whole check and download
				// sequence begins again.
				Start();
				break;
			case SEQ.ERROR:
				break;
			case SEQ.SLEEP:
				break;
			case SEQ.END_SEQ:
				break;
		}
		
		// Runs every frame in every state, so the counter and bar keep updating during waits and
		// errors.
		DispDownload();
		DispProgressBar();
	}

	/// <summary>
	/// Moves to GIVEUP only when the API call both failed and gave up; plain errors leave seq to
	/// the caller.
	/// </summary>
	bool CheckApiGiveUp() {
		if(apiProcess.isError && apiProcess.isGiveUp == true) {
			seq = SEQ.GIVEUP;
			return true;
		}
		return false;
	}
}


public class DonwloadFile {
	public string filename;		// uri用のファイルネーム
	public int    version;		// アセットバンドルのバージョン

}
