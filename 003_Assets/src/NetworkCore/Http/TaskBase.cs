/*
 * Drives one HTTP request through a per-frame state machine, moving from START to DOING to DONE
 * and calling the overridable Start, Doing and Done hooks on the way. A connection error moves the
 * task to ABORT. Retry restarts an aborted task after a delay that doubles each time, and Abort
 * stops the task and resets that delay. GetResponse parses and caches the connection's response,
 * sends connection or server errors through SetError, and fires the completion callback.
 */
using UnityEngine;

using OBMEREX.Network;


namespace OBMEREX.Network.Task
{
	public abstract class TaskBase
	{
		public enum STATE
		{
			START	= 0,	//開始時
			DOING,			//実行中
			DONE,			//受け取り可能か
			ERROR,			//エラー
			ABORT,			//もう結果は考慮しない
		}
		private STATE					mState;
		protected float					mRetryTimer;						//リトライ間隔

		/// <summary>
		/// Delay to apply on the next Retry; it starts at 1 second and doubles with each retry.
		/// </summary>
		private float					mRetryTimerCount	= 1.0f;			//リトライ間隔計算用
		/// <summary>
		/// Update only advances from START while this is true; until then the task waits.
		/// </summary>
		private bool					mConnectEnabled;			//通信接続許可フラグ（アプリケーション中に１つだけ接続中）

		private Error					mError				= null;

		private HttpConnection			mConnection			= null;		//ステート実行後、結果格納予定先

		protected HttpConnection.ResponseParamBase		mResponse;
		
		public delegate void CallbackComplete( HttpConnection.ResponseParamBase res );
		private CallbackComplete mCallbackComplete;
		public delegate void CallbackError( int code );
		private CallbackError mCallbackError;

		protected TaskBase()
		{
		}

		public void SetCallcakComplete( CallbackComplete func )
		{
			mCallbackComplete = func;
		}
		public void SetCallcakError( CallbackError func )
		{
			mCallbackError = func;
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

		//通信ステート（リストで実行中の通信ステートを取得することができる）
		public void SetConnectEnabled( bool flag )
		{
			mConnectEnabled	= flag;
		}
		public bool GetConnectEnabled()
		{
			return mConnectEnabled;
		}


		protected virtual bool SetConnection( HttpConnection conn )
		{
			mConnection		= conn;
			
			return true;
		}
		protected virtual HttpConnection GetConnection()
		{
			return mConnection;
		}

		protected virtual void SetError( Error error )
		{
			mError				= error;

			// The error callback gets only the numeric part of the code, for example 0 for
			// "CN000".
			if ( mCallbackError != null ) {

				mCallbackError( mError.GetCodeNumber() );
			}
		}
		public virtual Error GetError()
		{
			return mError;
		}
		public virtual int GetErrorCodeNumber()
		{
			return mError.GetCodeNumber();
		}

		//
		public virtual bool Start()
		{
			return true;
		}
		public virtual bool Doing()
		{
			HttpConnection conn	= GetConnection();
			// With no connection set, the task counts as finished at once.
			if ( conn != null )
			{
				if ( conn.IsError() )
				{
					SetState( STATE.ABORT );
					SetError( Error.CreateConnectError( conn.GetURL() ) );
					return false;
				}
				if ( !conn.IsDone() )
				{
					return false;
				}
			}
			return true;
		}
		public virtual bool Done()
		{
			return true;
		}

		//結果取得
		internal void ClearResponse()
		{
			mResponse	= null;
		}
		internal void SetResponse<T>( T res ) where T : HttpConnection.ResponseParamBase
		{
			mResponse	= res;
		}
		public T GetResponse<T>() where T : HttpConnection.ResponseParamBase, new()
		{
			// When HttpConnection is disabled, no response is read; a default-constructed T is
			// cached and returned instead.
			if ( HttpConnection.GetDisabled() )
			{
				if ( mResponse == null )
				{
					mResponse = new T();
				}
				return (T)mResponse;
			}

			HttpConnection conn		= GetConnection();

			if ( !conn.IsOk() )
			{
				SetError( Error.CreateConnectError( conn.GetURL() ) );
				return null;
			}

			// Later calls return the cached object without parsing again or firing the completion
			// callback again.
			if ( mResponse != null )
			{
				return (T)mResponse;
			}

			T res			= mConnection.GetResponse<T>();
			mResponse		= res;

			if ( mResponse == null )
			{
				return null;
			}
			else if ( mResponse.HasError() )
			{
				SetError( Error.Create( mResponse.GetErrorCode(), conn.GetURL() ) );
				return null;
			}

			if ( mCallbackComplete != null ) {

				mCallbackComplete( mResponse );
			}

			// A successful parse clears any error left from an earlier attempt.
			mError			= null;

			return res;
		}

		//ステートの実行
		public virtual bool Update()
		{
			switch( mState )
			{
			case STATE.START:
				if ( mConnectEnabled )
				{
					// Counts the retry delay down by frame time; the request starts on the first
					// frame whose delta covers what is left.
					if ( mRetryTimer > Time.deltaTime )
					{
						mRetryTimer -= Time.deltaTime;
					}
					else
					{
						mResponse = null;

						if ( Start() )
						{
							SetState( STATE.DOING );

							// Calling Update again lets Doing run in this same frame, and the
							// DOING branch does the same so Done runs at once.
							Update();
						}
					}
				}
				break;
			case STATE.DOING:
				if ( Doing() )
				{
					SetState( STATE.DONE );
					
					Update();
				}
				break;
			case STATE.DONE:
				if ( Done() )
				{
				}
				break;
			}
			return true;
		}

		//リトライ
		public bool Retry()
		{
			// Only an aborted task can be retried; any other state returns false.
			switch( mState )
			{
			case STATE.ABORT:
				break;
			default:
				return false;
			}

			HttpConnection conn	= GetConnection();
			conn.Retry();

			SetState( STATE.START );

			//リトライ間隔
			mRetryTimer			= mRetryTimerCount;
			// Delays run 1, 2, 4 seconds and so on. After Abort the count is 0, so the next retry
			// starts at once and the sequence begins again from 1.
			if ( mRetryTimerCount <= 0.0f )
			{
				mRetryTimerCount = 1.0f;
			}
			else
			{
				mRetryTimerCount *= 2.0f;
			}

			return true;
		}

		//中止
		public bool Abort()
		{
			// DONE and ERROR are kept as they are; only tasks still pending become ABORT.
			switch( mState )
			{
			case STATE.START:
			case STATE.DOING:
				SetState( STATE.ABORT );
				break;
			}
			mRetryTimer         = 0.0f;			//リトライ間隔
			mRetryTimerCount	= 0.0f;					//リトライ間隔計算用

			if ( mConnection == null )
			{
				return true;
			}
			return mConnection.Abort();
		}

		//判定
		public virtual bool IsDone()
		{
			switch ( mState ) {

			case STATE.DONE:
				break;

			default:
				return false;
			}
			return true;
		}

		public virtual bool IsError()
		{
			if ( mState == STATE.ERROR ) {
				return true;
			}
			return false;
		}

		public bool IsAbort()
		{
			if ( mState == STATE.ABORT ) {
				return true;
			}
			return false;
		}

		public void SetStateDone()
		{
			SetState( STATE.DONE );
		}

		public void SetStateError()
		{
			SetState( STATE.ERROR );
		}
	}
}
