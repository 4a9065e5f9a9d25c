/*
 * Base for components that reposition UI to fit the screen. Start calls the subclass's Initialize
 * and then Adjust. Adjust runs again whenever the screen size changes or the
 * Notify_ChangeStatusBar notification posted by BCR_UIScreen arrives. Subclasses override only
 * these two hooks.
 */
using UnityEngine;

/**
 * コンテンツを画面内に表示する必要がある場合に使用.
 * Anchorとの追従性を高めたい場合、このAdjustBaseを継承した機能を作成し
 * Contentの拡縮、移動を行うことで可能.
 */
public class BCR_UIAdjustBase : MonoBehaviour
{
///////////////////////////////////////////
// member

	private bool			mStart;
	private Vector2			mLastScreenSize;

///////////////////////////////////////////
// function

	// Use this for initialization
	void Start()
	{
		mStart = true;
		mLastScreenSize = new Vector2(Screen.width, Screen.height);
		
		Initialize();
		_Adjust();	
		
		if( Application.isPlaying )
		{
			// Registers only while playing, because subclasses such as BCR_UIAnchorAdjust also run
			// in edit mode.
			OBMEREX_NotificationCenter.DefaultCenter().AddObserver(this,"Notify_ChangeStatusBar");
		}
	}
	
	virtual protected void Initialize()
	{
	
	}

	void Notify_ChangeStatusBar()
    {
		Adjust();
    }	
	
	// 画面サイズ変更を検出した場合に実行
	void Update()
	{
		if ((mLastScreenSize.x != Screen.width) || (mLastScreenSize.y != Screen.height)) 
		{
			Adjust();
			mLastScreenSize = new Vector2(Screen.width, Screen.height);
		}
	}
	
	private void _Adjust()
	{
		if(mStart == false)		return;
		Adjust();
	}

	virtual protected void Adjust()
	{
	}
}
