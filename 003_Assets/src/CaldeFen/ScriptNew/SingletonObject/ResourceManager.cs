/*
 * Caches UI atlases and game objects pulled from asset bundles, keyed by integer IDs, for monster
 * icons, monster images, background models, social maps and a single world map, and applies cached
 * atlases to NGUI sprites. Each monster category keeps three structures in step: a dictionary of
 * loaded atlases, a linked list of requested IDs and a LOADSTATE per ID. Preload coroutines and
 * callback-style Load methods mark an ID LOADING, run an AssetBundleManager Start task plus a
 * Download task, and in the start task's Finished handler store the result and set SUCCESS or
 * FAILED. Set methods then copy a stored atlas onto a sprite, IsLoadComplete overloads let callers
 * poll one ID or every listed ID, and Release methods drop entries. Start loads two local fallback
 * atlases used by the null and question icon helpers.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LitJson;
using AssetBundleManagerCS;

/// <summary>
/// リソース管理クラス.
/// </summary>
public class ResourceManager : Singleton<ResourceManager>
{
	/// <summary>
	/// アイコンのNULLアトラス.
	/// </summary>
	UIAtlas nullIconAtlas;

	/// <summary>
	/// アイコンの?アトラス.
	/// </summary>
	UIAtlas questionIconAtlas;

	/// <summary>
	/// モンスターのアイコン用格納domain.
	/// </summary>
	Dictionary<int, UIAtlas> monsterIcon_dic = new Dictionary<int, UIAtlas>();

	/// <summary>
	/// モンスターのアイコン用格納list.
	/// </summary>
	LinkedList<int> monsterIcon_list = new LinkedList<int>();

	/// <summary>
	/// モンスターのアイコンの各状態を保持しているdictionary.
	/// </summary>
	Dictionary<int, LOADSTATE> loadMonsterIconState = new Dictionary<int, LOADSTATE>();

	/// <summary>
	/// モンスターの画像用格納domain.
	/// </summary>
	Dictionary<int, UIAtlas> monsterImage_dic = new Dictionary<int, UIAtlas>();

	/// <summary>
	/// モンスターの画像用格納list.
	/// </summary>
	LinkedList<int> monsterImage_list = new LinkedList<int>();

	/// <summary>
	/// モンスターの画像の各状態を保持しているdictionary.
	/// </summary>
	Dictionary<int, LOADSTATE> loadMonsterImageState = new Dictionary<int, LOADSTATE>();

	/// <summary>
	/// モンスターの横ゲージ用シェーダー.
	/// </summary>
	GameObject monsterShader;

	/// <summary>
	/// 背景用格納dictionary.
	/// </summary>
	Dictionary<int, GameObject> bgModel_dic = new Dictionary<int, GameObject>();

	/// <summary>
	/// 背景用格納Linklist.
	/// </summary>
	LinkedList<int> bgModel_list = new LinkedList<int>();

	/// <summary>
	/// ソーシャルマップ用格納dictionary.
	/// </summary>
	Dictionary<int, GameObject> socialMap_dic = new Dictionary<int, GameObject>();

	/// <summary>
	/// ソーシャルマップ用格納Linklist.
	/// </summary>
	LinkedList<int> socialMap_list = new LinkedList<int>();

	/// <summary>
	/// 世界地図オブジェクト
	/// </summary>
	UnityEngine.Object worldMapObj;

	/// <summary>
	/// アチーブメントアイコンのアトラス.
	/// </summary>
	UIAtlas achievementAtlas;

	/// <summary>
	/// アセットバンドルマスターデータが読み込み出来たかどうかのフラグ.
	/// </summary>
	/// <value>true or false</value>
	public bool IsLoadMasterSuccess {get;set;}
	
	/// <summary>
	/// アセットバンドルからマスターデータを読み込み完了も含めて待つまでは戻ってこない.
	/// </summary>
	/// <param name="dir">Dir - asset bundleのディレクトリ名.</param>
	/// <param name="fileName">File name - asset bundleのファイル名</param>
	/// <param name="type">Type - MasterDataManagerに取り込みたいマスターデータの種別.</param>
	/// <returns>OK or Error . Note that return is an enumerator.</returns>
	public IEnumerator LoadAssetBundleMasterData(string dir, string fileName, MasterDataManager.MasterDataType type)
	{
		// Reset before the download so a caller reading IsLoadMasterSuccess after yielding on this
		// coroutine sees only this run's outcome.
		IsLoadMasterSuccess = false;
		// The version is looked up per directory and file pair and passed through, so
		// DownloadAndLoadAssetBundle requests exactly that version.
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, fileName);	//アセットバンドルのバージョンを取得する

		//アセットバンドルマスターデータを取得する
		yield return StartCoroutine(DownloadAndLoadAssetBundle(
			dir, fileName, version,
			(AssetBundleManager asset_bundle) =>	//アセットバンドルのダウンロードが成功した時に呼ばれる.
			{
				// The text asset is looked up under the same name as the bundle file, so the
				// bundle must contain an asset named like the file.
				TextAsset textAsset = asset_bundle.LoadTextAsset(fileName);	//アセットバンドルからファイル名と同じファイルをロード.
				// A missing text asset leaves master data untouched but still reaches the success
				// flag below, because the flag only records that the error path was not taken.
				if(textAsset != null)
				{
					string master_data = textAsset.text;
					MasterDataManager.Instance.UpdateMasterData(master_data, type);
				}
				IsLoadMasterSuccess = true;	//成功
			},
			() =>	//アセットバンドルのダウンロードが失敗した時に呼ばれる.
			{
				IsLoadMasterSuccess = false;	//失敗
			}
		));
	}

	/// <summary>
	/// モンスターのアイコン用のアセットバンドル名を返す.
	/// </summary>
	/// <returns>The icon atlas name.</returns>
	/// <param name="monID">Mon I.</param>
	static string GetIconAtlasName(int monID)
	{
		// Pads the ID to eight digits: monID 42 gives "monster_icon_atlas_00000042".
		// PreloadMonsterIconSuccess loads the atlas under this name.
		return string.Format("monster_icon_atlas_{0:00000000}", monID);
	}

	/// <summary>
	/// モンスターのアイコン用のアセットバンドルアトラスプレハブ名を返す.
	/// </summary>
	/// <param name="monID">Mon I.</param>
	static string GetIconAtlasPrefabName(int monID)
	{
		// Same eight-digit padding with a suffix: monID 42 gives
		// "monster_icon_atlas_00000042_prefab".
		return string.Format("monster_icon_atlas_{0:00000000}_prefab", monID);
	}

	/// <summary>
	/// モンスターのアイコンのスプライト名を返す.
	/// </summary>
	/// <param name="monID">Mon I.</param>
	static string GetIconSpriteName(int monID)
	{
		// SetMonsterIcon assigns this name, so it must match a sprite inside the atlas stored for
		// the same ID; monID 42 gives "monster_icon_00000042".
		return string.Format("monster_icon_{0:00000000}", monID);
	}

	/// <summary>
	/// モンスターの画像用のアセットバンドル名を返す.
	/// </summary>
	/// <returns>The image atlas name.</returns>
	/// <param name="monID">Mon I.</param>
	static string GetImageAtlasName(int monID)
	{
		// PreloadMonsterImageSuccess loads the image atlas under this name; monID 7 gives
		// "monster_image_atlas_00000007".
		return string.Format("monster_image_atlas_{0:00000000}", monID);
	}
	
	/// <summary>
	/// モンスターの画像用のアセットバンドルアトラスプレハブ名を返す.
	/// </summary>
	/// <param name="monID">Mon I.</param>
	static string GetImageAtlasPrefabName(int monID)
	{
		// monID 7 gives "monster_image_atlas_00000007_prefab".
		return string.Format("monster_image_atlas_{0:00000000}_prefab", monID);
	}
	
	/// <summary>
	/// モンスターの画像のスプライト名を返す.
	/// </summary>
	/// <param name="monID">Mon I.</param>
	static string GetImageSpriteName(int monID)
	{
		// SetMonsterImage assigns this name and then looks the same name up in the atlas to size
		// the sprite.
		return string.Format("monster_image_{0:00000000}", monID);
	}

	/// <summary>
	/// モンスターのアセットバンドル名を返す.
	/// </summary>
	/// <returns>The mon atlas atlas name.</returns>
	/// <param name="monID">Mon I.</param>
	static string GetMonsterAssetBundleName(int monID)
	{
		// The icon and image preloads share this bundle name, placed in the directory "monster/"
		// plus the unpadded ID: monID 42 reads "monster_atlas_00000042" from "monster/42".
		return string.Format("monster_atlas_{0:00000000}", monID);
	}

	/// <summary>
	/// 画像ディレクトリの追加登録.
	/// </summary>
	/// <param name="monID">モンスターのmonID</param>
	/// <param name="atlas">アトラス.</param>
	void AddMonsterImageDictionary(int monID, UIAtlas atlas)
	{
		// The first atlas stored for an ID wins and a later add is silently ignored, so a
		// replacement needs the entry removed first, as PreloadMonsterImage does for non-SUCCESS
		// entries.
		if( !monsterImage_dic.ContainsKey(monID) )
		{
			monsterImage_dic.Add(monID, atlas);
		}
	}

	/// <summary>
	/// アイコンディレクトリの追加登録.
	/// </summary>
	/// <param name="monID">モンスターのmonID</param>
	/// <param name="atlas">アトラス.</param>
	void AddMonsterIconDictionary(int monID, UIAtlas atlas)
	{
		// First stored atlas wins; a duplicate add for the same ID is ignored rather than throwing
		// or replacing.
		if( !monsterIcon_dic.ContainsKey(monID) )
		{
			monsterIcon_dic.Add(monID, atlas);
		}
	}

	/// <summary>
	/// 初期化処理.
	/// </summary>
	void Start()
	{
		//ローカルからnullのアイコンを最初にロードしておく
		nullIconAtlas = Resources.Load("Menu/Atlas/NullIcon",
		                               typeof(UIAtlas))
										as UIAtlas;

		// Both fallback atlases come from the local Resources folder, so they exist without any
		// download; LoadNullIcon and LoadQuestionIcon assign them, and before Start runs those
		// fields are still null.
		questionIconAtlas = Resources.Load("Menu/Atlas/QuestionIcon",
		                                   typeof(UIAtlas))
										as UIAtlas;
	}

	/// <summary>
	/// アイテムのアイコンをロード.
	/// </summary>
	/// <param name="item_id">取得するアイテムのID</param>
	/// <param name="spIcon">上書きするスプライト</param>
	public void LoadItemIcon(int item_id, UISprite spIcon)
	{
		// Only the sprite name changes, so the sprite's current atlas must already hold item
		// icons. The ID is padded to at least four digits: 7 gives "item_icon_0007", while 12345
		// stays "item_icon_12345".
		spIcon.spriteName = string.Format("item_icon_{0:0000}", item_id);
		// Resizes the widget to the native size of the newly named sprite, since names in one
		// atlas can differ in size.
		spIcon.MakePixelPerfect();
	}
	
	/// <summary>
	/// メダルのアイコンをロード.
	/// </summary>
	/// <param name="item_id">取得するアイテムのID</param>
	/// <param name="spIcon">上書きするスプライト</param>
	public void LoadMedalIcon(int item_id, UISprite spIcon)
	{
		// Two-digit padding: 3 gives "shop_icon_03", and IDs of 100 or more keep all their digits.
		spIcon.spriteName = string.Format("shop_icon_{0:00}", item_id);
		spIcon.MakePixelPerfect();
	}
	
	/// <summary>
	/// バッチのアイコンをロード.
	/// </summary>
	/// <param name="spIcon">上書きするスプライト</param>
	public void LoadBadgeIcon(UISprite spIcon)
	{
		// Fixed sprite name; the sprite keeps its current atlas, which must contain this entry.
		spIcon.spriteName = "item_badge";
		spIcon.MakePixelPerfect();
	}
	
	/// <summary>
	/// バッチの素材のアイコンをロード.
	/// </summary>
	/// <param name="spIcon">上書きするスプライト</param>
	public void LoadBadgeMaterialIcon(UISprite spIcon)
	{
		// Fixed sprite name looked up in whatever atlas the sprite already uses.
		spIcon.spriteName = "item_material";
		spIcon.MakePixelPerfect();
	}

	/// <summary>
	/// ボーナスのアイコンをロード.
	/// </summary>
	/// <param name="pData">取得するボーナスのデータ</param>
	/// <param name="spIcon">上書きするスプライト</param>
	public void LoadBonusItemIcon(BonusItemListData pData, UISprite spIcon)
	{
		// A null sprite or null data returns quietly; nothing is reported to the caller.
		if(spIcon == null)
		{
			return;
		}
		if(pData == null)
		{
			return;
		}
		
		int item_type = pData.item_type;
	}
	/// <summary>
	/// アセットバンドルのファイル名で検索し、指定したバージョンに該当する場所へダウンロードとロードを実行
	/// </summary>
	/// <param name="dir">ディレクトリの名前.</param>
	/// <param name="filename">ファイルの名前.</param>
	/// <param name="version">バージョン.</param>
	public IEnumerator DownloadAndLoadAssetBundle(string dir, string filename, int version, System.Action<AssetBundleManager> successCallback, System.Action errorCallback = null)
	{
		// Cleared only by the Finished handler; the loop at the end keeps this coroutine alive
		// until then, so a caller yielding on it waits for the whole download.
		bool running = true;

		// A fresh manager per call. The handler unloads its bundle right after the callbacks, so a
		// success callback must load everything it needs before returning.
		var asset_bundle = new AssetBundleManager();
		// start_task runs Start and download_task runs Download, which is handed start_task;
		// completion is observed only through start_task's Finished event.
		var start_task = new Task(asset_bundle.Start(), true);
		var download_task = new Task(asset_bundle.Download(start_task, dir, filename, version), true);

		// manual false runs successCallback with the manager, manual true runs errorCallback;
		// either callback may be null and is then skipped.
		start_task.Finished += delegate(bool manual)
		{
			if(!manual)	//終了時処理.
			{
				if (successCallback != null) successCallback(asset_bundle);	//コールバックがnull出ない場合
			}
			else	//キャンセルボタンが押された場合.
			{
				if (errorCallback != null) errorCallback();	//コールバックがnull出ない場合
			}

			running = false;						//終了の判定フラグ.
			// Runs after the callbacks on both paths, so assets the callbacks loaded are already
			// obtained when the bundle is unloaded.
			asset_bundle.UnloadAssetBudle(false);	//アセットバンドルをアンロードする 念の為引数falseで実行
		};
		// Waits while either the task still runs or the handler has not yet cleared the flag, so
		// both must settle before the coroutine ends.
		while(start_task.Running || running)
		{
			yield return null;	//次フレームまで待機
		}
	}

	/// <summary>
	/// アセットバンドルデータのダウンロード
	/// </summary>
	/// <param name="dir">ディレクトリの名前.</param>
	/// <param name="filename">ファイルの名前.</param>
	/// <param name="version">バージョン.</param>
	public IEnumerator DownloadAssetBundle(string dir, string filename, int version)
	{
		// With both callbacks null the bundle is fetched and then unloaded by the handler without
		// any asset being read from it.
		yield return StartCoroutine(DownloadAndLoadAssetBundle(dir, filename, version, null, null));
	}

	/// <summary>
	/// キャラデータをアセットバンドルから取り込む.
	/// </summary>
	/// <returns>終了ステータス.</returns>
	public IEnumerator LoadCharacterData()
	{
		
		// Fixed directory and file names select a single bundle; its version comes from the same
		// lookup the other loaders use.
		string dir = "character";
		string file_name = "kougami";
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, file_name);	//アセットバンドルのバージョンを取得する
		
		//キャラデータを取得する asset bundleからの取得へと変更
		yield return StartCoroutine(DownloadAndLoadAssetBundle(
			dir, file_name, version,
			(AssetBundleManager asset_bundle) =>	//アセットバンドルのダウンロードが成功した時に呼ばれる.
			{
				UIAtlas image_atlas = asset_bundle.LoadAtlas(file_name);
				if(image_atlas != null)
				{
				}
			},
			_LoadCharacterError
		));

	}
	
	//キャラデータ取得エラー処理
	public void _LoadCharacterError()
	{
		
	}

	/// <summary>
	/// NULLアイコンをロードする.
	/// </summary>
	/// <param name="spIcon">bug num アイコンのスプライト</param>
	public void LoadNullIcon(UISprite spIcon)
	{
		// A null sprite returns without doing anything.
		if(spIcon == null)
		{
			return;
		}

		// Uses the atlas loaded in Start and the fixed sprite name, then resizes to that sprite.
		spIcon.atlas = nullIconAtlas;
		spIcon.spriteName = "null_icon";
		spIcon.MakePixelPerfect();
	}
	
	/// <summary>
	/// ？アイコンをロードする.
	/// </summary>
	/// <param name="spIcon">bug num アイコンのスプライト</param>
	public void LoadQuestionIcon(UISprite spIcon)
	{
		// A null sprite returns without doing anything; otherwise this mirrors LoadNullIcon with
		// the question atlas.
		if(spIcon == null)
		{
			return;
		}
		
		spIcon.atlas = questionIconAtlas;
		spIcon.spriteName = "question_icon";
		spIcon.MakePixelPerfect();
	}
	
	public UIAtlas GetAchievementIconAtlas()
	{
		return achievementAtlas;
	}
	
	/// <summary>
	/// モンスターのシェーダーをロードする.
	/// シーン開始時に1回必ずやる.
	/// </summary>
	public IEnumerator PreloadMonsterCommonShader()
	{
		// Once a shader object is held the coroutine ends at once, so repeated calls cost no
		// download.
		if(monsterShader != null)
		{
			yield break;
		}

		string dir = "monster";
		string file_name = "monster_shader";
		// The version comes from the data manager lookup for the "monster" directory and shader
		// file pair.
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, file_name);	//アセットバンドルのバージョンを取得する

		//モンスターのシェーダーを取得する
		yield return StartCoroutine(DownloadAndLoadAssetBundle(
			dir, file_name, version,
			(AssetBundleManager asset_bundle) =>	//アセットバンドルのダウンロードが成功した時に呼ばれる.
			{
				// Only a GameObject named "MonsterShaderList" inside the bundle is used; a missing
				// one leaves monsterShader null, so a later call retries the download.
				GameObject shader_object = asset_bundle.LoadGameObject("MonsterShaderList");
				if(shader_object != null)
				{
					// Holding this object is what IsLoadCompleteMonsterCommonShader reports and
					// what the guard above tests; Shader.WarmupAllShaders then runs only on this
					// successful path.
					monsterShader = shader_object;

					//Shaderを事前にロードしておく.
					Shader.WarmupAllShaders();
				}
			}
		));
	}
	
	/// <summary>
	/// モンスターのシェーダー読み込みが終わっているかどうか.
	/// </summary>
	public bool IsLoadCompleteMonsterCommonShader()
	{
		// True only after a preload has stored the shader object; a failed or cancelled download
		// leaves it false.
		bool ret = false;
		if(monsterShader != null)
		{
			ret = true;
		}

		return ret;
	}


	/// <summary>
	/// モンスターのアイコンが存在しているか.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public bool HasMonsterIcon(int monID)
	{
		// The list check makes this true for an ID that is still loading or has failed, not only
		// for one whose atlas is stored.
		if( monsterIcon_dic.ContainsKey(monID) || monsterIcon_list.Contains(monID) )
		{
			return true;
		}

		return false;
	}

	/// <summary>
	/// モンスターのアイコンロードの終了ステータス.
	/// </summary>
	public AssetBundleManager.STATUS PreloadMonsterIconStatus { get; private set; }

	/// <summary>
	/// モンスターのアイコンロード処理.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <returns>終了ステータス.</returns>
	public IEnumerator PreloadMonsterIcon(int monID)
	{
		//モンスターアイコンのロードステータスを初期化
		PreloadMonsterIconStatus = AssetBundleManager.STATUS.NONE;
		
		// Both structures are checked because an ID can be listed as requested without an atlas
		// stored in the dictionary.
		bool isDicIn = monsterIcon_dic.ContainsKey(monID);

		bool isListIn = monsterIcon_list.Contains(monID);

		if( isDicIn || isListIn )
		{
			// A stored SUCCESS ends the coroutine with SUCCESS status; for LOADING or FAILED the
			// ID leaves both structures so the load starts fresh, while its state entry stays and
			// is overwritten with LOADING below.
			LOADSTATE icon_load_state = GetMonsterIconLoadState(monID);
			if(icon_load_state == LOADSTATE.SUCCESS)	
			{
				//モンスターアイコンのロードステータスを成功に変更
				PreloadMonsterIconStatus = AssetBundleManager.STATUS.SUCCESS;
				
				yield break;		// テクスチャをすでに読み込んでいて成功している場合は中断する
			}
			else
			{
				if(isDicIn)
				{
					monsterIcon_dic.Remove(monID);
				}

				if(isListIn)
				{
					monsterIcon_list.Remove(monID);
				}
			}
		}

		var asset_bundle = new AssetBundleManager();
		
		//アセットバンドルのアイコンをダウンロードする
		string dir = "monster/" + monID.ToString();				//ディレクトリはmonster/ID
		// Directory uses the unpadded ID, file the padded name: monID 42 reads
		// "monster_atlas_00000042" from "monster/42".
		string file_name = GetMonsterAssetBundleName(monID);	//ファイル名はID + 拡張子
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, file_name);	//アセットバンドルのバージョンを取得する

		// Listed before any loading, so IsLoadCompleteMonsterIcon() counts this ID as pending
		// until its state leaves LOADING.
		monsterIcon_list.AddLast(monID);
		SetLoadMonsterIconState(monID, LOADSTATE.LOADING);
		
		// A non-null holder for this directory, file and version means the bundle is already held,
		// so the atlas is read at once without downloading. On this branch
		// PreloadMonsterIconStatus is set to SUCCESS whatever PreloadMonsterIconSuccess records;
		// the per-ID LOADSTATE reflects whether the atlas was found.
		if( asset_bundle.GetAssetBundleHolerData(dir, file_name, version) != null )
		{
			//既にアセットバンドルを読み込んでいた場合.
			PreloadMonsterIconSuccess(monID, version, asset_bundle);

			//モンスターアイコンのロードステータスを成功に変更
			PreloadMonsterIconStatus = AssetBundleManager.STATUS.SUCCESS;
		}
		else
		{
			// Same wait pattern as DownloadAndLoadAssetBundle, except this handler does not unload
			// the bundle after reading the atlas.
			bool running = true;
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, file_name, version), true);
			//アセットバンドルのダウンロードが終わり次第、下記を実行
			start_task.Finished += delegate(bool manual)
			{
				if(!manual)	//終了時処理.
				{
					//モンスターのアイコン読み込みに使用されたアセットバンドルからアトラスを読み出し
					PreloadMonsterIconSuccess(monID, version, asset_bundle);
				}
				else	//キャンセルボタンが押された場合.
				{
					// A manual finish marks the ID FAILED and stores no atlas.
					SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
				}
				
				running = false;
			};
			
			// After both the task and the flag settle, the status property is copied from the
			// manager's own Status.
			while( start_task.Running || running )
			{
				yield return null;	//次フレームまで待機
			}
			
			//モンスターアイコンのロードステータスを反映
			PreloadMonsterIconStatus = asset_bundle.Status;
		}
	}

	/// <summary>
	/// モンスターのアイコンを読み込み、辞書に登録するメソッド
	/// </summary>
	/// <param name="monID">Mon I.</param>
	/// <param name="version">Version.</param>
	/// <param name="asset_bundle">Asset bundle.</param>
	private void PreloadMonsterIconSuccess(int monID, int version, AssetBundleManager asset_bundle)
	{
		// Either branch moves the state out of LOADING, which is what
		// WaitLoadingCompleteMonsterIcon and the completion checks wait on; monID 42 looks for
		// "monster_icon_atlas_00000042".
		string sprite_atlas_name = GetIconAtlasName(monID);
		UIAtlas icon_atlas = asset_bundle.LoadAtlas(sprite_atlas_name);
		if( icon_atlas != null )
		{
			AddMonsterIconDictionary(monID, icon_atlas);
			SetLoadMonsterIconState(monID, LOADSTATE.SUCCESS);
		}
		else
		{
			SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
		}
	}

	/// <summary>
	/// モンスターアイコンのロードが終了するまで待機.
	/// </summary>
	/// <returns>終了ステータス.</returns>
	private IEnumerator WaitLoadingCompleteMonsterIcon(int monID)
	{
		// Polls once per frame; NONE also counts as unfinished, so the wait only ends once some
		// loader sets SUCCESS or FAILED for this ID.
		while(IsLoadCompleteMonsterIcon(monID) == false)
		{
			yield return null; //次フレームまで待機
		}
	}

	/// <summary>
	/// モンスターのアイコンロード状態を設定.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="state">ロード状態.</param>
	private void SetLoadMonsterIconState(int monID, LOADSTATE state)
	{
		// Inserts or overwrites, so a state can be set for an ID that has no entry yet.
		if( loadMonsterIconState.ContainsKey (monID) )
		{
			loadMonsterIconState[monID] = state;
		}
		else
		{
			loadMonsterIconState.Add(monID, state);
		}
	}

	/// <summary>
	/// モンスターのアイコンをsetする.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="spIcon">モンスターのアイコン</param>
	public void LoadMonsterIcon(int monID, UISprite spIcon, LoadAssetBundleImageCallback callback = null)
	{
		// A null sprite is reported as failure at once and no load starts.
		if(spIcon == null)
		{
			if(callback != null)
			{
				callback(false, spIcon);
			}
			return;
		}
		// IDs of zero or below report failure, then show the local null icon without any download.
		if(monID <= 0)
		{
			//モンスターIDが0以下の場合はロードしない
			if(callback != null)
			{
				callback(false, spIcon);
			}
			LoadNullIcon(spIcon);
			return;
		}
		//現在のモンスターのアイコン読み込み状態
		LOADSTATE status = GetMonsterIconLoadState(monID);
		// Only LOADING waits for the load already running; every other state, SUCCESS included,
		// goes to the new load below.
		if( status == LOADSTATE.LOADING )
		{
			//読み込み中の場合は、読み込み終了時のコールバックを登録
			Task wait_load_task = new Task(WaitLoadingCompleteMonsterIcon(monID), true);
			// Completion re-reads the dictionary, so a load that ended FAILED stores no atlas and
			// the callback receives false.
			wait_load_task.Finished += delegate(bool obj) {
				if(SetMonsterIcon(monID, spIcon))
				{
					if(callback != null)
					{
						callback(true, spIcon);
					}
				}
				else
				{
					if(callback != null)
					{
						callback(false, spIcon);
					}
				}
			};
		}
		else
		{
			//読み込む
			AssetBundleManager asset_bundle = new AssetBundleManager();
			// This branch downloads a fixed bundle at version 0 instead of the per-ID bundle, then
			// stores the atlas it finds under monID.
			string dir = "monster/00000000";
			string file_name = "monster_atlas_00000000";
			//default値を同梱版と同じにしておく
			int version = 0;

			// The Contains check keeps a reload of an already listed ID from adding a second list
			// node.
			if( monsterIcon_list.Contains(monID) == false )
			{
				monsterIcon_list.AddLast(monID);
			}
			// Set before the tasks start so other callers for the same ID take the waiting branch
			// above.
			SetLoadMonsterIconState(monID, LOADSTATE.LOADING);
			
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, file_name, version), true);
			start_task.Finished += delegate(bool manual)
			{
				if(!manual) //終了時処理.
				{
					string filename = "0000";	//アトラスのファイル名
					UIAtlas icon_atlas = asset_bundle.LoadAtlas(filename);	//アセットバンドルからファイル名と同じファイルをロード.

					if(icon_atlas != null)
					{
						// If an atlas is already stored for this ID the add is ignored and
						// SetMonsterIcon applies the earlier one.
						AddMonsterIconDictionary(monID, icon_atlas);
						if(SetMonsterIcon(monID, spIcon))
						{
							// The callback runs before the state is set, so inside it
							// GetMonsterIconLoadState still reports LOADING for this ID.
							if(callback != null)
							{
								callback(true, spIcon);
							}
							SetLoadMonsterIconState(monID, LOADSTATE.SUCCESS);
						}
						else
						{
							if(callback != null)
							{
								callback(false, spIcon);
							}
							SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
						}
					}
					else
					{
						if(callback != null)
						{
							callback(false, spIcon);
						}
						SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
					}

				}
				else	//キャンセルボタンが押された場合.
				{
					if(callback != null)
					{
						callback(false, spIcon);
					}
					// A manual finish reports failure and marks FAILED, which also releases any
					// waiters on this ID.
					SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
				}
			};
		}
	} // LoadMonsterIcon

	/// <summary>
	/// モンスターアイコンの読み込みが終了しているか.
	/// </summary>
	public bool IsLoadCompleteMonsterIcon()
	{
		// Starts true, so an empty list reports complete.
		bool ret = true;
		LinkedListNode<int> list_node = monsterIcon_list.First;
		while(list_node != null)
		{
			var monID = list_node.Value;
			// The indexer throws for a listed ID with no state; within this class a state is
			// always set when an ID is listed, and releases remove both together.
			var state = loadMonsterIconState[monID];
			// NONE or LOADING stops the scan with false; FAILED counts as finished.
			if(state == LOADSTATE.NONE || state == LOADSTATE.LOADING)
			{
				ret = false;
				break;
			}

			//次に進む
			list_node = list_node.Next;
			
		} // while(list_node != null)
		
		return ret;
	}

	/// <summary>
	/// モンスターアイコンの読み込みが終わっているか.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public bool IsLoadCompleteMonsterIcon(int monID)
	{
		bool ret = false;
		LOADSTATE state = GetMonsterIconLoadState(monID);
		// Both end states count as complete, so callers must check the state again to tell success
		// from failure.
		if(state == LOADSTATE.FAILED || state == LOADSTATE.SUCCESS)
		{
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// モンスターアイコンの読み込みがFailedになっているものが存在しているか.
	/// </summary>
	public bool IsLoadFailedMonsterIcon()
	{
		// Starts false; the first FAILED state found ends the scan with true.
		bool ret = false;
		LinkedListNode<int> list_node = monsterIcon_list.First;
		while(list_node != null)
		{
			int monID = list_node.Value;
			LOADSTATE state = loadMonsterIconState[monID];
			if(state == LOADSTATE.FAILED)
			{
				ret = true;
				break;
			}
			
			//次に進む
			list_node = list_node.Next;
		} // while(list_node != null)

		return ret;
	}

	/// <summary>
	/// モンスターのアイコン読み込みの状態を取得.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public LOADSTATE GetMonsterIconLoadState(int monID)
	{
		// An unknown ID reports NONE instead of throwing.
		LOADSTATE ret = LOADSTATE.NONE;
		if(loadMonsterIconState.ContainsKey(monID))
		{
			ret = loadMonsterIconState[monID];
		}
		
		return ret;
	}

	/// <summary>
	/// モンスターのアイコンをsetする.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="spIcon">モンスターのアイコン</param>
	public bool SetMonsterIcon(int monID, UISprite spIcon)
	{
		bool ret = false;
		if(spIcon == null)
		{
			return false;
		}

		// Only a stored non-null atlas is applied; the sprite name is derived from the ID, so
		// monID 42 selects "monster_icon_00000042".
		if( monsterIcon_dic.ContainsKey(monID) )
		{
			UIAtlas icon_atlas = monsterIcon_dic[monID];
			if(icon_atlas != null)
			{
				spIcon.atlas = icon_atlas;
				spIcon.spriteName = GetIconSpriteName(monID);
				spIcon.MakePixelPerfect();
				ret = true;
			}
		}


		return ret;
	}

	/// <summary>
	/// アイコン関連格納ディレクトリを全てリリース.
	/// </summary>
	public void AllReleaseMonsterIcon()
	{
		// All three are cleared together so no list entry outlives its state, which
		// IsLoadCompleteMonsterIcon() reads with the indexer.
		monsterIcon_dic.Clear();
		monsterIcon_list.Clear();
		loadMonsterIconState.Clear();
	}

	/// <summary>
	/// アイコン関連格納ディレクトリを指定IDのみをリリース.
	/// </summary>
	public void ReleaseMonsterIcon(int monID)
	{
		// Each removal is guarded, so an unknown ID is a no-op.
		if( monsterIcon_dic.ContainsKey(monID) )
		{
			monsterIcon_dic.Remove(monID);
		}
		
		if( monsterIcon_list.Contains(monID) )
		{
			// Removing by value drops only the first matching node.
			monsterIcon_list.Remove(monID);
		}

		if( loadMonsterIconState.ContainsKey(monID) )
		{
			loadMonsterIconState.Remove(monID);
		}
	}

	/// <summary>
	/// モンスターの画像が存在しているか.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public bool HasMonsterImage(int monID)
	{
		// The list check makes this true for an image that is loading or failed, not only for a
		// stored one.
		if( monsterImage_dic.ContainsKey(monID) || monsterImage_list.Contains(monID) )
		{
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// モンスターの画像ロード処理.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <returns>終了ステータス.</returns>
	public IEnumerator PreloadMonsterImage(int monID)
	{
		// Same fresh-start logic as PreloadMonsterIcon, minus the status property.
		bool isDicIn  = monsterImage_dic.ContainsKey(monID);
		bool isListIn = monsterImage_list.Contains(monID);
		
		if( isDicIn || isListIn )
		{
			// A stored SUCCESS ends the coroutine; other states remove the ID from both structures
			// so the load restarts.
			LOADSTATE icon_load_state = GetMonsterImageLoadState(monID);
			if(icon_load_state == LOADSTATE.SUCCESS)	
			{
				yield break;	// テクスチャをすでに読み込んでいて成功している場合は中断する
			}
			else
			{
				if(isDicIn)
				{
					monsterImage_dic.Remove(monID);
				}
				
				if(isListIn)
				{
					monsterImage_list.Remove(monID);
				}
			}
		}

		var asset_bundle = new AssetBundleManager();

		//アセットバンドルの画像をダウンロードする
		string dir = "monster/" + monID.ToString();				//ディレクトリはmonster/ID
		// Same bundle and directory naming as the icon preload, so icon and image come from one
		// bundle file.
		string file_name = GetMonsterAssetBundleName(monID);	//ファイル名はID + 拡張子
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, file_name);	//アセットバンドルのバージョンを取得する
		
		// Listed before loading so IsLoadCompleteMonsterImage() reports false until this ID
		// reaches an end state.
		monsterImage_list.AddLast(monID);
		SetLoadMonsterImageState(monID, LOADSTATE.LOADING);
		
		// An already held bundle is read synchronously without downloading.
		if( asset_bundle.GetAssetBundleHolerData(dir, file_name, version) != null )
		{
			//既にアセットバンドルを読み込んでいた場合.
			PreloadMonsterImageSuccess(monID, version, file_name, asset_bundle);
		}
		else
		{
			// Waits until both the task stops and the handler has cleared the flag.
			bool running = true;
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, file_name, version), true);
			//アセットバンドルのダウンロードが終わり次第、下記を実行
			start_task.Finished += delegate(bool manual)
			{
				if(!manual)	//終了時処理.
				{
					//モンスターの画像読み込みに使用されたアセットバンドルからアトラスを読み出し
					PreloadMonsterImageSuccess(monID, version, file_name, asset_bundle);
				}
				else	//キャンセルボタンが押された場合.
				{
					// A manual finish marks FAILED and stores no image atlas.
					SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
				}
				
				running = false;
			};

			while( start_task.Running || running )
			{
				yield return null;	//次フレームまで待機
			}
		}
	}
	
	/// <summary>
	/// モンスターの画像を読み込み、辞書に登録するメソッド
	/// </summary>
	/// <param name="monID">Mon I.</param>
	/// <param name="version">Version.</param>
	/// <param name="file_name">File name.</param>
	/// <param name="asset_bundle">Asset bundle.</param>
	private void PreloadMonsterImageSuccess(int monID, int version, string file_name, AssetBundleManager asset_bundle)
	{
		// monID 42 looks for "monster_image_atlas_00000042"; found stores and marks SUCCESS,
		// missing marks FAILED.
		string atlas_name = GetImageAtlasName(monID);
		UIAtlas image_atlas = asset_bundle.LoadAtlas(atlas_name);
		if( image_atlas != null )
		{
			AddMonsterImageDictionary(monID, image_atlas);
			SetLoadMonsterImageState(monID, LOADSTATE.SUCCESS);
		}
		else
		{
			SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
		}
	}

	/// <summary>
	/// モンスターの画像ロードが終了するまで待機.
	/// </summary>
	/// <returns>終了ステータス.</returns>
	private IEnumerator WaitLoadingCompleteMonsterImage(int monID)
	{
		// Polls every frame until the state is SUCCESS or FAILED; NONE keeps it waiting.
		while(IsLoadCompleteMonsterImage(monID) == false)
		{
			yield return null; //１フレーム待機
		}
	}

	/// <summary>
	/// モンスターの画像ロード状態を設定.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="state">ロード状態.</param>
	private void SetLoadMonsterImageState(int monID, LOADSTATE state)
	{
		// Inserts or overwrites the image state for the ID.
		if( loadMonsterImageState.ContainsKey (monID) )
		{
			loadMonsterImageState[monID] = state;
		}
		else
		{
			loadMonsterImageState.Add(monID, state);
		}
	}
	
	/// <summary>
	/// モンスターの画像をsetする.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="sprite">モンスターの画像</param>
	public void LoadMonsterImage(int monID, UISprite sprite, LoadAssetBundleImageCallback callback = null)
	{
		// A null sprite reports failure at once without loading.
		if(sprite == null)
		{
			if(callback != null)
			{
				callback(false, sprite);
			}
			return;
		}

		// Unlike LoadMonsterIcon, no fallback sprite is shown for IDs of zero or below; only the
		// callback is told.
		if(monID <= 0)
		{
			//モンスターIDが0以下の場合はロードしない
			if(callback != null)
			{
				callback(false, sprite);
			}
			return;
		}

		//現在のモンスターの画像読み込み状態
		LOADSTATE status = GetMonsterImageLoadState(monID);
		// A stored SUCCESS applies immediately with no load, a shortcut LoadMonsterIcon does not
		// have.
		if( status == LOADSTATE.SUCCESS )
		{
			//モンスターの画像を描画
			if(SetMonsterImage(monID, sprite))
			{
				if(callback != null)
				{
					callback(true, sprite);
				}
			}
			else
			{
				if(callback != null)
				{
					callback(false, sprite);
				}
			}
		}
		else if( status == LOADSTATE.LOADING )
		{
			//読み込み中の場合は、読み込み終了時のコールバックを登録
			Task wait_load_task = new Task(WaitLoadingCompleteMonsterImage(monID), true);
			// Completion re-reads the dictionary, so a load that ended FAILED gives the callback
			// false.
			wait_load_task.Finished += delegate(bool obj) {
				if(SetMonsterImage(monID, sprite))
				{
					if(callback != null)
					{
						callback(true, sprite);
					}
				}
				else
				{
					if(callback != null)
					{
						callback(false, sprite);
					}
				}
			};
		}
		else
		{
			//読み込む
			AssetBundleManager asset_bundle = new AssetBundleManager();
			string dir = string.Empty;
			string file_name = string.Empty;
			//default値を同梱版と同じにしておく
			int version = 0;
			
			// Appended without a Contains check, so retrying an ID whose state is FAILED adds a
			// second node; the scans read the shared state, and ReleaseMonsterImage removes one
			// node per call.
			monsterImage_list.AddLast(monID);
			// Set before the tasks start so later callers for this ID take the waiting branch.
			SetLoadMonsterImageState(monID, LOADSTATE.LOADING);
			
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, file_name, version), true);
			//アセットバンドルのダウンロードが終わり次第、下記を実行
			start_task.Finished += delegate(bool manual)
			{
				if(!manual) //終了時処理.
				{
					string filename = string.Empty;
					UIAtlas image_atlas = asset_bundle.LoadAtlas(filename);	//アセットバンドルからファイル名と同じファイルをロード.

					if(image_atlas != null)
					{
						AddMonsterImageDictionary(monID, image_atlas);
						// If an atlas was already stored for this ID the add was ignored and the
						// earlier atlas is applied.
						if(SetMonsterImage(monID, sprite))
						{
							// The callback runs before the state is set, so it still sees LOADING
							// for this ID.
							if(callback != null)
							{
								callback(true, sprite);
							}
							SetLoadMonsterImageState(monID, LOADSTATE.SUCCESS);
						}
						else
						{
							if(callback != null)
							{
								callback(false, sprite);
							}
							SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
						}
					}
					else
					{
						if(callback != null)
						{
							callback(false, sprite);
						}
						SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
					}

				}
				else	//キャンセルボタンが押された場合.
				{
					if(callback != null)
					{
						callback(false, sprite);
					}
					// A manual finish reports failure and marks FAILED, which ends any waits on
					// this ID.
					SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
				}
			};
		}
	} // LoadMonsterImage

	/// <summary>
	/// モンスターの画像読み込みの状態を取得.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public LOADSTATE GetMonsterImageLoadState(int monID)
	{
		// An unknown ID reports NONE instead of throwing.
		LOADSTATE ret = LOADSTATE.NONE;
		if(loadMonsterImageState.ContainsKey(monID))
		{
			ret = loadMonsterImageState[monID];
		}
		
		return ret;
	}

	/// <summary>
	/// モンスターの画像の読み込みが終了しているか.
	/// </summary>
	public bool IsLoadCompleteMonsterImage()
	{
		// Starts true, so an empty list reports complete.
		bool ret = true;
		LinkedListNode<int> list_node = monsterImage_list.First;
		while(list_node != null)
		{
			int monID = list_node.Value;
			// This scan uses the lookup, so a listed ID without a state reads as NONE rather than
			// throwing as in IsLoadFailedMonsterImage.
			LOADSTATE state = GetMonsterImageLoadState(monID);
			if(state == LOADSTATE.NONE || state == LOADSTATE.LOADING)
			{
				ret = false;
				break;
			}
			
			//次に進む
			list_node = list_node.Next;
		} // while(list_node != null)
		
		return ret;
	}

	/// <summary>
	/// モンスターの画像の読み込みが終わっているか.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	public bool IsLoadCompleteMonsterImage(int monID)
	{
		bool ret = false;
		LOADSTATE state = GetMonsterImageLoadState(monID);
		// Both end states count as complete; check the state again to tell them apart.
		if(state == LOADSTATE.SUCCESS || state == LOADSTATE.FAILED)
		{
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// モンスターの画像の読み込みがFailedになっているものが存在しているか.
	/// </summary>
	public bool IsLoadFailedMonsterImage()
	{
		bool ret = false;
		LinkedListNode<int> list_node = monsterImage_list.First;
		while(list_node != null)
		{
			int monID = list_node.Value;
			// Indexer here: a listed ID without a state throws, unlike the lookup used in
			// IsLoadCompleteMonsterImage.
			LOADSTATE state = loadMonsterImageState[monID];
			if(state == LOADSTATE.FAILED)
			{
				ret = true;
				break;
			}

			//次に進む
			list_node = list_node.Next;
			
		} // while(list_node != null)

		return ret;
	}

	/// <summary>
	/// モンスターの画像をsetする.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="spImage">モンスターの画像</param>
	public bool SetMonsterImage(int monID, UISprite spImage)
	{
		bool ret = false;
		if(spImage == null)
		{
			return false;
		}

		// Only a stored non-null atlas is applied; otherwise the sprite is left untouched and
		// false is returned.
		if( monsterImage_dic.ContainsKey(monID) )
		{
			UIAtlas image_atlas = monsterImage_dic[monID];
			if(image_atlas != null)
			{
				spImage.atlas = image_atlas;
				spImage.spriteName = GetImageSpriteName(monID);
				// Every channel is 0.5, so the image is drawn at half brightness and half opacity.
				spImage.color = new Color(0.5f,0.5f,0.5f,0.5f);
				// The atlas entry for the assigned name supplies width and height, which become
				// the transform's x and y scale with z 0, so the sprite is sized through its
				// scale.
				float height = image_atlas.GetSprite(spImage.spriteName).height;
				float width = image_atlas.GetSprite(spImage.spriteName).width;
				spImage.transform.localScale = new Vector3(width, height, 0);
				ret = true;
			}
		}



		return ret;
	}


	/// <summary>
	/// 画像関連格納ディレクトリを全てリリース.
	/// </summary>
	public void AllReleaseMonsterImage()
	{
		// Clears all three image structures together so list and state stay in step.
		monsterImage_dic.Clear();
		monsterImage_list.Clear();
		loadMonsterImageState.Clear();
	}

	/// <summary>
	/// 画像関連格納ディレクトリを指定IDのみをリリース.
	/// </summary>
	public void ReleaseMonsterImage(int monID)
	{
		// Each removal is guarded; an unknown ID is a no-op, and only the first list node for it
		// is removed.
		if( monsterImage_dic.ContainsKey(monID) )
		{
			monsterImage_dic.Remove(monID);
		}
		
		if( monsterImage_list.Contains(monID) )
		{
			monsterImage_list.Remove(monID);
		}
		
		if( loadMonsterImageState.ContainsKey(monID) )
		{
			loadMonsterImageState.Remove(monID);
		}
	}

	/// <summary>
	/// モンスターのアイコンと画像の同時ロード.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="monsterIcon">アイコン用スプライト</param>
	/// <param name="monsterImage">画像用スプライト</param>
	public void LoadMonsterIconAndImage(int monID, UISprite monsterIcon, UISprite monsterImage, LoadAssetBundleImageIconCallback callback = null)
	{
		// Only both sprites null is rejected; a single null sprite lets the other proceed.
		if(monsterIcon == null && monsterImage == null)
		{
			if(callback != null)
			{
				callback(false, monsterIcon, monsterImage);
			}
			return;
		}
		// IDs of zero or below report failure without loading or showing any fallback.
		if(monID <= 0)
		{
			//モンスターIDが0以下の場合はロードしない
			if(callback != null)
			{
				callback(false, monsterIcon, monsterImage);
			}
			return;
		}

		//現在のモンスターのアイコンと画像が読み込めているか.
		if(IsLoadCompleteMonsterIcon(monID) && IsLoadCompleteMonsterImage(monID))
		{
			// The && short-circuits: when SetMonsterIcon fails, SetMonsterImage is not called and
			// the image sprite is left unchanged.
			if(SetMonsterIcon(monID, monsterIcon) && SetMonsterImage(monID, monsterImage))
			{
				if(callback != null)
				{
					callback(true, monsterIcon, monsterImage);
				}
			}
			else
			{
				if(callback != null)
				{
					callback(false, monsterIcon, monsterImage);
				}
			}
		}
		else
		{
			//読み込む
			AssetBundleManager asset_bundle = new AssetBundleManager();
			string dir = string.Empty;
			string file_name = string.Empty;

			//default値を同梱版と同じにしておく
			int version = 0;
			
			// Contains checks keep a retry from adding duplicate nodes to either list.
			if( monsterImage_list.Contains(monID) == false )
			{
				monsterImage_list.AddLast(monID);
			}

			if( monsterIcon_list.Contains(monID) == false )
			{
				monsterIcon_list.AddLast(monID);
			}
			
			// Both states become LOADING before the tasks start, even when one of the sprites is
			// null.
			SetLoadMonsterIconState(monID, LOADSTATE.LOADING);
			SetLoadMonsterImageState(monID, LOADSTATE.LOADING);

			// The caller's callback is saved and replaced by an accumulator that ANDs each step's
			// result into is_all_success, so the caller hears one combined result at the end: icon
			// true and image false gives false.
			LoadAssetBundleImageIconCallback result_callback = callback;
			bool is_all_success = true;
			callback = delegate(bool isSuccess, UISprite icon, UISprite image) { is_all_success &= isSuccess; };
			
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, file_name, version), true);
			start_task.Finished += delegate(bool manual)
			{
				if(!manual) //終了時処理.
				{
					string filename = string.Empty;
					//アイコン読み込みが失敗したとき用
					if(monsterIcon != null)
					{
						// Reached only with a non-null icon sprite; with a null one the icon block
						// is skipped and the icon state keeps the LOADING set before the tasks. An
						// already stored icon atlas is reused without reading the bundle.
						if(monsterIcon_dic.ContainsKey(monID))
						{
							if(SetMonsterIcon(monID, monsterIcon))
							{
								if(callback != null)
								{
									callback(true, monsterIcon, monsterImage);
								}
								SetLoadMonsterIconState(monID, LOADSTATE.SUCCESS);
							}
							else
							{
								if(callback != null)
								{
									callback(false, monsterIcon, monsterImage);
								}
								SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
							}
						}
						else
						{
							filename = string.Empty;
							// Only reached when no icon atlas is stored; a found atlas is stored,
							// applied and marked SUCCESS.
							UIAtlas icon_atlas = asset_bundle.LoadAtlas(filename);	//アセットバンドルからファイル名と同じファイルをロード.

							if(icon_atlas != null)
							{
								AddMonsterIconDictionary(monID, icon_atlas);
								if(SetMonsterIcon(monID, monsterIcon))
								{
									if(callback != null)
									{
										callback(true, monsterIcon, monsterImage);
									}
									SetLoadMonsterIconState(monID, LOADSTATE.SUCCESS);
								}
								else
								{
									if(callback != null)
									{
										callback(false, monsterIcon, monsterImage);
									}
									SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
								}
							}
							else
							{
								if(callback != null)
								{
									callback(false, monsterIcon, monsterImage);
								}
								SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
							}
						}
					}
					
					//画像読み込みが失敗したとき用
					if(monsterImage != null)
					{
						// An already stored image atlas is reused without reading the bundle.
						if(monsterImage_dic.ContainsKey(monID))
						{
							if(SetMonsterImage(monID, monsterImage))
							{
								if(callback != null)
								{
									callback(true, monsterIcon, monsterImage);
								}
								SetLoadMonsterImageState(monID, LOADSTATE.SUCCESS);
							}
							else
							{
								if(callback != null)
								{
									callback(false, monsterIcon, monsterImage);
								}
								SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
							}
						}
						else
						{
							filename = string.Empty;
							// Only reached when no image atlas is stored; a found atlas is stored,
							// applied and marked SUCCESS.
							UIAtlas image_atlas = asset_bundle.LoadAtlas(filename);	//アセットバンドルからファイル名と同じファイルをロード.
							
							if(image_atlas != null)
							{
								AddMonsterImageDictionary(monID, image_atlas);
								if(SetMonsterImage(monID, monsterImage))
								{
									if(callback != null)
									{
										callback(true, monsterIcon, monsterImage);
									}
									SetLoadMonsterImageState(monID, LOADSTATE.SUCCESS);
								}
								else
								{
									if(callback != null)
									{
										callback(false, monsterIcon, monsterImage);
									}
									SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
								}
							}
							else
							{
								if(callback != null)
								{
									callback(false, monsterIcon, monsterImage);
								}
								SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
							}
						}
					}
					else
					{
						// A null image sprite marks the image FAILED and feeds false into the
						// accumulator, so an icon-only call reports false overall.
						if(callback != null)
						{
							callback(false, monsterIcon, monsterImage);
						}
						SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
					}

				}
				else	//キャンセルボタンが押された場合.
				{
					// A manual finish feeds false and marks both icon and image FAILED.
					if(callback != null)
					{
						callback(false, monsterIcon, monsterImage);
					}
					SetLoadMonsterIconState(monID, LOADSTATE.FAILED);
					SetLoadMonsterImageState(monID, LOADSTATE.FAILED);
				}

				// Runs after every branch, cancel included, so the caller's callback fires once
				// per download with the combined result.
				if(result_callback != null)
				{
					result_callback(is_all_success, monsterIcon, monsterImage);
				}
			};
		}
	} // LoadMonsterIconAndImage

	/// <summary>
	/// モンスターのアイコンと画像を同時に読み込んでいるためsetだけの場合これを使用.
	/// </summary>
	/// <param name="monID">モンスターのID</param>
	/// <param name="spIcon">アイコン用スプライト</param>
	/// <param name="spImage">画像用スプライト</param>
	public void SetMonsterIconAndImage(int monID, UISprite spIcon, UISprite spImage)
	{
		// Results are ignored and each call stands alone, so the icon can be applied while the
		// image is not.
		SetMonsterIcon(monID, spIcon);
		SetMonsterImage(monID, spImage);
	}

	/// <summary>
	/// 背景示すモデルのロード.
	/// </summary>
	/// <param name="bgMapID">背景IDまたはマップID.</param>
	/// <returns>終了ステータス.</returns>
	public IEnumerator PreloadBGModel(int bgMapID)
	{
		// An ID already in the dictionary or the list ends the coroutine immediately.
		if( bgModel_dic.ContainsKey(bgMapID) || bgModel_list.Contains(bgMapID) )
		{
			yield break;
		}
	}


	/// <summary>
	/// 背景のオブジェクトを返す.
	/// </summary>
	/// <returns>背景のオブジェクト.</returns>
	public GameObject LoadBGModel(int bgMapID)
	{
		return null;
	}
	
	
	/// <summary>
	/// 背景モデルのロードが終了しているか.
	/// </summary>
	/// <returns>終了ステータス.</returns>
	public bool IsLoadCompleteBGModel()
	{
		// Starts true, so an empty list reports complete.
		bool ret = true;
		LinkedListNode<int> list_node = bgModel_list.First;
		while(list_node != null)
		{
			int bgMapID = list_node.Value;
			// The indexer requires every listed ID to have a dictionary entry; a listed ID with a
			// null object stops the scan with false.
			object bgModelObj = bgModel_dic[bgMapID];
			if(bgModelObj == null)
			{
				ret = false;
				break;
			}
			
			//次に進む
			list_node = list_node.Next;
			
		} // while(list_node != null)
		
		return ret;
	}

	/// <summary>
	/// 背景モデルを取得できたか.
	/// </summary>
	public bool IsLoadCompleteBGModel(int bgMapID)
	{
		bool ret = false;
		// True only for an ID with a non-null stored object.
		if( bgModel_dic.ContainsKey(bgMapID) )
		{
			object bg_obj = bgModel_dic[bgMapID];
			if(bg_obj != null)
			{
				ret = true;				
			}
		}

		return ret;
	}

	/// <summary>
	/// 背景格納ディレクトリを全てリリース.
	/// </summary>
	public void AllReleaseBgModel()
	{
		// Clears both structures together.
		bgModel_dic.Clear();
		bgModel_list.Clear();
	}

	/// <summary>
	/// 指定IDの背景格納ディレクトリを指定IDのみをリリース.
	/// </summary>
	public void ReleaseBGModel(int bgMapID)
	{
		// Guarded removals; an unknown ID is a no-op.
		if( bgModel_dic.ContainsKey(bgMapID) )
		{
			bgModel_dic.Remove(bgMapID);
		}
		if( bgModel_list.Contains(bgMapID) )
		{
			bgModel_list.Remove(bgMapID);
		}
	}

	/// <summary>
	/// プリロード.
	/// </summary>
	/// <param name="mapID">マップID.</param>
	/// <returns>終了ステータス.</returns>
	public IEnumerator PreloadSocialMap(int mapID)
	{
		// D3 pads to three digits: mapID 5 reads "QuestMap005" from "map/005".
		string dir = string.Format("map/{0:D3}", mapID);	//アセットバンドルのディレクトリは_gamedata/asset_bundle/map/XXX
		string filename = string.Format("QuestMap{0:D3}", mapID);		//ファイル名はID + 拡張子
		
		// Listed before loading, so IsLoadCompleteSocialMap() stays false until the object
		// arrives; a failed or cancelled load leaves the ID listed without an object, keeping it
		// false.
		socialMap_list.AddLast(mapID);
		
		var asset_bundle = new AssetBundleManager();
		// A fixed version 1 is used here, whereas LoadSocialMap looks the version up.
		int version = 1;
		
		bool running = true;
		var start_task = new Task(asset_bundle.Start(), true);
		var download_task = new Task(asset_bundle.Download(start_task, dir, filename, version), true);
		//アセットバンドルのダウンロードが終わり次第、下記を実行
		start_task.Finished += delegate(bool manual)
		{
			if(!manual)	//終了時処理.
			{
				//アセットバンドルからファイル名と同じGmaeObjectをロード.
				GameObject bg_object = asset_bundle.LoadGameObject(filename);
				if(bg_object != null)
				{
					// The first object stored for a map wins; later loads do not replace it.
					if( socialMap_dic.ContainsKey(mapID) == false )
					{
						socialMap_dic.Add(mapID, bg_object);
					}
				}
			}
			
			running = false;						//終了の判定フラグ.
		};
		while(start_task.Running || running)
		{
			yield return null;	//次フレームまで待機
		}
	}

	/// <summary>
	/// 背景のオブジェクトをロードする.
	/// </summary>
	public void LoadSocialMap(int mapID, LoadAssetBundleCallback callback = null)
	{
		string dir = string.Format("map/{0:D3}", mapID);
		string filename = string.Format("QuestMap{0:D3}", mapID);
		
		// Complete means a non-null object is stored, so the callback gets true with no load.
		if(IsLoadCompleteSocialMap(mapID))	//読込が完了しているか
		{
			//読込が完了しているのでコールバック
			if(callback != null)
			{
				callback(true);
			}
		}
		else
		{
			// Reached when the ID maps to a null object; the callback still gets true here, and
			// the load below may call it again.
			if( socialMap_dic.ContainsKey(mapID) && callback != null )
			{
				callback(true);
			}

			// The Contains check avoids a duplicate list node on reload.
			if( socialMap_list.Contains(mapID) == false )
			{
				socialMap_list.AddLast(mapID);
			}
			
			//読込
			AssetBundleManager asset_bundle = new AssetBundleManager();
			// Version comes from the lookup, unlike PreloadSocialMap's fixed version.
			int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, filename);
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, filename, version), true);
			//アセットバンドルのダウンロードが終わり次第、下記を実行
			start_task.Finished += delegate(bool manual)
			{
				if(!manual)	//終了時処理.
				{
					//アセットバンドルからファイル名と同じGmaeObjectをロード.
					GameObject bg_object = asset_bundle.LoadGameObject(filename);
					if(bg_object != null)
					{
						//辞書になければ、登録
						if( socialMap_dic.ContainsKey(mapID) == false )
						{
							// An already stored entry is kept, yet the callback still reports true
							// for this load.
							socialMap_dic.Add(mapID, bg_object);
						}

						if(callback != null)
						{
							callback(true);
						}
					}
					else
					{
						if(callback != null)
						{
							callback(false);
						}
					}
				}
				else	//キャンセルボタンが押された場合.
				{
					if(callback != null)
					{
						callback(false);
					}
				}
			};
		}
	}
	
	
	/// <summary>
	/// 背景のオブジェクトを返す.
	/// </summary>
	/// <returns>背景のオブジェクト.</returns>
	public GameObject GetSocialMap(int mapID)
	{
		GameObject ret = null;
		// Returns null unless a non-null object is stored for the map.
		if(IsLoadCompleteSocialMap(mapID))	//読込が完了しているか
		{
			//GameObjectを返却
			ret = socialMap_dic[mapID];
		}
		
		return ret;
	}
	
	/// <summary>
	/// ロードが終了しているか.
	/// </summary>
	/// <returns>終了ステータス.</returns>
	public bool IsLoadCompleteSocialMap()
	{
		// Starts true, so an empty list reports complete.
		bool ret = true;
		LinkedListNode<int> list_node = socialMap_list.First;
		while(list_node != null)
		{
			int mapID = list_node.Value;
			// A listed map with no entry, or with a null entry, stops the scan with false.
			if( socialMap_dic.ContainsKey(mapID) )
			{
				object bgModelObj = socialMap_dic[mapID];
				if(bgModelObj == null)
				{
					ret = false;
					break;
				}
			}
			else
			{
				ret = false;
				break;
			}
			
			//次に進む
			list_node = list_node.Next;
			
		} // while(list_node != null)
		
		return ret;
	}
	
	/// <summary>
	/// 取得できたか.
	/// </summary>
	public bool IsLoadCompleteSocialMap(int mapID)
	{
		// True only for a map with a non-null stored object.
		bool ret = false;
		if( socialMap_dic.ContainsKey(mapID) )
		{
			object bg_obj = socialMap_dic[mapID];
			if(bg_obj != null)
			{
				ret = true;				
			}
		}
		
		return ret;
	}

	/// <summary>
	/// 背景格納ディレクトリを全てリリース.
	/// </summary>
	public void AllReleaseSocialMap()
	{
		// Clears both structures together.
		socialMap_dic.Clear();
		socialMap_list.Clear();
	}

	/// <summary>
	/// 背景格納ディレクトリを指定IDのみをリリース.
	/// </summary>
	public void ReleaseSocialMap(int mapID)
	{
		// Guarded removals; an unknown map ID is a no-op.
		if( socialMap_dic.ContainsKey(mapID) )
		{
			socialMap_dic.Remove(mapID);
		}
		if( socialMap_list.Contains(mapID) )
		{
			socialMap_list.Remove(mapID);
		}
	}


	/// <summary>
	/// 世界地図オブジェクトをロード.
	/// </summary>
	/// <returns>終了ステータス</returns>
	public IEnumerator PreloadWorldMap()
	{
		// A held world map object ends the coroutine without downloading.
		if(worldMapObj != null)
		{
			yield break;
		}
		
		string dir = "worldmap";	
		string filename = "WorldMapObject";
		
		var asset_bundle = new AssetBundleManager();

		// Unlike PreloadSocialMap, the version comes from the data manager lookup.
		int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, filename);
		
		bool running = true;
		var start_task = new Task(asset_bundle.Start(), true);
		var download_task = new Task(asset_bundle.Download(start_task, dir, filename, version), true);
		//アセットバンドルのダウンロードが終わり次第、下記を実行
		start_task.Finished += delegate(bool manual)
		{
			if(!manual)	//終了時処理.
			{
				//アセットバンドルからファイル名と同じGmaeObjectをロード.
				GameObject mapObj = asset_bundle.LoadGameObject(filename);
				if(mapObj != null)
				{
					// Only a non-null result is kept; a failed load leaves the field null so a
					// later call retries.
					worldMapObj = mapObj;
				}
			}
			
			running = false;						//終了の判定フラグ.
		};
		while(start_task.Running || running)
		{
			yield return null;	//次フレームまで待機
		}

	} // PreloadWorldMap


	/// <summary>
	/// 世界地図のオブジェクトをロードする.
	/// </summary>
	public void LoadWorldMap(LoadAssetBundleCallback callback = null)
	{
		string dir = "worldmap";	//アセットバンドルのディレクトリは_gamedata/asset_bundle/worldmap/.
		string filename = "WorldMapObject";
		
		// Complete means the world map object is held, so the callback gets true with no load.
		if(IsLoadCompleteWorldMap())	//読込が完了しているか
		{
			//読込が完了しているのでコールバック
			if(callback != null)
			{
				callback(true);
			}
		}
		else
		{
			if(worldMapObj != null && callback != null)
			{
				callback(true);
			}
			
			//読込
			AssetBundleManager asset_bundle = new AssetBundleManager();
			int version = AssetBundleDataManager.Instance.GetAssetBundleVersion(dir, filename);	//アセットバンドルのバージョンを取得する
			var start_task = new Task(asset_bundle.Start(), true);
			var download_task = new Task(asset_bundle.Download(start_task, dir, filename, version), true);
			//アセットバンドルのダウンロードが終わり次第、下記を実行
			start_task.Finished += delegate(bool manual)
			{
				if(!manual)	//終了時処理.
				{
					//アセットバンドルからファイル名と同じGmaeObjectをロード.
					GameObject mapObj = asset_bundle.LoadGameObject(filename);
					if(mapObj != null)
					{
						// Storing the object makes IsLoadCompleteWorldMap and GetWorldMap report
						// it from now on.
						worldMapObj = mapObj;

						if(callback != null)
						{
							callback(true);
						}
					}
					else
					{
						if(callback != null)
						{
							callback(false);
						}
					}
				}
				else	//キャンセルボタンが押された場合.
				{
					// A manual finish reports failure and leaves the field as it was.
					if(callback != null)
					{
						callback(false);
					}
				}
			};
		}
	}
	
	
	/// <summary>
	/// 世界地図のオブジェクトを返す.
	/// </summary>
	/// <returns>世界地図のオブジェクト</returns>
	public UnityEngine.Object GetWorldMap()
	{
		UnityEngine.Object ret = null;
		// Returns null until an object is held.
		if(IsLoadCompleteWorldMap())	//読込が完了しているか
		{
			//GameObjectを返却
			ret = worldMapObj;
		}
		
		return ret;
	}
	
	/// <summary>
	/// ロードが終了しているか.
	/// </summary>
	/// <returns>ロードが終了しているかどうか</returns>
	public bool IsLoadCompleteWorldMap()
	{
		bool ret = false;
		// The only test is whether the field holds an object.
		if(worldMapObj != null)
		{
			ret = true;
		}
		
		return ret;
	}

	/// <summary>
	/// 未使用アセットを解放する.
	/// </summary>
	public void AllReleaseWorldMap()
	{
		// Leaves worldMapObj alone; it only asks Unity to unload assets nothing references and
		// then forces a managed collection.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	/// <summary>
	/// マップのオブジェクトを破棄する.
	/// </summary>
	public void ReleaseWorldMap()
	{
		if(worldMapObj != null)
		{
			// Destroy is deferred, and the field is not cleared; with Unity's overloaded equality
			// a destroyed object then compares equal to null, so IsLoadCompleteWorldMap reports
			// false.
			GameObject.Destroy(worldMapObj);
		}
	}
	/// <summary>
	/// NONE is what lookups return for unknown IDs, LOADING is set before a download starts, and
	/// SUCCESS and FAILED are end states that the completion checks both treat as finished.
	/// </summary>
	public enum LOADSTATE
	{
		NONE,
		LOADING,
		SUCCESS,
		FAILED,
	}


	/// <summary>
	/// Receives true when the requested object is stored, false on a missing asset or a manual
	/// finish.
	/// </summary>
	public delegate void LoadAssetBundleCallback(bool isSuccess);
	/// <summary>
	/// Receives the sprite that was passed in, so one callback can serve many sprites.
	/// </summary>
	public delegate void LoadAssetBundleImageCallback(bool isSuccess, UISprite sprite);
	/// <summary>
	/// Receives both sprites passed in; either may be null when only one was supplied.
	/// </summary>
	public delegate void LoadAssetBundleImageIconCallback(bool isSuccess, UISprite icon, UISprite image);
}
