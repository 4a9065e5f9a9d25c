/*
 * Runs a step-by-step tutorial overlay for the game menu. The static Initialize loads the overlay
 * prefab only when some tutorial is still needed, and the static StartTutorial, Next and
 * NextFromColliderManager calls forward to the singleton instance only while IsActive is set. Each
 * tutorial is a list of entries indexed by entryNo. ExecEntry shows one entry, and tween or
 * coroutine completion then finishes that step through ExecEntrySecond, FinishEntrySecond or the
 * release-window callbacks. The mode field gates input: only ACTIVE accepts advancing, while IN,
 * NEXT and OUT mark animations in flight. When the list runs out, the tutorial flag is recorded
 * and may be sent to the server.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class GameMenuTutorialManager : Singleton<GameMenuTutorialManager>
{
	/// <summary>
	/// Display cycle states: NONE is idle, IN plays the opening animation, ACTIVE waits for input,
	/// NEXT changes to another entry and OUT closes; NextEntry_ and NextFromColliderManager act
	/// only in ACTIVE.
	/// </summary>
	private enum MODE
	{
		NONE,
		IN,
		ACTIVE,
		NEXT,
		OUT,
	}

	/// <summary>
	/// Set by Awake and Initialize_ and cleared in OnDestroy; while it is false the static wrappers
	/// do nothing and StartTutorial returns false.
	/// </summary>
	public static bool IsActive{ get; private set; }

	/// <summary>
	/// Base sorting depths: arrows count up from 100 and pictures from 200, one per object, so the
	/// two ranges stay apart while an entry has fewer than 100 arrows.
	/// </summary>
	private const int kArrowDepth = 100;
	private const int kPictureDepth = 200;

	public GameMenuTutorialColliderManager colMgr;

	public GameObject frontCameraObj;
	public GameObject backCameraObj;

	public GameObject tutorialObj;
	public GameObject mainObj;
	public GameObject optionObj;
	public UILabel   messageLabel;
	public TypewriterEffect typeWriter;
	public GameObject charaObj01;
	public GameObject charaObj02;
	public GameObject charaObjMouth;
	private GameObject charaRootObj;	// charaObj01, charaObj02, charaObjMouth
	public GameObject arrowPrefab;
	public GameObject picturePrefab;

	public UITweener charaTween;
	public UITweener balloonTween;
	public UITweener messageTween;
	public UITweener nameTween;
	
	public UISprite nameSprite;
	
	public CharaReleaseWindow charaReleaseWindow;


	/// <summary>
	/// Per-type entry lists; key i holds a new list built from GameMenuTutorialData.entry[i-1], so
	/// types are numbered from 1.
	/// </summary>
	private Dictionary<TutorialType,List<GameMenuTutorial.Entry>> entryList = null;

	private TutorialType       type = TutorialType.NONE;
	/// <summary>
	/// Index into entryList[type] of the entry on screen; reset to 0 on each start.
	/// </summary>
	private int                entryNo = 0;
	private GameMenuTutorial.Entry nowEntry = null;

	/// <summary>
	/// Components created for the current entry; null when the entry has none.
	/// </summary>
	private List<GameMenuTutorialArrow> arrowObj = null;
	private List<GameMenuTutorialPicture> pictureObj = null;
	/// <summary>
	/// Running depth given to each new arrow or picture, reset to the group's base before every
	/// rebuild.
	/// </summary>
	private int                depth = 0;

	/// <summary>
	/// True once the message has fully appeared; it decides whether a tap advances the entry or
	/// only finishes the typing.
	/// </summary>
	private bool                isEndTypeWriter = false;

	/// <summary>
	/// Set when a CHARA_RELEASE entry is shown, so that the next normal entry first closes the
	/// release window.
	/// </summary>
	private bool                isExEffect = false;
	/// <summary>
	/// Run after AnimeFinishOnetimeStart's closing animation ends; ExecEntry sets it to open the
	/// release window once the normal window is hidden.
	/// </summary>
	private Action              onetimeAction = null;

	private MODE mode = MODE.NONE;

	/// <summary>
	/// While true, EndTypeWriter returns at once, so a call made during SetMessage's reset does not
	/// mark the new text as done.
	/// </summary>
	private bool				isSetMessageNow = false;


	// static.
	public static void Initialize()
	{
		// Checks tutorial types 1 through 22; if none is still needed, the overlay prefab is never
		// instantiated.
		bool isNeedTutorial = false;
		for( int i = 1; i < 23; i++ )
		{
			if( Singleton<TutorialDataManager>.Instance.IsNeedTutorial( (TutorialType)i ) == true )
			{
				isNeedTutorial = true;
				break;
			}
		}
		if( isNeedTutorial == false )
		{
			return;
		}

		GameObject prefabObj = Instantiate( Resources.Load("GameMenu/Prefabs/GameMenuTutorialRoot") ) as GameObject;
		if( prefabObj != null )
		{
			Singleton<GameMenuTutorialManager>.Instance.Initialize_();
		}
	}

	public static bool StartTutorial( TutorialType tutorialType )
	{
		if( IsActive == true )
		{
			return Singleton<GameMenuTutorialManager>.Instance.StartTutorial_( tutorialType );
		}
		return false;
	}

	public static void Next( bool isEndConnect = true )
	{
		if( IsActive == true )
		{
			Singleton<GameMenuTutorialManager>.Instance.NextEntry_( isEndConnect );
		}
	}

	/// <summary>
	/// Tap handler: in ACTIVE mode a finished message advances only if the entry allows any touch,
	/// with no server send; while text is still typing, a full-screen tap (isFull) finishes the
	/// typing instead.
	/// </summary>
	public static void NextFromColliderManager( bool isFull = false )
	{
		if( IsActive == true && Singleton<GameMenuTutorialManager>.Instance.mode == MODE.ACTIVE )
		{
			if( Singleton<GameMenuTutorialManager>.Instance.isEndTypeWriter == true )
			{
				// 入力を許可する場合.
				if( Singleton<GameMenuTutorialManager>.Instance.nowEntry.isAnyTouch == true )
				{
					Singleton<GameMenuTutorialManager>.Instance.NextEntry_( false );
				}
			}
			else
			{
				if( isFull == true )
				{
					Singleton<GameMenuTutorialManager>.Instance.typeWriter.Finish();
				}
			}
		}
	}




	public static void Log( string s )
	{
	}
	


	private void Awake()
	{
		IsActive = true;
	}

	private void Start()
	{
	}

	private void Update()
	{
	}
	
	private void OnDestroy()
	{
		IsActive = false;
	}



	/// <summary>
	/// Builds the entry lists and finds the release window by its path under the instantiated root,
	/// then hides it and keeps the character root from charaTween's object.
	/// </summary>
	private void Initialize_()
	{
		IsActive = true;

		entryList = new Dictionary<TutorialType, List<GameMenuTutorial.Entry>>();

		for( int i = 1; i <= GameMenuTutorialData.entry.Length; i++ )
		{
			entryList[(TutorialType)i] = new List<GameMenuTutorial.Entry>( GameMenuTutorialData.entry[i-1] );
		}

		// 魂開放時ウィンドウ.
		charaReleaseWindow = new CharaReleaseWindow("GameMenuTutorialRoot(Clone)/UiResult_CharaRelease");
		charaReleaseWindow.SetActive( false );

		charaRootObj = charaTween.gameObject;
	}


	// チュートリアルスタート.
	private bool StartTutorial_( TutorialType tutorialType )
	{
		// Refuses CUSTOM, NONE, already finished types and any start while another tutorial runs;
		// otherwise the front camera is used only for MISSION_DRONE and the first entry opens in
		// IN mode.
		if( tutorialType == TutorialType.CUSTOM || tutorialType == TutorialType.NONE )
		{
			// それはダメ.
			return false;
		}

		if( Singleton<TutorialDataManager>.Instance.IsNeedTutorial( tutorialType ) == false )
		{
			return false;
		}

		if( mode != MODE.NONE )
		{
			// 既に開始中.
			return false;
		}

		type = tutorialType;

		if( type == TutorialType.MISSION_DRONE )
		{
			SetActiveCamera( true );
		}
		else
		{
			SetActiveCamera( false );
		}

		mode = MODE.IN;

		entryNo = 0;

		tutorialObj.SetActive( true );
		ExecEntry();

		return true;
	}

	// 文章送りイベント.
	private void NextEntry_( bool isEndConnect )
	{
		if( mode != MODE.ACTIVE )
		{
			// アクティブ状態のときのみ.
			return;
		}

		if( type == TutorialType.CUSTOM || type == TutorialType.NONE )
		{
			// それはダメ.
			return;
		}
		
		if( Singleton<TutorialDataManager>.Instance.IsNeedTutorial( type ) == false )
		{
			return;
		}

		// On a 3-entry list, advancing from entryNo 2 gives 3, which is not below Count, so
		// FinishEntry runs with isEndConnect deciding the server send.
		entryNo++;

		if( entryNo >= entryList[type].Count )
		{
			FinishEntry( isEndConnect );
		}
		else
		{
			ExecEntry();
		}
	}

	// チュートリアル実行.
	private void ExecEntry()
	{
		// Chooses how to show the entry at entryNo from its exType and the type of the previous
		// entry.
		List<GameMenuTutorial.Entry> list = entryList[type];

		nowEntry = list[ entryNo ];

		//
		// どの系のウィンドウ遷移なのか.
		//
		if( nowEntry.exType == GameMenuTutorial.EX_TYPE.NONE )
		{
			// 通常ウィンドウの場合.
			bool isNormalWindowProcess = false;
			// A normal entry after a release entry (isExEffect) first closes that window;
			// AnimeCharaReleaseCloseEnd then sets IN and calls ExecEntry again, which takes the
			// normal path because isExEffect is now false.
			if( entryNo-1 >= 0 )
			{
				if( isExEffect == true )
				{
					isExEffect = false;
					if( list[entryNo-1].exType == GameMenuTutorial.EX_TYPE.NONE )
					{
						// 通常のウィンドウから遷移してきたので下記処理が可能.
						isNormalWindowProcess = true;
					}
					else if( list[entryNo-1].exType == GameMenuTutorial.EX_TYPE.CHARA_RELEASE )
					{
						AnimeCharaReleaseCloseStart();
					}
				}
				else
				{
					isNormalWindowProcess = true;
				}
			}
			else
			{
				isNormalWindowProcess = true;
			}


			if( isNormalWindowProcess == true )
			{
				//
				// ウィンドウ通常表示処理.
				//
				SetMainPos( nowEntry.posy );
				SetCharaSprite( nowEntry.type );
				SetHoleAndCollider( nowEntry );
				
				colMgr.SetFullCollider( true );
				
				// In IN mode the full opening animation plays over an empty label, otherwise only
				// the message fades; AnimeInitializeEndCallback or AnimeNextMessageEndCallback
				// then calls ExecEntrySecond.
				if( mode == MODE.IN )
				{
					messageLabel.text = String.Empty;
					AnimeInitialize();
				}
				else
				{
					mode = MODE.NEXT;
					AnimeNextMessage();
				}
			}
		}
		else if( nowEntry.exType == GameMenuTutorial.EX_TYPE.CHARA_RELEASE )
		{
			// A release entry sets its text, arrows and pictures at once and marks the typing
			// finished, so input is accepted as soon as the window's open check sets ACTIVE.
			isExEffect = true;
			mode = MODE.NEXT;
			//
			// 魂開放時ウインドウ表示.
			//
			SetMainPos( nowEntry.posy );
			SetHoleAndCollider( nowEntry );

			SetMessage( nowEntry.text );
			SetArrow( nowEntry.arrowList );
			SetPicture( nowEntry.pictList );

			isEndTypeWriter = true;
			colMgr.SetFullCollider( true );

			// 直前が通常ウィンドウだった場合、
			// 一次的に閉じてから新しいのを出す.
			if( entryNo-1 >= 0 && list[entryNo-1].exType == GameMenuTutorial.EX_TYPE.NONE )
			{
				onetimeAction = AnimeCharaReleaseOpenStart;
				AnimeFinishOnetimeStart();
			}
			else
			{
				AnimeCharaReleaseOpenStart();
			}
		}
	}

	// チュートリアル実行(アニメ待ちが必要な部分の後)
	private void ExecEntrySecond()
	{
		// The text, arrows and pictures are set only here, after the open or fade animation, and
		// the switch to ACTIVE lets taps advance again.
		mode = MODE.ACTIVE;

		SetMessage( nowEntry.text );
		SetArrow( nowEntry.arrowList );
		SetPicture( nowEntry.pictList );
	}


	// チュートリアル終了.
	private void FinishEntry( bool isEndConnect )
	{
		// フラグ立て.
		Singleton<TutorialDataManager>.Instance.AddTutorialFlag( type );
		
		// The flag is recorded before the closing animation starts, and the full collider blocks
		// taps until FinishEntrySecond releases it.
		mode = MODE.OUT;
		AnimeFinishStart();
		
		colMgr.SetFullCollider( true );

		// サーバーへ情報送信.
		if( isEndConnect == true )
		{
			StartCoroutine( SendProcess() );
		}
	}

	// チュートリアル終了.(アニメ待ちが必要な部分の後)
	private void FinishEntrySecond()
	{
		// Returning to NONE lets StartTutorial_ accept a new type.
		type = TutorialType.NONE;

		mode = MODE.NONE;
		nowEntry = null;
		colMgr.SetFullCollider( false );
		
		tutorialObj.SetActive( false );
	}


	// 送信処理.
	private IEnumerator SendProcess()
	{
		// Queues the whole tutorial data for the tutorial-set request, then waits for the API
		// process to finish.
		ApiProcess apiProcess = new ApiProcess();
		Singleton<CommunicationManager>.Instance.Send.TutorialSetProcess( Singleton<TutorialDataManager>.Instance.TutorialData );
		yield return StartCoroutine( apiProcess.Process( CONNECTION_PROCESS.TUTORIAL_SET_PROCESS, null ) );
	}






	// ウィンドウ高さ位置再設定.
	public void SetMainPos( float y )
	{
		mainObj.transform.localPosition = new Vector3( 0.0f, y, 0.0f );
	}

	// キャラ画像再設定.
	public void SetCharaSprite( GameMenuTutorial.CHARA_TYPE charaType )
	{
		// Any other character type leaves the three sprites as they were.
		if( charaType == GameMenuTutorial.CHARA_TYPE.NORMAL )
		{
			charaObj01.SetActive( true );
			charaObj02.SetActive( false );
			charaObjMouth.SetActive( false );
		}
		else if( charaType == GameMenuTutorial.CHARA_TYPE.SMILE )
		{
			charaObj01.SetActive( true );
			charaObj02.SetActive( false );
			charaObjMouth.SetActive( true );
		}
		else if( charaType == GameMenuTutorial.CHARA_TYPE.END )
		{
			charaObj01.SetActive( false );
			charaObj02.SetActive( true );
			charaObjMouth.SetActive( false );
		}
	}

	// 文字更新.
	public void SetMessage( string text )
	{
		// The full collider stays on until EndTypeWriter reports that the text has finished.
		isSetMessageNow = true;
		isEndTypeWriter = false;
		colMgr.SetFullCollider( true );
		
		messageLabel.text = text;
		typeWriter.ResetToBeginning();

		isSetMessageNow = false;
	}

	// タイプライター効果終了.
	public void EndTypeWriter()
	{
		if( isSetMessageNow == true )
		{
			return;
		}

		// Marks the text finished and turns off the full collider so that taps reach the collider
		// manager's normal areas.
		isEndTypeWriter = true;
		colMgr.SetFullCollider( false );
	}

	// コライダー領域変更.
	public void SetHoleAndCollider( GameMenuTutorial.Entry e )
	{
		// Full-screen entries cover the whole screen; others cut a hole at e.hole around
		// e.holePivot, and isBgClearColor sets the background colour in both cases.
		if( e.isBgFullScreen == true )
		{
			colMgr.SetFullScreen( e.isBgClearColor );
		}
		else
		{
			colMgr.SetHoleRect( e.hole, e.holePivot );
			colMgr.SetColor( e.isBgClearColor );
		}
	}


	// 矢印準備.
	public void SetArrow( List<GameMenuTutorial.ArrowData> list )
	{
		// Releases the previous entry's arrows before building new ones; a null or empty list
		// leaves arrowObj null, and the new arrows get depths 100, 101 and so on in list order.
		depth = kArrowDepth;

		// 一度全部なくす.
		if( arrowObj != null )
		{
			for( int i = 0; i < arrowObj.Count; i++ )
			{
				arrowObj[i].Release();
			}
			arrowObj = null;
		}

		// 作り直す.
		if( list != null && list.Count > 0 )
		{
			arrowObj = new List<GameMenuTutorialArrow>();
			for( int i = 0; i < list.Count; i++ )
			{
				GameObject obj = Instantiate( arrowPrefab ) as GameObject;
				arrowObj.Add( SetArrowObj( obj, list[i] ) );
			}
		}
	}
	
	private GameMenuTutorialArrow SetArrowObj( GameObject obj, GameMenuTutorial.ArrowData data )
	{
		// Parents the object under optionObj with unit scale at data.pos, then uses the shared
		// depth counter and increments it.
		obj.transform.parent = optionObj.transform;
		obj.transform.localPosition = new Vector3( data.pos.x, data.pos.y, 0.0f );
		obj.transform.localScale = Vector3.one;
		GameMenuTutorialArrow arrowScript = obj.GetComponent<GameMenuTutorialArrow>();
		arrowScript.SetDirection( data.dir );
		arrowScript.SetDepth( depth );
		depth++;
		return arrowScript;
	}



	// 画像準備.
	public void SetPicture( List<GameMenuTutorial.PictureData> list )
	{
		// Same rebuild as SetArrow, with depths 200, 201 and so on.
		depth = kPictureDepth;
		
		// 一度全部なくす.
		if( pictureObj != null )
		{
			for( int i = 0; i < pictureObj.Count; i++ )
			{
				pictureObj[i].Release();
			}
			pictureObj = null;
		}
		
		// 作り直す.
		if( list != null && list.Count > 0 )
		{
			pictureObj = new List<GameMenuTutorialPicture>();
			for( int i = 0; i < list.Count; i++ )
			{
				GameObject obj = Instantiate( picturePrefab ) as GameObject;
				pictureObj.Add( SetPictureObj( obj, list[i] ) );
			}
		}
	}
	
	private GameMenuTutorialPicture SetPictureObj( GameObject obj, GameMenuTutorial.PictureData data )
	{
		obj.transform.parent = optionObj.transform;
		obj.transform.localPosition = new Vector3( data.pos.x, data.pos.y, 0.0f );
		obj.transform.localScale = Vector3.one;
		GameMenuTutorialPicture pictScript = obj.GetComponent<GameMenuTutorialPicture>();
		pictScript.SetSprite( data.name );
		pictScript.SetDepth( depth );
		depth++;
		return pictScript;
	}




	
	// チュートリアル開始アニメ.
	private void AnimeInitialize()
	{
		// だんだん表示し出す名前の描画=0.
		nameSprite.fillAmount = 0.0f;
		nameTween.ResetToBeginning();

		// チュートリアル開始アニメ.
		charaTween.enabled = true;
		balloonTween.enabled = true;
		messageTween.enabled = false;
		nameTween.enabled = false;
		
		// The balloon starts squashed to almost no height, and its onFinished list is cleared so
		// that only AnimeInitializeEndCallback runs; the name is filled in by AnimeFillInName
		// while nameTween stays disabled.
		balloonTween.gameObject.transform.localScale = new Vector3( 1.0f, 0.0001f, 1.0f );
		balloonTween.onFinished.Clear();
		EventDelegate.Set( balloonTween.onFinished, AnimeInitializeEndCallback );
		
		charaTween.Play();
		balloonTween.Play();

		// だんだん現れる名前のアニメ.
		StartCoroutine( AnimeFillInName() );
	}
	
	// チュートリアル終了アニメ.
	private void AnimeFinishStart()
	{
		// とじる.
		balloonTween.onFinished.Clear();
		// Plays the character and balloon tweens backwards, and the end of the balloon tween ends
		// the tutorial through AnimeFinishEndCallback.
		EventDelegate.Set( balloonTween.onFinished, AnimeFinishEndCallback );
		
		charaTween.enabled = true;
		charaTween.PlayReverse();
		
		balloonTween.enabled = true;
		balloonTween.PlayReverse();
		
		// 名前のフェードアウト.
		nameTween.ResetToBeginning();
		nameTween.enabled = true;
		nameTween.Play();
	}
	
	// なんらかの別の用のチュートリアル終了アニメ.	
	private void AnimeFinishOnetimeStart()
	{
		// とじた後onetimeActionが実行される.
		balloonTween.onFinished.Clear();
		// Same closing motion as AnimeFinishStart, but its end runs onetimeAction instead of
		// ending the tutorial.
		EventDelegate.Set( balloonTween.onFinished, AnimeFinishOnetimeEndCallback );
		
		charaTween.enabled = true;
		charaTween.PlayReverse();
		
		balloonTween.enabled = true;
		balloonTween.PlayReverse();
		
		// 名前のフェードアウト.
		nameTween.ResetToBeginning();
		nameTween.enabled = true;
		nameTween.Play();
	}

	// 次送りアニメ.
	private void AnimeNextMessage()
	{
		// 文字のフェードアウト.
		messageTween.ResetToBeginning();
		messageTween.enabled = true;
		messageTween.Play();
	}

	private IEnumerator AnimeFillInName()
	{
		// Uses real time, so it runs regardless of time scale: it waits about 0.3 s, then fills
		// the name linearly over 0.3 s (0.15 s in gives fillAmount 0.5), and finally snaps to 1.
		float beforeTime = Time.realtimeSinceStartup;
		float t = 0.0f;
		while( t < 0.3f )
		{
			yield return null;
			t += ( Time.realtimeSinceStartup - beforeTime );
			beforeTime = Time.realtimeSinceStartup;
		}

		t = 0.0f;
		float endt = 0.3f;
		while( t < endt )
		{
			nameSprite.fillAmount = ( t / endt );

			yield return null;
			t += ( Time.realtimeSinceStartup - beforeTime );
			beforeTime = Time.realtimeSinceStartup;
		}
		nameSprite.fillAmount = 1.0f;
	}
	
	// 魂開放時ウインドウを開く開始.
	private void AnimeCharaReleaseOpenStart()
	{
		// ウインドウを開く.
		charaReleaseWindow.SetActive( true );
		charaReleaseWindow.Open();
		StartCoroutine( CheckEndCharaReleaseOpen() );
	}
	
	// 魂開放時ウインドウを閉じるアニメ開始.
	private void AnimeCharaReleaseCloseStart()
	{
		// ウインドウを閉じる.
		charaReleaseWindow.Close();
		StartCoroutine( CheckEndCharaReleaseClose() );
	}




	// チュートリアル開始アニメ完了コールバック.
	public void AnimeInitializeEndCallback()
	{
		// Continues into ExecEntrySecond, stops both tweens and sets the character root's x to 0
		// while keeping y and z.
		ExecEntrySecond();
		
		charaTween.enabled = false;
		balloonTween.enabled = false;
		
		// キャラ初期位置をずらしておいたのを戻す.
		Vector3 pos = charaRootObj.transform.localPosition;
		charaRootObj.transform.localPosition = new Vector3( 0.0f, pos.y, pos.z );
	}
	
	// 次送りアニメ完了コールバック.
	public void AnimeNextMessageEndCallback()
	{
		ExecEntrySecond();
		
		messageTween.enabled = false;
		
		// Resetting the tween after disabling it leaves it ready for the next fade.
		messageTween.ResetToBeginning();
	}
	
	// チュートリアル終了アニメ完了コールバック.
	public void AnimeFinishEndCallback()
	{
		FinishEntrySecond();
		
		charaTween.enabled = false;
		balloonTween.enabled = false;
		messageTween.enabled = false;
		nameTween.enabled = false;
	}
	
	// なんらかの別の用のチュートリアル終了アニメ完了コールバック.
	public void AnimeFinishOnetimeEndCallback()
	{
		// Stops every tween before onetimeAction runs, because that action can start new
		// animations such as the release window opening.
		charaTween.enabled = false;
		balloonTween.enabled = false;
		messageTween.enabled = false;
		nameTween.enabled = false;
		
		if( onetimeAction != null )
		{
			onetimeAction();
		}
	}
	
	// 魂開放時ウインドウ開き終わったら呼ばれる.
	private void AnimeCharaReleaseOpenEnd()
	{
		// The release window has finished opening, so input is accepted again.
		mode = MODE.ACTIVE;
	}
	
	// 魂開放時ウインドウ閉じ終わったら呼ばれる.
	private void AnimeCharaReleaseCloseEnd()
	{
		charaReleaseWindow.SetActive( false );
		
		// チュートリアルウィンドウ開きからすすめる.
		mode = MODE.IN;
		ExecEntry();
	}






	// カメラ差し替え.
	public void SetActiveCamera( bool isFront )
	{
		// Exactly one of the two camera objects is active at any time.
		frontCameraObj.SetActive( isFront );
		backCameraObj.SetActive( !isFront );
	}



	/////// coroutine.
	private IEnumerator CheckEndCharaReleaseOpen()
	{
		// Polls once per frame until the open animation stops, then sets ACTIVE.
		while( true )
		{
			if( charaReleaseWindow.IsPlayOpenAnimation() == false )
			{
				break;
			}
			yield return null;
		}

		AnimeCharaReleaseOpenEnd();
	}
	
	// 状態変化 戻り.
	private IEnumerator CheckEndCharaReleaseClose()
	{
		// Polls once per frame until the close animation stops, then hides the window and shows
		// the next entry from IN.
		while( true )
		{
			if( charaReleaseWindow.IsPlayCloseAnimation() == false )
			{
				break;
			}
			yield return null;
		}

		AnimeCharaReleaseCloseEnd();
	}

#region デバック.
	public void SetCustom( bool enable )
	{
		// Enabling enters ACTIVE with the CUSTOM type but shows no entry, and NextEntry_ ignores
		// CUSTOM; disabling runs the normal finish path without a server send.
		if( enable == true )
		{
			type = TutorialType.CUSTOM;
			mode = MODE.ACTIVE;
			
			entryNo = 0;
			
			tutorialObj.SetActive( true );
		}
		else
		{
			FinishEntry( false );
		}
	}
#endregion
}
