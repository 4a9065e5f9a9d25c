/*
 * Runs the credits popup. On start it sets the scroll bar just inside its range, then downloads
 * the credit BGM and plays it once the download coroutine ends. Each frame, after a one-second
 * pause and only while the player is not dragging, it scrolls by a fixed step until the bar
 * reaches either end. Destroying the popup restores the default BGM and releases the credit track.
 */
using UnityEngine;
using System.Collections;

namespace GameMenu
{
	public class GameMenuMainPopupWindowCredit : Evac_PopupWindow 
	{
		[SerializeField] UIScrollView scroll;
		/// <summary>
		/// The scroll step is applied once per frame and is not scaled by frame time.
		/// </summary>
		float delta = 0.002f;
		
		float startWait = 1f;
		
		
		void Start()
		{
			// 初期位置設定
			scroll.verticalScrollBar.value = 0.001f;
	
			StartCoroutine( LoadCreditBgm() );
		}
		
		private IEnumerator LoadCreditBgm()
		{
			yield return StartCoroutine( Singleton<SoundManager>.Instance.loader.AssetCreditDownload() );
	
			// クレジットBGM読み込み完了
			Singleton<SoundManager>.Instance.PlayBGM( Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.CREDIT] );
		}
		
		// 毎フレーム更新
		void Update()
		{
			//ドラッグ中は何もしない
			if( scroll.isDragging == true )
			{
				return;
			}
			
			//一時的に待機を入れる
			if( startWait > 0f )
			{
				startWait -= Time.deltaTime;
				return;
			}
	
			// Start sets 0.001 so this check passes on the first frames. Scrolling stops once the
			// bar reaches 0.999.
			if( scroll.verticalScrollBar.value > 0f && scroll.verticalScrollBar.value < 0.999f )
			{
				SpringPanel panel = GetComponent<SpringPanel>();
				if( panel == null || panel.enabled == true )
				{
					scroll.Scroll( delta );
				}
			}
		}
		
		void OnDestroy()
		{
			if( Singleton<SoundManager>.Instance != null )
			{
				Singleton<SoundManager>.Instance.PlayBGM( Evac_SoundDefine.Bgm.fileName[(int)Evac_SoundDefine.Bgm.TYPE.DEFAULT] );
				
				Singleton<SoundManager>.Instance.loader.Release("dubstepArtist", Evac_SoundDefine.SOUND_TYPE.BGM);
			}
		}
	}
}
