/*
 * Gives callers one fade interface over two mechanisms: delegating to a ScreenFader, or animating
 * the alpha of a UIPanel directly. With useScreenFader true, a call goes to the fader and does
 * nothing if no fader was set with SetObject. Otherwise the call stores its kind and duration in
 * type and time and restarts the OriginalFaderProc coroutine, which copies them and eases the
 * panel alpha frame by frame. IsActive reports a fade on either path as busy.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// サブフェーダーのラッパークラス.
/// ScreenFaderを使う場合と、UIPanelのalphaを使って疑似的にフェードを行う２パターンを共通で扱えるようにする.
/// </summary>
public class ScreenFaderWrapper : MonoBehaviour {

		/// <summary>
		/// オリジナルフェードのシーケンス.
		/// </summary>
		private enum ORIGIN_FADE_SEQ
		{
				NONE = 0,		// なにもなし
				INIT,			// フェード初期化
				FADE_IN,		// フェードイン中
				FADE_OUT,		// フェードアウト中
		}
		/// <summary>
		/// 参照する方のフェーダー.
		/// </summary>
		private ScreenFader fader = null;
		/// <summary>
		/// 自分でフェードする場合のオリジナルフェーダー.
		/// </summary>
		public UIPanel originFader = null;
		/// <summary>
		/// オリジナルフェーダーのシーケンス.
		/// </summary>
		private ORIGIN_FADE_SEQ originFadeSeq = 0;
		/// <summary>
		/// オリジナルフェーダーの目標時間.
		/// </summary>
		private float originFadeTargetTime;
		/// <summary>
		/// オリジナルフェーダーの現在時間.
		/// </summary>
		private float originFadeTime;
		/// <summary>
		/// 現在時間より前の時間.
		/// </summary>
		private float originFadeBeforeTime;
		/// <summary>
		/// 現在のアルファ値.
		/// </summary>
		private float alpha = 0f;
		/// <summary>
		/// フェードの種類.
		/// </summary>		
		private ORIGIN_FADE_SEQ type;
		/// <summary>
		/// フェードの時間.
		/// </summary>
		private float time;

		/// <summary>
		/// フェードの対象となるフェーダーオブジェクトを設定する.
		/// </summary>
		/// <param name="obj">フェーダークラス.</param>
		public void SetObject( ScreenFader obj, UIPanel exFaderPanel = null)
		{
				fader = obj;
				if( exFaderPanel != null)
				{
						// A null panel leaves the existing originFader in place, for example one
						// assigned in the inspector.
						originFader = exFaderPanel;
				}
		}
		
		/// <summary>
		/// 指定時間かけて、フェードアウト(フェードから見えなくなっていく)
		/// </summary>
		/// <param name="col">Col.</param>
		/// <param name="time">Time.</param>
		public void FadeOut( Color col, float time,bool useScreenFader = false ) {
				if( useScreenFader == true)
				{
						if( fader != null)
						{
								fader.FadeOut(col,time);
						}
				}
				else
				{
						// The coroutine is started by name with no arguments, so the kind and
						// duration pass through these fields; stopping it by name first cancels a
						// running panel fade before the new one begins.
						type = ORIGIN_FADE_SEQ.FADE_OUT;
						this.time = time;

						StopCoroutine( "OriginalFaderProc" );
						StartCoroutine( "OriginalFaderProc");
				}
		}
		
		/// <summary>
		/// 指定時間かけて、フェードイン(フェードから見えるようになっていく)
		/// </summary>
		/// <param name="col">Col.</param>
		/// <param name="time">Time.</param>
		public void FadeIn( Color col, float time ,bool useScreenFader = false) {
				if( useScreenFader == true)
				{
						if( fader != null)
						{
								fader.FadeIn(col,time);
						}
				}
				else
				{
						// col is used only on the ScreenFader path; the panel fade changes alpha
						// alone.
						type = ORIGIN_FADE_SEQ.FADE_IN;
						this.time = time;

						StopCoroutine( "OriginalFaderProc");
						StartCoroutine( "OriginalFaderProc");
				}
		}
		
		/// <summary>
		/// 黒で指定時間かけて、フェードイン(フェードから見えるようになっていく)
		/// </summary>
		/// <param name="time">Time.</param>
		public void FadeIn(float time,bool useScreenFader = false)
		{
				if( useScreenFader == true)
				{
						if( fader != null)
						{
								fader.FadeIn(time);
						}
				}
				else
				{
						type = ORIGIN_FADE_SEQ.FADE_IN;
						this.time = time;

						StopCoroutine( "OriginalFaderProc");
						StartCoroutine( "OriginalFaderProc");
				}
		}

		/// <summary>
		/// フェード処理が動作中かどうか
		/// </summary>
		/// <returns><c>true</c>, if active was ised, <c>false</c> otherwise.</returns>
		public bool IsActive()
		{
				bool res1 = false;
				bool res3 = false;

				if( fader != null)
				{
						res3 = fader.IsActive();
				}

				// True if the ScreenFader reports active or the panel coroutine has not yet
				// reached its end.
				if( originFadeSeq != ORIGIN_FADE_SEQ.NONE)
				{
						res3 = true;
				}
				else
				{
						res3 |= res1;
				}

				return res3;
		}

		///---------------------------------------------------
		/// オリジナルフェード処理
		///---------------------------------------------------
		IEnumerator OriginalFaderProc()
		{
				float startAlpha = 0f;
				float endAlpha = 0f;
				
				originFadeSeq = type;
				originFadeTargetTime = time;
				originFadeTime = 0f;
				originFadeBeforeTime = Time.realtimeSinceStartup;
				
				if( originFadeSeq == ORIGIN_FADE_SEQ.FADE_IN)
				{
						// Starting from the current alpha lets a reversed fade continue smoothly:
						// a fade-out stopped at 0.6 and followed by a FadeIn with time 1 runs from
						// 0.6 to 0 over about one second.
						startAlpha = alpha;
						endAlpha = 0f;
				}
				else if( originFadeSeq == ORIGIN_FADE_SEQ.FADE_OUT)
				{
						startAlpha = alpha;
						endAlpha = 1f;
				}
				
				while( true)
				{
						//-----------------------------------
						//フェードシーケンス
						alpha = CVMath.easeOutQuad(originFadeTime,originFadeTargetTime,startAlpha,endAlpha);
						// originFader must be set before a panel fade starts, because this line
						// dereferences it.
						originFader.alpha = alpha;
						
						yield return null;
						
						//-----------------------------------
						//current
						originFadeTime = Time.realtimeSinceStartup - originFadeBeforeTime;
						
						//-----------------------------------
						//finish
						if( originFadeTime >= originFadeTargetTime)
						{
								alpha = endAlpha;
								originFader.alpha = alpha;
								originFadeSeq = ORIGIN_FADE_SEQ.NONE;
								break;
						}
				}
		}
		
}
