/*
 * Scrolls a UILabel sideways through a rotating list of messages with an NGUI TweenPosition.
 * StartScrollTween adds the tween, shows the first message and sets up the scroll. When the scroll
 * finishes, Reset snaps the label back, rotates to the next message and runs a near-instant tween.
 * That tween's finish calls SetScrollTween again, so the two callbacks alternate for as long as
 * the tween exists. Messages must be added before starting, since an empty list leaves the label
 * text as it was.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// スクロールするラベルの作成
/// スクロールの際の最小フォントサイズに合わせて移動ピクセル量調整する
/// </summary>
public class OBMEREX_ScrollLabel
{
		/// <summary>
		/// Seconds each scroll waits before moving; Reset uses no delay.
		/// </summary>
		public const float DELAY = 2f; //delay
		/// <summary>
		/// Extra pixels added to the printed width, giving a gap after the text before it leaves
		/// view.
		/// </summary>
		private float m_Space = 0; //space
		/// <summary>
		/// Width threshold: text whose printed width plus space stays at or below it does not move.
		/// </summary>
		private float m_Limit_size = 0; //limit size
		private UILabel m_Label = null; //Label
		private UnityEngine.Vector3 m_Initialize; //最初の位置
		private List<string> m_MessageList = null; //表示させるメッセージ

		public OBMEREX_ScrollLabel (UILabel _label,float _limit_size = 0,float _space = 0)
		{
				Initialize (_label, _limit_size,_space);
		}

		/// <summary>
		/// メッセージクリア
		///</summary>
		public void ClearMessage ()
		{
				m_MessageList.Clear ();
		}

		/// <summary>
		/// メッセージ追加
		///</summary>
		public void AddMessage (string _message)
		{
				m_MessageList.Add (_message);
		}


		/// <summary>
		/// メッセージ削除（Index)
		///</summary>
		public void RemoveMessage (int _index)
		{
				m_MessageList.RemoveAt (_index);
		}

		/// <summary>
		/// メッセージ削除（string)
		///</summary>
		public void RemoveMessage (string _message)
		{
				m_MessageList.Remove (_message);
		}

		/// <summary>
		/// 初期化
		///</summary>
		private void Initialize (UILabel _label, float _limit_size = 0,float _space = 0)
		{
				m_Label = _label;
				m_Space = _space;
				m_Limit_size = _limit_size;
				m_MessageList = new List<string> ();
				m_Initialize = _label.transform.localPosition;
		}

		/// <summary>
		/// スクロールのTween開始
		///</summary>
		public void StartScrollTween ()
		{
				// SetScrollTween and Reset both fetch the tween with GetComponent, so it has to
				// exist before they run.
				m_Label.gameObject.AddComponent<TweenPosition> ();
		
				SetMessage ();
		
				SetScrollTween ();
		}

		/// <summary>
		/// Message設定
		///</summary>
		private void SetMessage ()
		{
		
				// One message just stays shown; with two or more the shown one moves to the back,
				// so [A,B,C] shows A and becomes [B,C,A].
				if (m_MessageList.Count < 1) {
						return;
				}
				
				//先頭メッセージ取得
				var message = m_MessageList [0];
				
				m_Label.text = message;
				
				if (m_MessageList.Count < 2) {
						return;
				}
		
				// 先頭メッセージ削除
				RemoveMessage (0);
		
				//元のメッセージに追加
				AddMessage (message);
		}

		/// <summary>
		/// スクロールTween設定
		///</summary>
		private void SetScrollTween ()
		{
				float min_size = m_Label.fontSize;
				float print_size = m_Label.printedSize.x + m_Space;
				TweenPosition scroll_tween = m_Label.GetComponent<TweenPosition> ();

				scroll_tween.style = UITweener.Style.Once;
				scroll_tween.ignoreTimeScale = true;		
				scroll_tween.delay = DELAY;
				scroll_tween.enabled = true;

				if (print_size > m_Limit_size) {
						// Duration is width divided by font size: 300 px of text at font size 20
						// with no space lasts 15 seconds and moves 320 px to the left, fully past
						// its width.
						scroll_tween.duration = print_size / min_size;
						scroll_tween.from = m_Initialize;
						scroll_tween.to = new UnityEngine.Vector3 (m_Initialize.x - (print_size + min_size), m_Initialize.y, m_Initialize.z);

				} else {
						// Short text gets a 0.1 s tween that stays in place, so the finish
						// callback still fires and the messages keep rotating.
						scroll_tween.duration = 0.1f;
						scroll_tween.from = m_Initialize;
						scroll_tween.to = m_Initialize;
				}

				// Only one finish callback is kept: the earlier Reset or SetScrollTween entry is
				// removed before the next is added, so they never pile up.
				if (scroll_tween.onFinished.Count > 0) {
						scroll_tween.onFinished.RemoveAt (0);
				}
				scroll_tween.onFinished.Add (new EventDelegate (Reset));
				scroll_tween.ResetToBeginning ();

		}

		/// <summary>
		/// 最初から開始する
		///</summary>
		private void Reset ()
		{
				m_Label.transform.localPosition = m_Initialize;
		
				SetMessage ();
		
				TweenPosition scroll_tween = m_Label.GetComponent<TweenPosition> ();
		
				scroll_tween.style = UITweener.Style.Once;
				scroll_tween.ignoreTimeScale = true;		
				scroll_tween.delay = 0.0f;
				scroll_tween.enabled = true;
				scroll_tween.duration = 0.01f;
		
				scroll_tween.from = m_Initialize;
				scroll_tween.to = m_Initialize;
		
				if (scroll_tween.onFinished.Count > 0) {
						scroll_tween.onFinished.RemoveAt (0);
				}
				scroll_tween.onFinished.Add (new EventDelegate (SetScrollTween));
				scroll_tween.ResetToBeginning ();
		
		}
}
