/*
 * Tracks the previous, current and pending scene ids and loads scenes by looking up their names in
 * a table indexed by the MAINSCENE value. The usual path is LoadScene, which stores the pending id
 * and loads the NowLoading scene. AcceptedLoadLevel follows later: it moves current to previous,
 * makes the pending id current and loads that scene. The Force methods and EndTutorial preset
 * these ids so that the next acceptance records a chosen previous scene.
 */
using UnityEngine;

public class SceneManager : Singleton<SceneManager>
{
	public bool isTutorialEndNow = false;
	
	private MAINSCENE nextScene = MAINSCENE.NONE;

	/// <summary>
	/// 現在アクティブなシーンID.
	/// </summary>
	private MAINSCENE nowScene = MAINSCENE.TITLE;

	/// <summary>
	/// 前にアクティブだったシーンID
	/// </summary>
	private MAINSCENE preScene = MAINSCENE.TITLE;

	/// <summary>
	/// シーン名を格納しておくテーブル
	/// </summary>
	string[] sceneNameArray = new string[]{
		string.Empty,
		"MenuTitle",
		"MenuMain",
		"GameMain",
		"NowDownloading",
		"AppUpdateWait",
		"GachaAnimationNormal",
		"GachaAnimationRare",
		"GachaAnimationEvent",
		"MonsterAnimationPowerup",
		"MonsterAnimationEvolution",
		"FileBroken",
		"RaidMain",
		string.Empty,
		"GachaAnimationBadge",
	};
	
	//-------------------------------------------------------------------------

	/// <summary>
	/// 次に遷移するシーン指定
	/// </summary>
	public MAINSCENE nextSceneId
	{
		get { return nextScene; }
		set { nextScene = value; }
	}
	/// <summary>
	/// 現在アクティブなシーンIDを取得
	/// </summary>
	public MAINSCENE nowSceneId
	{
		get { return nowScene; }
	}

	/// <summary>
	/// 前にアクティブだったシーンIDを取得
	/// </summary>
	public MAINSCENE preSceneId
	{
		get { return preScene; }
	}
	 
	/// <summary>
	/// チュートリアルの終了状態を取得
	/// 主にメニューシーンで参照するための判定
	/// </summary>
	public bool GetTutorialEndNow()
	{
		return isTutorialEndNow;
	}
	
	/**
	 * シーンを指定してNowLoading経由で遷移する
	 **/
	public void LoadScene( MAINSCENE sceneId ) {
		
		Application.backgroundLoadingPriority = ThreadPriority.High;
		if( sceneId == MAINSCENE.NONE ) {
			return;
		}
		// A request for the id that is already pending is ignored, so repeated calls do not reload
		// NowLoading.
		if( nextScene == sceneId ) {
			return;
		}
		
		nextScene = sceneId;
		Application.LoadLevel( "NowLoading" );
	}

	/**
	 * Load Level(NowLoading)をよばないでシーンを動かしたい場合、コールしなければいけない.
	 **/
	public void LoadSceneImmediate(MAINSCENE sceneId)
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		// Skips the NowLoading step and leaves nowScene and preScene unchanged; clearing nextScene
		// lets a later LoadScene of any id pass its duplicate check.
		Application.LoadLevel(sceneNameArray[(int)sceneId]);
		Application.backgroundLoadingPriority = ThreadPriority.Low;
		
		nextScene = MAINSCENE.NONE;
	}

	/**
	 * Load Levelをよばないでシーンを動かしたい場合、RecvLoadLevelメッセージを受け取ってからコールしなきゃダメ.
	 **/
	public void AcceptedLoadLevel()
	{
		// For example, nowScene MENU and nextScene GAME give preScene MENU and nowScene GAME;
		// nextScene stays GAME afterwards.
		preScene = nowScene;
		nowScene = nextScene;
		
		Application.LoadLevel(sceneNameArray[(int)nextScene]);
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	public void LoadSceneAdditive(MAINSCENE sceneId)
	{
		if(sceneId == MAINSCENE.NONE)
		{
			return;
		}

		Application.backgroundLoadingPriority = ThreadPriority.High;
		Application.LoadLevelAdditive(sceneNameArray[(int)sceneId]);
		Application.backgroundLoadingPriority = ThreadPriority.Low;
	}

	/// <summary>
	/// シーン名を取得
	/// </summary>
	public string GetSceneName(MAINSCENE sceneId)
	{
		return sceneNameArray[(int)sceneId];
	}
	
	/// <summary>
	/// チュートリアルを終了する為のシーン遷移(みんなロードの状態を偽装する為)
	/// </summary>
	public void EndTutorial()
	{
		isTutorialEndNow = true;
		// Marking the current scene as TUTORIAL makes preScene TUTORIAL once AcceptedLoadLevel
		// runs.
		nowScene = MAINSCENE.TUTORIAL;
		
		Application.backgroundLoadingPriority = ThreadPriority.High;
		nextScene = MAINSCENE.MENU;
		Application.LoadLevel( "NowLoading" );
	}
	
	/// <summary>
	/// とにかくメニューシーンに戻りたい時用
	/// </summary>
	public void ForceLoadMenuScene()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		nowScene = MAINSCENE.TITLE;		
		nextScene = MAINSCENE.MENU;
		Application.LoadLevel( "NowLoading" );
	}

	/// <summary>
	/// ロード画面からあきらめるための強制メニューシーン戻し
	/// </summary>
	public void ForceLoadMenuSceneFromLoadingGiveUp()
	{
		// Unlike ForceLoadMenuScene, no level is loaded here; the preset ids take effect on the
		// next AcceptedLoadLevel.
		Application.backgroundLoadingPriority = ThreadPriority.High;
		nowScene = MAINSCENE.TITLE;		
		nextScene = MAINSCENE.MENU;
	}

	public void ForceLoadMenuSceneFromLoadingQuestRetryGiveUp()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		nowScene = MAINSCENE.TITLE;
		nextScene = MAINSCENE.GAME;
	}


	/// <summary>
	/// レイドバトルにこのまま戻りたい場合
	/// </summary>
	public void ForceLoadRaidScene()
	{
		Application.backgroundLoadingPriority = ThreadPriority.High;
		nowScene = MAINSCENE.RAID;
		// Both ids are RAID and the raid scene loads directly, so a later LoadScene(RAID) is
		// ignored as already pending.
		nextScene = MAINSCENE.RAID;
		Application.LoadLevel (sceneNameArray [(int)MAINSCENE.RAID]);
	}

	public bool IsNowScene(MAINSCENE sceneId)
	{
		// Compares against the level Unity reports as loaded, not against nowScene.
		if (Application.loadedLevelName == sceneNameArray[(int)sceneId])
		{
			return true;
		}
		return false;
	}
}
