/*
 * Defines the state machine each WebSocket request runs through, stepped once per frame by the
 * manager's Update. A task moves START to DOING to DONE, with timeouts that return it to START to
 * resend and end in ERROR after too many expiries. The manager pushes raw response texts into it
 * by event id, and subclasses parse them into typed responses, caching the first parse.
 * SendMessage obtains the event id that the manager later uses to route replies back to this task.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using OBMEREX.Network;
using OBMEREX.Network.WebSocketParam;


namespace OBMEREX.Network.WsTask
{
	/// <summary>
	/// Subclasses supply GetEventName and override Start, Doing, Done or Notify to send requests
	/// and use replies.
	/// </summary>
	public abstract class WsTaskBase
	{
		//--------------------------------------------------
		//TaskBase
		//--------------------------------------------------
		public enum STATE
		{
			START	= 0,	//開始時
			DOING,			//実行中
			DONE,			//受け取り可能か
			ERROR,			//エラー（リトライは回数で判定する）
			CLEAR,			//処理済みのエラー（受け取ったが処理を終えたエラー）
			ABORT,			//もう結果は考慮しない
		}
		/// <summary>
		/// A new task starts in START because START is the enum's zero value.
		/// </summary>
		private STATE					mState;
		private Error					mError;
		private int						mRetryCount;

		private ResponseParamBase		mResponse;

		//--------------------------------------------------
		//WsTask
		//--------------------------------------------------
		//固定
		public abstract string GetEventName();

		/// <summary>
		/// Stays -1 until SendMessage assigns the id returned by StartRequest; the manager matches
		/// replies against it.
		/// </summary>
		private int						mEventId			= -1;		//JSON通信用
		private bool					mPopupErrorEnabled	= true;		//タイムアウトエラー表示を行うか

		/// <summary>
		/// Static and shared by all tasks, while each task counts down its own copy in mTimer.
		/// </summary>
		private static float			mTimeoutTime		= 5.0f;			//タイムアウト時間
		private float					mTimer				= mTimeoutTime;	//タイムアウト計算用
		/// <summary>
		/// Compared with an int counter, so the timeout error comes on the fourth expiry (4 &gt;
		/// 3.0).
		/// </summary>
		private static float			mMaxRetryCount		= 3.0f;

		/// <summary>
		/// Texts accumulate in arrival order until a Clear call; index 0 is the oldest.
		/// </summary>
		private List<string>			mResponseTexts		= new List<string>();	//レスポンステキスト（成功と失敗はextensionのstatusで先にチェックしておく）テキストを保有

		//
		protected WsTaskBase()
		{
		}

		//接続ステート
		protected virtual bool SetState( STATE s )
		{
			mState			= s;
			return true;
		}
		public virtual STATE GetState()
		{
			return mState;
		}

		//
		protected virtual void SetError(Error error)
		{
			// A null error replaces the stored error but leaves the state unchanged.
			mError = error;

			if ( error != null ) {

				SetState( STATE.ERROR );
			}
		}

		//エラーオブジェクト
		public virtual Error GetError()
		{
			return mError;
		}
		public virtual int GetErrorCodeNumber()
		{
			return mError.GetCodeNumber();
		}

		//EventID
		public int GetEventId() {

			return mEventId;
		}

		//--------------------------------------------------
		//ポップアップエラー表示を行うか
		public void SetPopupErrorEnabled( bool flag )
		{
			mPopupErrorEnabled = flag;
		}
		public bool GetPopupErrorEnabled()
		{
			return mPopupErrorEnabled;
		}

		//タイムアウト判定タイマーのクリア
		internal void ResetTimer()
		{
			mTimer = mTimeoutTime;
		}

		//--------------------------------------------------
		//再接続
		public virtual bool ReConnect()
		{
			// Only tasks that are finished, failed, cleared or aborted get a fresh timer and retry
			// count; tasks still running keep theirs.
			switch( mState ) {
			case STATE.DONE:
			case STATE.ERROR:
			case STATE.CLEAR:
			case STATE.ABORT:
				break;
			default:
				return false;
			}

			//タイマーのリセット
			mTimer		= mTimeoutTime;
			mRetryCount = 0;

			return true;
		}

		//開始
		public virtual bool Start()
		{
			return true;
		}

		//実行中
		public virtual bool Doing()
		{
			//受け取るテキストがあるか判断
			if ( HasResponseText() == false ) {

				// Without stored text the task stays in DOING; text added by the manager lets the
				// next Update move it to DONE.
				return false;
			}

			return true;
		}

		//テキストがあるか
		public bool HasResponseText()
		{
			if ( mResponseTexts.Count == 0 ) {

				return false;
			}

			return true;
		}

		//終了
		public virtual bool Done()
		{
			return true;
		}

		//通知用の終了
		public virtual bool Notify()
		{
			return true;
		}

		//メッセージの送信
		internal bool SendMessage( RequestParamBase param ) {

			//接続を取得
			WebSocketConnection socket	= WebSocketManager.GetConnection();
			// StartRequest's result is stored even when negative, so a failed send leaves a
			// negative event id on the task.
			if ( socket == null ) {

				return false;
			}

			//通信開始
			if ( ( mEventId = socket.StartRequest( GetEventName(), param ) ) < 0 ) {

				return false;
			}

			return true;
		}

		//--------------------------------------------------
		//レスポンステキストを取得


		//テキストを格納
		public void SetResponseText( string text )
		{
			// Appends rather than replaces, so several replies with the same id are all kept.
			mResponseTexts.Add( text );
		}

		//格納件数をクリア
		public void ClearResponse()
		{
			mResponseTexts.Clear();

			// Clears the parsed cache too, while ClearResponseText below keeps it; after either
			// call GetResponse returns null because no text remains, but GetStoredResponse can
			// still return the cached object.
			mResponse = null;
		}

		//格納件数をクリア
		public void ClearResponseText()
		{
			mResponseTexts.Clear();
		}

		//受け取ったテキストを取得
		public string GetResponseText() {

			if ( mResponseTexts.Count <= 0 ) {

				return null;
			}

			return mResponseTexts[0];
		}

		//受け取ったテキストを取得
		public string GetResponseText( int index ) {

			if ( mResponseTexts.Count <= 0  ||
				 index >= mResponseTexts.Count) {

				return null;
			}
			return mResponseTexts[index];
		}

		//受け取ったテキスト配列を取得
		public List<string> GetResponseTexts() {

			return mResponseTexts;
		}

		//受け取ったテキストの数を取得
		public int GetResponseTextCount() {

			return mResponseTexts.Count;
		}

		//ストアされたレスポンスを取得
		public T GetStoredResponse<T>() where T : ResponseParamBase
		{
			// A cached object of another type makes this cast throw InvalidCastException; a null
			// cache returns null.
			return (T)mResponse;
		}

		//ストアされたレスポンスをクリア
		public void ClearStoredResponse()
		{
			mResponse = null;
		}

		//ストアされたレスポンスをセット
		internal void SetStoredResponse( ResponseParamBase res )
		{
			mResponse = res;
		}


		//--------------------------------------------------
		//受け取ったテキスト（json）をパースしてオブジェクト化して取得
		/*
		* 渡されたText（json）の型でパースしてオブジェクト化した結果を返却する
		*/
		public T GetResponse<T>() where T : ResponseParamBase
		{
			return GetResponse<T>( 0 );
		}
		public T GetResponse<T>( int index ) where T : ResponseParamBase
		{
			//リスポンステキストがあるか確認
			if ( !HasResponseText() ||
				 index >= GetResponseTextCount() ) {

				return null;
			}


			// Only index 0 is cached, so later calls for the first text skip parsing when the
			// cached object is of type T.
			if ( index == 0 && mResponse is T ) {

				return (T)mResponse;
			}

			WebSocketConnection conn = WebSocketManager.GetConnection();
			if ( conn == null ) {

				return null;
			}

			//
			T res = null;

			try {

				//解析開始
				res = conn.GetResponse<T>( GetResponseText( index ) );
				// The parse result is cached before the error check, so an error reply is still
				// kept as the stored response.
				if ( index == 0 ) {

					SetStoredResponse( res );
				}

				//エラーがあるか
				if ( res.HasError() ) {

					// An error reply moves the task to ERROR and returns null instead of the
					// parsed object.
					SetError( Error.Create( res.GetErrorCode(), GetEventName() ) );
					return null;

				}

			} catch( System.Exception ) {

				//ここでエラーが出たら、レスポンスが正しくなかった
			}

			return res;
		}

		//--------------------------------------------------
		//ステートの実行
		//--------------------------------------------------
		public virtual bool Update()
		{
			// Timing runs only outside START, DONE and ERROR, that is in DOING, CLEAR and ABORT.
			switch( mState ) {

			case STATE.START:
			case STATE.DONE:
			case STATE.ERROR:
				break;
			default:

				//タイムアウト判定
				if( mTimer > Time.deltaTime ) {

					mTimer -= Time.deltaTime;

				} else {

					mTimer = 0.0f;
					// Example: with 5 seconds per try, expiries one to three send the task back to
					// START with a fresh timer, and the fourth sets a timeout error after about 20
					// seconds in those states.
					if( ( ++mRetryCount ) > mMaxRetryCount ) {
						
						//リトライ回数を超えたエラー
						SetError( Error.CreateTimeoutError( GetEventName(), mPopupErrorEnabled ) );
						return true;
					}

					// Returning to START makes the next step run Start again, which is where a
					// subclass resends.
					mTimer = mTimeoutTime;

					//DOINGにかかる場合
					SetState( STATE.START );
				}

				break;
			}

			switch ( mState ) {

			case STATE.START:
				if ( Start() ) {

					SetState( STATE.DOING );

					// The recursive call lets a task go START to DOING to DONE in one frame; it
					// also runs the timeout check again, so deltaTime is subtracted twice that
					// frame.
					Update();
				}
				break;
			case STATE.DOING:
				if ( Doing() ) {

					SetState( STATE.DONE );

					Update();
				}
				break;
			case STATE.DONE:
				if ( Done() ) {
				}
				break;
			}
			return true;
		}


		//--------------------------------------------------
		//判定
		public virtual bool IsDone()
		{
			// CLEAR counts as both done and error, so the manager removes it either way.
			switch ( mState ) {

			case STATE.DONE:
			case STATE.CLEAR:
				break;

			default:
				return false;
			}
			return true;
		}

		public virtual bool IsError()
		{
			switch ( mState ) {

			case STATE.ERROR:
			case STATE.CLEAR:
				return true;

			default:
				break;
			}
			return false;
		}

		//リトライ
		public virtual bool Retry()
		{
			switch( mState ) {
				
			// A failed or aborted task returns true with its state unchanged; any other state gets
			// a fresh timer, goes back to START and returns false.
			case STATE.ERROR:
			case STATE.ABORT:
				return true;

			default:
				break;
			}

			//タイマーのリセット
			mTimer = mTimeoutTime;

			SetState( STATE.START );

			return false;
		}

		//中止
		public virtual bool Abort()
		{
			switch( mState ) {

			case STATE.DONE:
			case STATE.ERROR:
			case STATE.CLEAR:
			case STATE.ABORT:
				return true;

			default:
				break;
			}

			// Tasks in START or DOING return false because a reply may still arrive; finished or
			// already aborted tasks return true.
			SetState( STATE.ABORT );

			//トランザクション待ちなので
			return false;
		}
	}
}
