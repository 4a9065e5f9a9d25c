/*
 * Drives the game menu's photo collection page. It pages through per-stage photo collections plus
 * a final non-stage collection, fills a pooled grid of photo tiles with area headers, and runs the
 * photo gacha. Initialize builds the tile and header pools and picks the starting page, then loads
 * the thumbnail atlas bundle, whose coroutine ends in UpdateList; paging and the sort popup call
 * UpdateList again. The gacha path is PushButton (sets eventGachaFlg), ReadyGacha (unlock and film
 * checks), the confirm popup, ExecuteGacha, then ExecuteGachaCoroutine, which calls the server,
 * plays the movie and get animation, and unlocks or levels the matching tile. The shared pageIndex
 * and maxPageIndex map a page to its stage photo data: the last page reads key 0, any other reads
 * pageIndex + PAGE_STAGE_ID.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GameMenu;
using AssetBundleManagerCS;

public class GameMenuPhotoPageManager : GameMenuPrimaryPage
{
	[SerializeField]
	private UISprite[] pagePoint = new UISprite[10];
	[SerializeField]
	private UILabel[] pageNo = new UILabel[ 3 ];

	[SerializeField]
	private Shader thumnailShader;

	[SerializeField]
	private CynoLor.FTextureMovie gachaMovie;
	/// <summary>
	/// Indexed by PhotoMaster.clear_type, so valid ranks are 0 to 4. It runs parallel to
	/// GACHA_MOVIE_ASSET_NAME: the same rank gives the playable file name and the bundle that holds
	/// it.
	/// </summary>
	private static readonly string[] GACHA_MOVIE_NAME = { "gacha_normal", "gacha_fail", "gacha_normal", "gacha_best", "gacha_best" };
	private static readonly string[] GACHA_MOVIE_ASSET_NAME = { "gacha_normal_etc", "gacha_fail_etc", "gacha_normal_etc", "gacha_best_etc", "gacha_best_etc" };

	[SerializeField]
	private CynoLor.FBehaviour sortButtonRoot;

	[SerializeField]
	private CynoLor.FBehaviour gachaButtonRoot;
	UILabel gachaName;
	[SerializeField]
	private CynoLor.FBehaviour gachaEventButtonRoot;
	UILabel gachaEventName;

	[SerializeField]
	private Evac_UIButton gachaUIButton;

	[SerializeField]
	private Evac_UIButton gachaEventUIButton;

	[SerializeField]
	private CynoLor.FBehaviour listTopRoot;

	UILabel listName;

	[SerializeField]
	private CynoLor.FBehaviour listRoot;
	
	[SerializeField]
	private UILabel photoNum;

	[SerializeField]
	private UILabel photoMax;

	[SerializeField]
	private UIWidget draggableSpace;
	
	[SerializeField]
	private UIGrid pagePointGrid;

	[SerializeField]
	private UnityEngine.GameObject filmCount;

	[SerializeField]
	private UnityEngine.GameObject filmCountSmall;

	[Header("Prefabs")]
	[SerializeField]
	private GameObject popupPhotoReleaseInfo;
	[SerializeField]
	private GameObject popupPhotoDetail;
	[SerializeField]
	private GameObject popupPhotoSort;
	[SerializeField]
	private GameObject popupGachaConfirm;
	[SerializeField]
	private GameObject popupGachaReleaseInfo;
	[SerializeField]
	private GameObject areaHeaderPrefabs;
	[SerializeField]
	private GameObject photoListPrefabs;

	/// <summary>
	/// Found under listRoot in Initialize; its panel parents every tile and header, and its clip
	/// region and scrollbar are resized per page type in UpdateList.
	/// </summary>
	private UIScrollView scrollView;

	private UIAtlas thumbnailAtlas;
	public GameObject eventButton;

	/// <summary>
	/// Read by ReadyGacha and ExecuteGachaCoroutine to choose event or stage gacha data. PushButton
	/// sets it, and it is cleared when the shop dialog opens or the gacha sequence finishes.
	/// </summary>
	private bool eventGachaFlg = false;

	/// <summary>
	/// Size of the sort rank table. Photo.PhotoType is used as an index into it, so types must fall
	/// in 0 to 5.
	/// </summary>
	private const int kAreaNum = 6;
	/// <summary>
	/// Added to a page index to form the stage photo key for every page except the last; for
	/// example, page 2 reads key 1003.
	/// </summary>
	private const int PAGE_STAGE_ID = 1001;
	/// <summary>
	/// Height of draggableSpace as it was before Initialize; used for the top offset of the grid
	/// and the draggable height in UpdateList.
	/// </summary>
	private int scrollBlank;

	private int pageIndex;
	private int maxPageIndex;
	private int photoListCount;
	/// <summary>
	/// Pool of tiles sized to the largest collection found in Initialize; UpdateList shows the
	/// first N for the current page and hides the rest.
	/// </summary>
	private GameMenu.GameMenuPhotoList[] photoList;
	private GameObject[] areaHeaderList;
	private UILabel[] areaHeaderLabelList;

	private GAMEMENUDEFINE.PHOTO_TYPE otherSortType = GAMEMENUDEFINE.PHOTO_TYPE.MEDAL;
	/// <summary>
	/// Sort rank per photo type, rebuilt by SortPhotoList and read by CompareFuncPhoto.
	/// </summary>
	private int[] sortPhotoValues = new int[ kAreaNum ];

	private ApiProcess apiProcess = new ApiProcess();
	/// <summary>
	/// MinValue means the gacha list has not been fetched since this page was created, which forces
	/// the first fetch.
	/// </summary>
	private DateTime lastUpdateTime = DateTime.MinValue;

	/// <summary>
	/// Two managers, so unloading the movie bundle never drops the thumbnail bundle, and the
	/// reverse.
	/// </summary>
	private AssetBundleManager assetManager = new AssetBundleManager();
	private AssetBundleManager movieAssetManager = new AssetBundleManager();
	
	/// <summary>
	/// Releases the atlas texture and the material that LoadThumnail created with thumnailShader,
	/// then both bundles.
	/// </summary>
	void OnDestroy()
	{
		if( thumbnailAtlas != null )
		{
			Resources.UnloadAsset( thumbnailAtlas.texture );
			DestroyImmediate( thumbnailAtlas.spriteMaterial );
			thumbnailAtlas = null;
		}
		assetManager.UnloadAssetBudle( true );
		movieAssetManager.UnloadAssetBudle( true );
	}
	
	/// <summary>
	/// Must run before TurnOn or UpdateList, because it creates the pools and looks up the labels
	/// and scroll view that they use.
	/// </summary>
	public override void Initialize()
	{
		scrollBlank = draggableSpace.height;
		
		gachaName = gachaButtonRoot.GetComponentInChildren<UILabel>();
		gachaEventName = gachaEventButtonRoot.GetComponentInChildren<UILabel>();

		listName = listTopRoot.GetComponentInChildren<UILabel>();
		scrollView = listRoot.GetComponentInChildren<UIScrollView>();
		
		// Pages are the photo collections. When the event-type collection has Type 2, it is left
		// out of paging, and at least one page always exists so the modulo in paging never divides
		// by zero.
		List<StagePhoto> all = PhotoDataManager.Instance.AllPhotoData;
		int listCount = all.Count;
		StagePhoto stagePhoto = PhotoDataManager.Instance.GetStagePhotoDataFromEventType();
		if(stagePhoto != null && stagePhoto.Type == 2 )
		{
			listCount -= 1;
		}
		maxPageIndex = Mathf.Max( 1, listCount );
		
		// Pool size is the largest PhotoList among the paged collections. With no collections it
		// stays 0 and no tiles are created.
		if( all.Count > 0 )
		{
			for( int i = 0 ; i < maxPageIndex ; i++ )
			{
				int count = all[ i ].PhotoList.Count;
				photoListCount = Mathf.Max( photoListCount, count );
			}
		}
		
		photoList = new GameMenu.GameMenuPhotoList[ photoListCount ];
		GameObject go = null;
		
		const int ROW_NUM = 3;
		float firstPosY;
		{
			Vector3 pos = draggableSpace.cachedTransform.localPosition;
			firstPosY = pos.y - scrollBlank;
		}
		for( int i = 0 ; i < photoListCount ; i++ )
		{
			go = Instantiate( photoListPrefabs ) as GameObject;
			GameMenu.GameMenuPhotoList list = go.GetComponent<GameMenu.GameMenuPhotoList>();
			list.SetParent( scrollView.panel.cachedTransform );
			
			// Tiles fill three per row from right to left: column = 2 - i % 3 gives x = 189, 15,
			// -159. For example, i = 4 is row 1, column 1: x = 15, y = firstPosY - 189.
			int row = i / ROW_NUM;
			int column = ROW_NUM - 1 - ( i % ROW_NUM );
			list.localPosition = new Vector3( -159 + 174 * column, firstPosY - 126 * ( row + 0.5f ), 0 );
			list.localScale = Vector3.one;
			list.goActive = false;
			
			photoList[ i ] = list;
		}
		
		// One header per row is pooled, sized to the largest area count of any stage, so any
		// stage's headers fit.
		int areaNum = 0;
		List<StageMaster> stageList = MasterDataManager.Instance.StageMaster;
		for( int i = 0 ; i < stageList.Count ; i++ )
		{
			List<AreaMaster> areas = MasterDataManager.Instance.GetAreaMasters( stageList[ i ].stage_id );
			if( areaNum < areas.Count )
			{
				areaNum = areas.Count;
			}
		}
		
		areaHeaderList = new GameObject[ areaNum ];
		areaHeaderLabelList = new UILabel[ areaNum ];
		
		for( int i = 0 ; i < areaNum ; i++ )
		{
			go = Instantiate( areaHeaderPrefabs ) as GameObject;
			Transform trans = go.transform;
			trans.SetParent( scrollView.panel.cachedTransform );
			// Headers sit left of the grid at x = -261, on the same 126-unit row pitch as the
			// tiles, so header i lines up with tile row i.
			trans.localPosition = new Vector3( -139 - 122, firstPosY - 126 * ( i + 0.5f ), 0 );
			trans.localScale = Vector3.one;
			
			areaHeaderList[ i ] = go;
			areaHeaderLabelList[ i ] = go.GetComponentInChildren<UILabel>();
		}
		
		// Starting page: the collection of the last played stage; if that stage id is 0 (no area,
		// or an event area), the last page; forced to 0 while the photo tutorial is pending. The
		// default 0 holds when no stage data exists.
		pageIndex = 0;
		if( MissionDataManager.Instance.AllStageData.Count > 0 )
		{
			int stageId = GetLastPlayedStageId();
			if( stageId > 0 )
			{
				StagePhoto stage = all.Find( sp => sp.StageId == stageId );
				pageIndex = ( stage != null ) ? all.IndexOf( stage ) : 0;
			}
			else
			{
				pageIndex = maxPageIndex - 1;
			}
			
			if( TutorialDataManager.Instance.IsNeedTutorial( TutorialType.PHOTO ) )
			{
				pageIndex = 0;
			}
		}
		// pagePoint has ten slots, so this and ChangePage assume pageIndex stays below 10.
		pagePoint[ pageIndex ].spriteName = "PointLight@sprite";
		pagePoint[ pageIndex ].MakePixelPerfect();

		StartCoroutine( LoadThumnail() );
	}
	public override void TurnOn()
	{
		// Reloads the atlas only when PhotoDataManager has flagged new photos, then clears the
		// flag so later TurnOn calls skip the download.
		if( PhotoDataManager.Instance.IsLoadPhoto )
		{
			StartCoroutine( LoadThumnail() );
			PhotoDataManager.Instance.IsLoadPhoto = false;
		}

		StartCoroutine(UpdateGachaList());

		GameMenuTutorialManager.StartTutorial(TutorialType.PHOTO);

	}
	public override void TurnOff()
	{}
	public override void ActiveCallbackAddProcess()
	{}
	
	public override void Refresh( int param = 0 )
	{
		UpdateList( false );
	}
	
	/// <summary>
	/// Both gacha cases set eventGachaFlg before ReadyGacha, which reads it. SetBefforUserNum runs
	/// only when this page is the active primary page of the GameMenu scene.
	/// </summary>
	public void PushButton( string buttonName )
	{
		switch( buttonName )
		{
		case "ButtonToMain":
			GameMenuManager.Instance.PressFooter( "MainButton" );
			break;
			
		case "ButtonToGacha":
			eventGachaFlg = false;
			if(Application.loadedLevelName == "GameMenu" && GameMenuManager.Instance != null && GameMenuManager.Instance.nowPrimary == MENUPRIMARYPAGE.PHOTO)
			{
				GlobalDataManager.Instance.SetBefforUserNum();
			}
			ReadyGacha();
			break;

		case "ButtonToEventGacha":
			eventGachaFlg = true;
			if(Application.loadedLevelName == "GameMenu" && GameMenuManager.Instance != null && GameMenuManager.Instance.nowPrimary == MENUPRIMARYPAGE.PHOTO)
			{
				GlobalDataManager.Instance.SetBefforUserNum();
			}
			ReadyGacha();
			break;
			
		case "ButtonToPrev":
			ChangePage( -1 );
			break;
			
		case "ButtonToNext":
			ChangePage( 1 );
			break;
			
		case "ButtonToSort":
			Evac_PopupWindowManager.Instance.OpenFromPrefab( popupPhotoSort, SortPhotoInputCallback );
			break;
		}
	}
	
	/// <summary>
	/// Unlocked photos open the detail popup; locked ones open the release-info popup, which also
	/// receives the thumbnail atlas.
	/// </summary>
	public void CallPhotoInfo( Photo photo )
	{
		if( photo.IsUnlock )
		{
			GameMenu.GameMenuPhotoPopupWindowDetails window =
			Evac_PopupWindowManager.Instance.OpenFromPrefab( popupPhotoDetail ) as GameMenu.GameMenuPhotoPopupWindowDetails;
			window.SetParam( photo );
		}
		else
		{
			GameMenu.GameMenuPhotoPopupWindowPhotoReleaseInfo window =
			Evac_PopupWindowManager.Instance.OpenFromPrefab( popupPhotoReleaseInfo ) as GameMenu.GameMenuPhotoPopupWindowPhotoReleaseInfo;
			window.SetParam( photo, thumbnailAtlas );
		}
	}
	
	// -------------------------------------
	//           *Loader*
	// -------------------------------------
	IEnumerator LoadThumnail()
	{
		// Two attempts: retryCount goes 1 then 0. Each attempt first unloads any earlier bundle; a
		// failed attempt unloads again with false before retrying.
		int retryCount = 1;
		while( retryCount >= 0 )
		{
			assetManager.UnloadAssetBudle( true );
			int ver = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion( "photo/thumbnail", "photo_thumbnail" );
			Task task = new Task( assetManager.Start(), true );
			yield return StartCoroutine( assetManager.Download( task, "photo/thumbnail", "photo_thumbnail", ver ) );
			if( string.IsNullOrEmpty( assetManager.ErrorMessage ) )
			{
				thumbnailAtlas = assetManager.LoadAtlas( "Photo_Thumbnail_Atlas" );
				if( thumbnailAtlas != null )
				{
					// The atlas gets a new material built from thumnailShader and the bundle's
					// texture; OnDestroy destroys that material.
					thumbnailAtlas.spriteMaterial = new Material( thumnailShader );
					thumbnailAtlas.spriteMaterial.mainTexture = assetManager.LoadTexture2D( "Photo_Thumbnail_Atlas" );
				}
				break;
			}
			assetManager.UnloadAssetBudle( false );
			retryCount--;
		}
		
		// Runs whether or not the download succeeded, so the list is drawn even when
		// thumbnailAtlas is null.
		UpdateList( false );
	}
	
	/// <summary>
	/// Rebuilds the whole page from shared state: the three page-name labels, page dots, the
	/// stage-page or other-page layout, visible tiles, and unlocked/total counters. A non-negative
	/// animation index makes each tile animate by its position; -1 means none.
	/// </summary>
	void UpdateList( bool animation = true, int eventStageId = 0 )
	{
		List<StagePhoto> all = PhotoDataManager.Instance.AllPhotoData;
		StagePhoto stagePhoto = null;
		
		// Labels show the previous, current and next page, wrapping around. With maxPageIndex 4
		// and pageIndex 0, startPage is 3, so the pages are 3, 0, 1.
		int startPage = pageIndex - 1;
		if( startPage < 0 ) startPage += maxPageIndex;
		for( int i = 0 ; i < 3 ; i++ )
		{
			int page = ( startPage + i ) % maxPageIndex;
			
			if( all.Count > page )
			{
				// The last page reads the non-stage collection at key 0; any other reads page +
				// PAGE_STAGE_ID.
				if( page != maxPageIndex - 1)
				{
					stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( page + PAGE_STAGE_ID );
				}
				else
				{
					stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
				}
			}
			else
			{
				stagePhoto = null;
			}
			
			if( stagePhoto == null )
			{	
				// A missing collection hides the side labels, but the centre label stays visible
				// and reads "No Photos".
				if( i == 1 )
				{
					pageNo[ i ].text = "No Photos";
				}
				else
				{
					pageNo[ i ].cachedGameObject.SetActive( false );
				}
				continue;
			}
			else
			{

				if( stagePhoto.StageId > 0 )
				{
				StageMaster master = MasterDataManager.Instance.GetStageMaster( stagePhoto.StageId );
				if( master != null )
				{
					pageNo[ i ].text = master.name_ja;
				}
				}
				else
				{
					pageNo[ i ].text = "OTHER";
				}
				pageNo[ i ].cachedGameObject.SetActive( true );
			}
		}
		
		// Shows one dot per page, up to the ten slots, then lets the grid re-space them.
		for( int i = 0 ; i < 10 ; i++ )
		{
			pagePoint[ i ].cachedGameObject.SetActive( i < maxPageIndex );
		}
		pagePointGrid.Reposition();
		
		if( all.Count > 0 )
		{
			if( pageIndex != maxPageIndex - 1)
			{
				stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
			}
			else
			{
				stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
			}
		}
		else
		{
			stagePhoto = null;
		}
		
		// Stage pages (StageId > 0), or no data at all, get the gacha buttons and a shorter list.
		// The other branch, for the StageId 0 collection, gets the sort button, no area headers,
		// and a list shifted up 84 units.
		if( stagePhoto == null || stagePhoto.StageId > 0)
		{
			sortButtonRoot.goActive = false;

			StagePhoto stagePhotoEvent = PhotoDataManager.Instance.GetStagePhotoDataFromEventType();
			// When the event-type collection has Type 2, the event gacha button replaces the
			// normal one and the film counter moves to x -230; otherwise it sits at -210.
			if( stagePhotoEvent != null && stagePhotoEvent.Type == 2 )
			{
				gachaEventButtonRoot.goActive = true;
				gachaButtonRoot.goActive = false;
				eventButton.SetActive(true);
				filmCountSmall.transform.localPosition = new Vector3( -230, 440, 0 );
				filmCountSmall.SetActive( true );
			}
			else
			{
				gachaEventButtonRoot.goActive = false;
				gachaButtonRoot.goActive = true;
				eventButton.SetActive(false);
				filmCountSmall.transform.localPosition = new Vector3( -210, 440, 0 );
				filmCountSmall.SetActive( true );
			}
			
			if( stagePhoto != null )
			{
				if( stagePhoto.StageId > 0 )
				{
				StageMaster master = MasterDataManager.Instance.GetStageMaster( stagePhoto.StageId );
				if( master != null )
				{
					gachaName.text = "[b]" + master.name_ja + "  フォトガチャ";
					gachaEventName.text = "[b]" + master.name_ja + "  フォトガチャ";
					listName.text = "[b][i]" + master.name_ja + " PHOTO LIST";
				}
				}
				else
				{
					gachaName.text = "[b]OTHER  フォトガチャ";
					gachaEventName.text = "[b]OTHER  フォトガチャ";
					listName.text = "[b][i]OTHER PHOTO LIST";
				}

				// Only areas with type 1 get a header, packed from slot 0 in area order; the
				// leftover pooled headers are hidden.
				if( stagePhoto.StageId > 0 )
				{
					List<AreaMaster> areas = MasterDataManager.Instance.GetAreaMasters( stagePhoto.StageId );
					int count = 0;
					for( int i = 0 ; i < areas.Count ; i++ )
					{
						if( areas[ i ].type == 1 )
						{
							areaHeaderLabelList[ count ].text = "[b]" + areas[ i ].name_ja;
							areaHeaderList[ count ].SetActive( true );
							count++;
						}
					}
					for( int i = count ; i < areaHeaderList.Length ; i++ )
					{
						areaHeaderList[ i ].SetActive( false );
					}
				}
			}
			else
			{
				gachaButtonRoot.goActive = false;
				gachaEventButtonRoot.goActive = false;
				eventButton.SetActive(false);
			}
			
			listTopRoot.localPosition = Vector3.zero;
			
			listRoot.localPosition = new Vector3( 0, 0, 0 );
			
			// Stage-page clip height is 720 - 59 = 661, with a 647 scrollbar. The other page uses
			// 745 and 731, 84 taller, matching the 84-unit upward shift of its list header.
			Vector4 clipRegion = scrollView.panel.baseClipRegion;
			clipRegion.w = 360 * 2 - 59;
			scrollView.panel.baseClipRegion = clipRegion;
			scrollView.verticalScrollBar.backgroundWidget.SetDimensions( 6, 360 * 2 - 73 );
			scrollView.verticalScrollBar.foregroundWidget.SetDimensions( 6, 360 * 2 - 73 );

			// The buttons look enabled only when the page's gacha is unlocked and its Type is 1;
			// UpdateGachaList applies the same rule.
			if( stagePhoto != null && stagePhoto.IsGachaUnlock && stagePhoto.Type == 1 )
			{
				gachaUIButton.normalSprite = "Button25@button";
				gachaUIButton.pressedSprite = "Button25@button.pressed";
				gachaEventUIButton.normalSprite = "Button30@button";
				gachaEventUIButton.pressedSprite = "Button30@button.pressed";
			}
			else
			{
				gachaUIButton.normalSprite = "Button25off";
				gachaUIButton.pressedSprite = "Button25off";
				gachaEventUIButton.normalSprite = "Button30@button.disabled";
				gachaEventUIButton.pressedSprite = "Button30@button.disabled";
			}

		}
		else
		{
			sortButtonRoot.goActive = true;
			gachaButtonRoot.goActive = false;
			gachaEventButtonRoot.goActive = false;
			eventButton.SetActive(false);
			
			listName.text = "[b][i]OTHER PHOTO LIST";
			for( int i = 0 ; i < areaHeaderList.Length ; i++ )
			{
				areaHeaderList[ i ].SetActive( false );
			}
			
			listTopRoot.localPosition = new Vector3( 0, 84, 0 );
			
			listRoot.localPosition = new Vector3( -16, 42, 0 );
			
			Vector4 clipRegion = scrollView.panel.baseClipRegion;
			clipRegion.w = 360 * 2 + 25;
			scrollView.panel.baseClipRegion = clipRegion;
			scrollView.verticalScrollBar.backgroundWidget.SetDimensions( 6, 360 * 2 + 11 );
			scrollView.verticalScrollBar.foregroundWidget.SetDimensions( 6, 360 * 2 + 11 );
			
			filmCountSmall.SetActive( false );
		}
		
		// Tiles are filled in PhotoList order, so a sorted list shows in sorted order; slots past
		// the photo count are hidden.
		List<Photo> photo = stagePhoto != null ? stagePhoto.PhotoList : null;
		int photoCount = ( photo != null ) ? photo.Count : 0;
		int photoIndex = 0;
		for( int i = 0 ; i < photoListCount ; i++ )
		{
			if( photoIndex >= photoCount )
			{
				photoList[ i ].goActive = false;
				continue;
			}
			
			GameMenu.GameMenuPhotoList list = photoList[ i ];
			
			list.goActive = true;
			list.Initialize( this, photo[ photoIndex ], thumbnailAtlas, animation ? i : -1 );
			photoIndex++;
		}
		
		// The draggable height is always 126 + 2 * scrollBlank - 3.
		draggableSpace.SetDimensions( draggableSpace.width, 126 + scrollBlank * 2 - 3 );
		
		int unlocked = 0;
		int count_photo = 0;
		// The counters sum unlocked and total photos over every paged collection, not just the
		// current one.
		if( all.Count > 0 )
		{
			for( int i = 0 ; i < maxPageIndex ; i++ )
			{
				int count = all[ i ].PhotoList.Count;
				count_photo += count;
				photoListCount = Mathf.Max( photoListCount, count );
				
				for( int j = 0 ; j < count ; j++ )
				{
					if( all[ i ].PhotoList[ j ].IsUnlock )
					{
						unlocked++;
					}
				}
			}
		}
		
		photoNum.text = "[i]" + unlocked;
		photoMax.text = "[i]" + count_photo;
		
		// Scrolls back to the top. The scrollbar is drawn only when the content is taller than the
		// clip region.
		scrollView.verticalScrollBar.value = 0;
		scrollView.UpdateScrollbars();
		float alpha = scrollView.shouldMoveVertically ? 1 : 0;
		scrollView.verticalScrollBar.foregroundWidget.alpha = alpha;
		scrollView.verticalScrollBar.backgroundWidget.alpha = alpha;
	}
	
	/// <summary>
	/// Moves pageIndex by changeIndex with wraparound and swaps the highlighted dot. The non-stage
	/// page is sorted, which also redraws it; any other page is redrawn with animation.
	/// </summary>
	void ChangePage( int changeIndex )
	{
		// C# % keeps the sign of the dividend, so a negative result is shifted up: from page 0
		// with -1 and 4 pages, -1 % 4 = -1 becomes 3.
		int page = ( pageIndex + changeIndex ) % maxPageIndex;
		if( page < 0 ) page += maxPageIndex;
		
		pagePoint[ pageIndex ].spriteName = "PointBase@sprite";
		pagePoint[ pageIndex ].MakePixelPerfect();
		
		pageIndex = page;
		
		pagePoint[ pageIndex ].spriteName = "PointLight@sprite";
		pagePoint[ pageIndex ].MakePixelPerfect();
		
		StagePhoto stagePhoto = null;
		if( pageIndex != maxPageIndex - 1)
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
		}
		else
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
		}

		if( stagePhoto.StageId == 0 )
		{
			SortPhotoList();
		}
		else
		{
			UpdateList();
		}
	}
	
	/// <summary>
	/// Checks, in order, that the stage gacha is unlocked, then that the film is enough, and only
	/// then opens the confirm popup whose callback is ExecuteGacha.
	/// </summary>
	void ReadyGacha()
	{
		StagePhoto gacha = null;
		if(eventGachaFlg == false)
		{
			// Here the stage gacha key is pageIndex + PAGE_STAGE_ID with no last-page mapping,
			// unlike UpdateList.
			gacha = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
		}
		else
		{
			gacha = PhotoDataManager.Instance.GetStagePhotoDataFromEventType();
		}

		// Only stage gachas are checked for unlock; a locked one shows a popup naming the stage to
		// clear and stops.
		if( eventGachaFlg == false && gacha.IsGachaUnlock == false )
		{
			StageMaster stage = MasterDataManager.Instance.GetStageMaster( gacha.StageId );
			Evac_PopupWindowManager.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.NORMAL );
			
			GameMenu.GameMenuPhotoPopupWindowReleaseInfo window =
				Evac_PopupWindowManager.Instance.OpenFromPrefab( popupGachaReleaseInfo ) 
					as GameMenu.GameMenuPhotoPopupWindowReleaseInfo;
			window.title.text = "ガチャ開放条件";
			window.message.text = stage != null ? ( stage.name_ja + "をクリアする" ) : "クリアする" ;
			
			return;
		}
		
		int pay = gacha.GachaFilm;

		// Compares the user's item 1001 count with the gacha's GachaFilm cost. A missing item
		// counts as not enough and opens the shop dialog for that item.
		Item film = ItemDataManager.Instance.GetUserItem( 1001, null );
		if( film == null || film.ItemNum < pay )
		{
			eventGachaFlg = false;
			GlobalDataManager.Instance.DialogShop( 1001, null );
		}
		else
		{
			Evac_PopupWindowManager.Instance.SetOpenSeType( Evac_PopupWindowManager.SE_TYPE.NORMAL );
			GameMenu.GameMenuPhotoPopupWindowGachaConfirm window =
				Evac_PopupWindowManager.Instance.OpenFromPrefab( popupGachaConfirm, ExecuteGacha ) 
					as GameMenu.GameMenuPhotoPopupWindowGachaConfirm;
			if (eventGachaFlg == false) 
			{
				StageMaster stage = MasterDataManager.Instance.GetStageMaster( gacha.StageId );
				window.SetParam( stage.name_ja, film.ItemName, film.ItemNum, gacha.GachaFilm );

			} 
			else 
			{
				window.SetParam( "EVENT", film.ItemName, film.ItemNum, gacha.GachaFilm );
			}
		}
	}

	/// <summary>
	/// Confirm-popup callback. The connection indicator switched on here is switched off by
	/// ExecuteGachaCoroutine once the server call returns, whether it failed or not.
	/// </summary>
	void ExecuteGacha( Evac_PopupWindow window, string param )
	{
		if( window != null )
		{
			Evac_PopupWindowManager.Instance.Close( window );
		}
		
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "ExecuteGachaConnect", true );
		StartCoroutine( ExecuteGachaCoroutine() );
	}
	
	void SetOtherSortType( GAMEMENUDEFINE.PHOTO_TYPE sortType ){
		otherSortType = sortType;
	}

	/// <summary>
	/// Any param other than the three buttons keeps the current sort type but still re-sorts and
	/// closes the popup.
	/// </summary>
	void SortPhotoInputCallback( Evac_PopupWindow window, string param )
	{
		switch( param )
		{
		case "ButtonToSpecial":
			SetOtherSortType( GAMEMENUDEFINE.PHOTO_TYPE.SPECIAL );
			break;
			
		case "ButtonToEvent":
			SetOtherSortType( GAMEMENUDEFINE.PHOTO_TYPE.EVENT );
			break;
			
		case "ButtonToMedal":
			SetOtherSortType( GAMEMENUDEFINE.PHOTO_TYPE.MEDAL );
			break;
		}
		
		SortPhotoList();
		
		Evac_PopupWindowManager.Instance.Close( window );
	}
	
	/// <summary>
	/// Sorts the current page's PhotoList in place, changing the order in the shared
	/// PhotoDataManager data, then redraws the list.
	/// </summary>
	void SortPhotoList()
	{
		StagePhoto photo = null;
		if( pageIndex != maxPageIndex - 1)
		{
			photo = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
		}
		else
		{
			photo = PhotoDataManager.Instance.GetStagePhotoData( 0 );
		}
	
		// レートが同じならデフォルトの並びにしたい
		// パラメータをずらしてデフォルトがトップに来るように
		if( otherSortType == GAMEMENUDEFINE.PHOTO_TYPE.INDEX )
		{
			// INDEX gives every type rank 0, so CompareFuncPhoto falls through to PhotoNo order.
			for( int i = 0 ; i < kAreaNum ; i++ )
			{
				sortPhotoValues[ i ] = 0;
			}
		}
		else
		{
			// The selected type gets rank 0 and the following types 1, 2 and so on, wrapping at
			// six. If the type casts to 2, type 2 ranks 0, type 3 ranks 1, and type 1 ranks 5.
			for( int i = 0 ; i < kAreaNum ; i++ )
			{
				int index = ( i + (int)otherSortType ) % kAreaNum;
				sortPhotoValues[ index ] = i;
			}
		}
		
		photo.PhotoList.Sort( CompareFuncPhoto );
		
		UpdateList();
	}
	
	/// <summary>
	/// Orders by the rank of PhotoType first, then by PhotoNo ascending; equal type rank and number
	/// compare as equal.
	/// </summary>
	int CompareFuncPhoto( Photo left, Photo right )
	{
		if( sortPhotoValues[ left.PhotoType ] < sortPhotoValues[ right.PhotoType ] )
		{
			return -1;
		}
		else if( sortPhotoValues[ left.PhotoType ] > sortPhotoValues[ right.PhotoType ] )
		{
			return 1;
		}
		
		if( left.PhotoNo < right.PhotoNo )
		{
			return -1;
		}
		else if( left.PhotoNo > right.PhotoNo )
		{
			return 1;
		}
		
		return 0;
	}

	/// <summary>
	/// Asks the server for the gacha list at most once per clock hour, then refreshes the gacha
	/// button sprites and, on stage pages, which gacha button and footer notice show.
	/// </summary>
	IEnumerator UpdateGachaList()
	{
		// Server time is local time plus the stored offset. A fetch happens on first use or when
		// the hour field differs from the last fetch.
		DateTime nowServerTime = System.DateTime.Now.Add(GlobalDataManager.Instance.serverTs);
		if(lastUpdateTime == DateTime.MinValue || lastUpdateTime.Hour != nowServerTime.Hour)
		{
			lastUpdateTime = nowServerTime;
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "UpdateGachaList", true );
			Singleton<CommunicationManager>.Instance.Send.GachaListProcess();
			yield return StartCoroutine( this.apiProcess.Process( CONNECTION_PROCESS.GACHA_LIST_PROCESS ) );
			// lastUpdateTime is already set before the call, so a failed request still blocks a
			// retry until the hour changes.
			if(!apiProcess.isError)
			{
				lastUpdateTime = System.DateTime.Now;
			}
			Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "UpdateGachaList", false );
		}

		bool isEventPage = false;
		StagePhoto stagePhoto = null;
		if( pageIndex != maxPageIndex - 1)
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
			isEventPage = false;
		}
		else
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
			isEventPage = true;
		}
		if(stagePhoto.IsGachaUnlock && stagePhoto.Type == 1 )
		{
			gachaUIButton.normalSprite = "Button25@button";
			gachaUIButton.pressedSprite = "Button25@button.pressed";
			gachaEventUIButton.normalSprite = "Button30@button";
			gachaEventUIButton.pressedSprite = "Button30@button.pressed";
		}
		else
		{
			gachaUIButton.normalSprite = "Button25off";
			gachaUIButton.pressedSprite = "Button25off";
			gachaEventUIButton.normalSprite = "Button30@button.disabled";
			gachaEventUIButton.pressedSprite = "Button30@button.disabled";
		}

		// On the last page the gacha buttons are left as they are; UpdateList has already hidden
		// them there.
		if(!isEventPage)
		{
			StagePhoto stagePhotoEvent = PhotoDataManager.Instance.GetStagePhotoDataFromEventType();
			if( stagePhotoEvent != null && stagePhotoEvent.Type == 2 )
			{
				gachaEventButtonRoot.goActive = true;
				gachaButtonRoot.goActive = false;
				eventButton.SetActive(true);
				filmCountSmall.transform.localPosition = new Vector3( -230, 440, 0 );
				GameMenuManager.Instance.footerManager.UpdateNotice( 4, "EVENT", false );
				filmCountSmall.SetActive( true );
			}
			else
			{
				gachaEventButtonRoot.goActive = false;
				gachaButtonRoot.goActive = true;
				eventButton.SetActive(false);
				filmCountSmall.transform.localPosition = new Vector3( -210, 440, 0 );
				filmCountSmall.SetActive( true );
				GameMenuManager.Instance.footerManager.ClearNotice( 4 );
			}
		}
	}

	/// <summary>
	/// Full gacha sequence: the server call, the get-animation asset load, a fade to black, the
	/// rank movie, a white flash, the get animation, and then the tile unlock or level-up. The
	/// input-blocking collider is released at the end; the early exits happen before it is set.
	/// </summary>
	IEnumerator ExecuteGachaCoroutine()
	{
		StagePhoto stagePhoto = null;
		if(eventGachaFlg == true )
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoDataFromEventType();
		}
		else if( pageIndex != maxPageIndex - 1)
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
		}
		else
		{
			stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
		}
		
		// The data source matches ReadyGacha: event data when eventGachaFlg is set, otherwise the
		// current page's data.
		Singleton<CommunicationManager>.Instance.Send.GachaPhotoExeProcess( stagePhoto.GachaId );
		yield return StartCoroutine( this.apiProcess.Process( CONNECTION_PROCESS.GACHA_PHOTO_EXE_PROCESS ) );
		
		Singleton<ScreenColliderManager>.Instance.SetIndicatorWithTag( "ExecuteGachaConnect", false );
		
		if( apiProcess.isError )
		{
			yield break;
		}

		MetapsAnalyticsScript.TrackEvent("photo" , "ExecGacha" , stagePhoto.GachaId);
		
		// Only the first result is presented.
		List<GetPhotoResult> getList = PhotoDataManager.Instance.AllGetPhotoData;
		if( getList == null || getList.Count == 0 )
		{
			yield break;
		}
		
		GetPhotoResult getPhoto = getList[ 0 ];
		Photo photo = stagePhoto.GetPhotoData( getPhoto.PhotoId );
		PhotoMaster photoMaster = MasterDataManager.Instance.GetPhotoMaster( getPhoto.PhotoId );
		
		GameMenuManager.Instance.photoGetAnimation.LoadAsset( getPhoto, this );
		while( GameMenuManager.Instance.photoGetAnimation.isLoading )
		{
			yield return null;
		}
		
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag( "ExecuteGacha", true );
		Singleton<ScreenFader>.Instance.FadeOut( Color.black, 0.5f );
		while( Singleton<ScreenFader>.Instance.IsActive() )
		{
			yield return null;
		}
		
		// The movie is chosen by the photo's clear_type. If it cannot be opened, the bundle is
		// downloaded and opened once more; if that also fails, the movie is skipped and the
		// sequence goes on.
		bool open = gachaMovie.WarmUp( GACHA_MOVIE_NAME[ photoMaster.clear_type ] + ".ffp", GACHA_MOVIE_NAME[ photoMaster.clear_type ] );
		if( !open )
		{
			yield return StartCoroutine( DownloadGachaMovie( photoMaster.clear_type ) );
			open = gachaMovie.WarmUp( GACHA_MOVIE_NAME[ photoMaster.clear_type ] + ".ffp", GACHA_MOVIE_NAME[ photoMaster.clear_type ] );
		}
		
		// Hides this page while the movie plays, and shows it again afterwards whether or not the
		// movie ran.
		UIWidget widget = GetComponent<UIWidget>();
		widget.alpha = 0;
		if( open )
		{
			while( !gachaMovie.isReady )
			{
				yield return null;
			}
			SoundManager.Instance.PlayBGM( Evac_SoundDefine.Bgm.fileName[ 1 ] );
			gachaMovie.Play();
			Singleton<ScreenFader>.Instance.FadeIn( 0 );
			while( gachaMovie.isPlaying )
			{
				yield return null;
			}
			gachaMovie.Stop();
		}
		
		widget.alpha = 1;
		
		// An instant white fade-out followed by a 0.4-second fade-in makes a white flash before
		// the get animation.
		Singleton<ScreenFader>.Instance.FadeOut( Color.white, 0 );
		Singleton<ScreenFader>.Instance.FadeIn( 0.4f );
		
		GameMenuManager.Instance.photoGetAnimation.Play();
		while( GameMenuManager.Instance.photoGetAnimation.isPlaying )
		{
			yield return null;
		}
		
		// Redraws without animation so the new photo's data is shown before its tile animation
		// plays.
		UpdateList( false, photoMaster.stage );		
		
		// An event gacha photo may belong to another collection, so the tile animation runs only
		// if the current page's list holds that PhotoId; stage gachas always go ahead.
		bool stagePresenceFlag = false;
		if( eventGachaFlg == true )
		{
			if( pageIndex != maxPageIndex - 1)
			{
				stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( pageIndex + PAGE_STAGE_ID );
			}
			else
			{
				stagePhoto = PhotoDataManager.Instance.GetStagePhotoData( 0 );
			}

			for( int i = 0 ; i < stagePhoto.PhotoList.Count ; i++)
			{
				if(stagePhoto.PhotoList[i].PhotoId != getPhoto.PhotoId )
				{
					continue;
				}
				stagePresenceFlag = true;
			}
		}
		else
		{
			stagePresenceFlag = true;
		}

		if(stagePresenceFlag)
		{
			
		// Finds the visible tile by PhotoId: a first get plays Unlock, a repeat plays LevelUp and
		// records an analytics event; only the first match is animated.
		for( int i = 0 ; i < photoListCount ; i++ )
		{
			if( photoList[ i ].data.PhotoId != getPhoto.PhotoId )
			{
				continue;
			}
			
			if( getPhoto.IsFirstGet )
			{
				yield return StartCoroutine( photoList[ i ].Unlock() );
			}
			else
			{
				MetapsAnalyticsScript.TrackEvent("photo" , "LevelUp" , (int)getPhoto.PhotoId);
				yield return StartCoroutine( photoList[ i ].LevelUp() );
			}
			break;
		}
		}

		// Clears the event mode for the next button press and releases the input-blocking collider
		// set before the fade.
		eventGachaFlg = false;
		Singleton<ScreenColliderManager>.Instance.SetColliderWithTag( "ExecuteGacha", false );
	}
	
	/// <summary>
	/// Two attempts, like LoadThumnail. On success the bundle's first object is read as a
	/// TextAsset, and its bytes are written to persistentDataPath under the same file name that
	/// WarmUp is given.
	/// </summary>
	IEnumerator DownloadGachaMovie( int rank )
	{
		int retryCount = 1;
		while( retryCount >= 0 )
		{
			movieAssetManager.UnloadAssetBudle( true );
			int ver = Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion("outGame/gachaMovie", GACHA_MOVIE_ASSET_NAME[ rank ] );
			
			Task task = new Task( movieAssetManager.Start(), true );
			yield return StartCoroutine( movieAssetManager.Download( task, "outGame/gachaMovie", GACHA_MOVIE_ASSET_NAME[ rank ], ver ) );
			
			if( string.IsNullOrEmpty( movieAssetManager.ErrorMessage ) )
			{
				UnityEngine.Object[] objs = movieAssetManager.LoadAll();
				TextAsset textAsset = objs[ 0 ] as TextAsset;
				if( textAsset != null )
				{
					byte[] data = textAsset.bytes;
					if( data != null )
					{
						string moviePath = Application.persistentDataPath + "/" + GACHA_MOVIE_NAME[ rank ] + ".ffp";
						CynoLor.FSTORAGE.Save( data, moviePath );
					}
				}
				movieAssetManager.UnloadAssetBudle( true );
				break;
			}
			
			retryCount--;
		}
	}
	
	/// <summary>
	/// Returns 0 when the player's current mission has no area or its area is an event area type;
	/// otherwise it returns that area's stage id. Initialize treats 0 as "use the last page".
	/// </summary>
	int GetLastPlayedStageId()
	{
		int stageId = 0;
		
		int missionId = PlayerDataManager.Instance.Player.MissionId;
		AreaData areaData = MissionDataManager.Instance.GetAreaDataFromAreaId( MissionDataManager.Instance.GetAreaIdFromMissionId( missionId ) );

		if(areaData != null && !UIMissionCommon.IsEventAreaType(areaData.AreaType))
		{
			stageId = MissionDataManager.Instance.GetStageIdFromAreaId( areaData.AreaId );
		}
		
		return stageId;
	}
}
