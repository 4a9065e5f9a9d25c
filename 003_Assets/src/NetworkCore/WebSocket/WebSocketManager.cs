/*
 * Routes WebSocket traffic between a single static connection and a list of request tasks. The
 * owner calls Initialize, then OpenConnection, then Update every frame. Update pumps the
 * connection, detects connects and reconnects, steps every task and drops finished or failed ones.
 * Incoming messages go to the task whose event id and event name both match; unmatched messages go
 * to notify tasks or to a response queue that callers read through Dequeue/Peek/GetResponse. All
 * state is static and shared by every caller, and the event handlers stay attached only while an
 * open request is active.
 */
using System.Collections;
using System.Collections.Generic;

using WebSocket4Net;
using SuperSocket.ClientEngine;

using UnityEngine;

using OBMEREX.Network.WsTask;


namespace OBMEREX.Network
{
	/// <summary>
	/// Static-only facade; every member works on the shared fields below, so there is one
	/// connection and one task list per process.
	/// </summary>
	public class WebSocketManager
	{
		private static bool						mDebugLogEnabled	= false;			//デバッグログの表示

		/// <summary>
		/// Set only after the connection's own Initialize succeeds; most public methods do nothing
		/// while it is false.
		/// </summary>
		private static bool						mInitialized	= false;
		/// <summary>
		/// True between a successful OpenConnection and a successful CloseConnection or Terminate;
		/// it keeps the message and error handlers from being attached twice.
		/// </summary>
		private static bool						mOpenRequest	= false;
		private static WebSocketConnection		mConnection		= new WebSocketConnection();
		/// <summary>
		/// mConnected follows the connected state as seen by the last Update, while mHadConnection
		/// stays true after the first connect so a later connect can be told apart as a reconnect.
		/// </summary>
		private static bool						mConnected		= false;
		private static bool						mHadConnection	= false;

		private static List<WsTaskBase>			mTasks			= new List<WsTaskBase>();
		/// <summary>
		/// Tasks searched by event name alone for messages that no request task claimed.
		/// </summary>
		private static List<WsTaskBase>			mNotifyTasks	= new List<WsTaskBase>();
		/// <summary>
		/// Messages kept for polling callers, in arrival order.
		/// </summary>
		private static Queue<WebSocketParam.ResponseParam>		mResponseQueue = new Queue<WebSocketParam.ResponseParam>();

		//--------------------------------------------------
		//DEBUG
		//--------------------------------------------------
		//デバッグ設定
		public static void SetDebugLogEnabled( bool flag )
		{
			mDebugLogEnabled = flag;
		}
		public static bool GetDebugLogEnabled()
		{
			return mDebugLogEnabled;
		}

		//デバッグ出力表示
		public static void ShowDebugLog( string str )
		{
			if ( !mDebugLogEnabled ) {

				return;
			}
		}
		
		//
		public static bool Initialize()
		{
			// Repeated calls are harmless, and a failed connection Initialize leaves the flag
			// false so the call can be tried again.
			if ( mInitialized ) {

				return true;
			}

			if ( !mConnection.Initialize() ) {

				return false;
			}
			mInitialized = true;

			return true;
		}
		public static bool Terminate()
		{
			if ( !mInitialized ) {

				return true;
			}

			// A failed close returns false before any state is reset, so the manager stays
			// initialized and Terminate can be called again.
			if ( mConnection.ConnectionIsValid() && !mConnection.CloseConnection() ) {

				return false;
			}

			mNotifyTasks.Clear();

			mOpenRequest = false;
			mConnection.EventHandlerError           -= OnError;	//エラー
			mConnection.EventHandlerMessageReceived -= OnMessageReceived;	//メッセージ受信

			mInitialized = false;
			return true;
		}


		//
		public static bool OpenConnection( string url )
		{
			// Both guards return true without touching the connection, so a true result does not
			// prove that a connection attempt was made.
			if ( !mInitialized ) {

				return true;
			}
			if ( mOpenRequest ) {

				return true;
			}

			//コネクション接続開始
			mConnection.EventHandlerError           += OnError;	//エラー
			mConnection.EventHandlerMessageReceived += OnMessageReceived;	//メッセージ受信
			if ( !mConnection.OpenConnection( url ) ) {

				// Detaching here keeps a later OpenConnection call from attaching the same
				// handlers a second time.
				mConnection.EventHandlerError           -= OnError;	//エラー
				mConnection.EventHandlerMessageReceived -= OnMessageReceived;	//メッセージ受信
				return false;
			}

			mOpenRequest = true;

			return true;
		}
		//
		public static bool CloseConnection()
		{
			if ( !mInitialized ) {

				return true;
			}
			if ( !mOpenRequest ) {

				return true;
			}
			if ( !mConnection.CloseConnection() ) {

				return false;
			}
			// The open flag and the handlers are cleared only after the close succeeds; on failure
			// the manager still counts as open.
			mOpenRequest = false;
			
			mConnection.EventHandlerError           -= OnError;	//エラー
			mConnection.EventHandlerMessageReceived -= OnMessageReceived;	//メッセージ受信

			return true;
		}
		public static bool HasConnection()
		{
			//接続状態
			if ( mConnection.GetConnectionState() != WebSocketConnection.CONNECTION_STATE.CONNECTED ) {

				return false;
			}
			return true;
		}


		/// <summary>
		/// Returns false while initialized but not connected, and true otherwise; tasks are stepped
		/// only when a connection is up.
		/// </summary>
		public static bool Update()
		{
			if ( !mInitialized ) {

				return true;
			}

			mConnection.Update();

			//接続状態
			if ( !HasConnection() ) {

				mConnected		= false;
				return false;
			}

			//接続したら
			if ( !mConnected ) {

				// Example: connect, drop, connect again; on the first connect mHadConnection is
				// false so nothing runs, and on the second every task gets ReConnect, which resets
				// timers of finished, failed or aborted tasks.
				if ( mHadConnection ) {

					//再接続
					ReConnectTask();
				}
				mConnected		= true;
				mHadConnection	= true;
			}

			UpdateTask();

			return true;
		}

		//タスクの追加
		public static WsTaskBase AddTask( WsTaskBase task )
		{
			if ( task == null )
			{
				return null;
			}

			mTasks.Add( task );

			return task;
		}

		//タスクの削除
		public static bool DeleteTask( WsTaskBase task )
		{
			if ( task == null )
			{
				return false;
			}
			return mTasks.Remove( task );
		}
		//タスクの更新（アップデート処理の実行）
		private static bool UpdateTask()
		{
			// Iterated with foreach, so a task's Update must not add or remove tasks in this list
			// or List enumeration throws.
			foreach ( WsTaskBase task in mTasks ) {

				task.Update();
			}

			CleanUpTask();

			return true;
		}
		//タスクの再接続
		static bool ReConnectTask()
		{
			foreach ( WsTaskBase task in mTasks ) {
				
				task.ReConnect();
			}

			return true;
		}
		//タスクの後処理
		static bool CleanUpTask()
		{
			// Walks backward so removing an entry does not shift the ones still to be visited.
			for( int t = mTasks.Count - 1; t >= 0; --t )
			{
				WsTaskBase task = mTasks[ t ];

				if ( task.IsDone() || task.IsError() )
				{
					DeleteTask( task );
				}
			}
			return true;
		}


		//タスク全を中止
		public static bool AbortTask()
		{
			if ( !mInitialized ) {

				return false;
			}

			// Each task decides for itself whether abort applies; tasks stay in the list and leave
			// only through CleanUpTask.
			foreach ( WsTaskBase task in mTasks ) {
			
				task.Abort();
			}

			ShowDebugLog( "WebSocketManager:AbortTask" );

			return true;
		}


		//タスクを通信環境が復活後に失敗したタスクを全てリトライ
		public static bool RetryTask()
		{
			if ( !mInitialized ) {

				return false;
			}

			//タスク全てを再開
			bool result = true;
			foreach ( WsTaskBase task in mTasks ) {
			
				// The result is false when at least one task's Retry returned false, yet every
				// task is still visited.
				if ( !task.Retry() ) {

					result = false;
				}
			}

			ShowDebugLog( "WebSocketManager:RetryTask" );

			return result;
		}

		//
		internal static WebSocketConnection GetConnection()
		{
			return mConnection;
		}


		//--------------------------------------------------
		//コールバックの登録
		//--------------------------------------------------
		//正しい受信を受け取る
		static bool SetResponseText( WebSocketParam.ResponseParam param )
		{
			if ( param == null ) {

				return false;
			}

			// Only the first task matching both event id and event name receives the text; other
			// matches get nothing.
			foreach ( WsTaskBase task in mTasks ) {
				
				//response,errorの受信
				if ( param.e_id   == task.GetEventId() &&
					 param.e_name == task.GetEventName() ) {

					ShowDebugLog( "Found Task(" + task.GetEventName() + "): " + param.ToString() );
					task.SetResponseText( param.response );

					return true;
				}
			}

			return false;
		}

		//エンキュー
		static WebSocketParam.ResponseParam EnqueueResponse( WebSocketParam.ResponseParam param )
		{
			if ( param == null ) {

				return null;
			}

			// A message taken by a notify task is still queued; only a message no notify task took
			// and whose id lies in the connection's request id range is dropped as a leftover
			// reply to a finished request.
			if ( ExecNotifyTask( param ) == false ) {

				//NotifyされなかったらRequest中のTaskがないかチェック
				if ( mConnection.IsInRequestEventIdRange( param.e_id ) ) {

					//これはもうタスク終了済みの予約済み管理中のid、置き去りのメッセージ
					return null;
				}
			}
			
			ShowDebugLog( "EnqueueResponse: " + param.ToString() );
			mResponseQueue.Enqueue( param );

			return param;
		}


		//Notify要求Taskの実行
		private	static bool ExecNotifyTask( WebSocketParam.ResponseParam param )
		{
			// Only the first task with the same event name is notified, and its texts are cleared
			// right after so each notification sees just this one message.
			foreach ( WsTaskBase task in mNotifyTasks ) {

				if ( task.GetEventName() == param.e_name ) {

					task.SetResponseText( param.response );
					task.Notify();
					task.ClearResponse();
					return true;
				}
			}
			return false;
		}



		//デキュー
		public static WebSocketParam.ResponseParam		DequeueResponse()
		{
			// Returns null rather than throwing when the queue is empty, unlike Queue.Dequeue.
			if ( mResponseQueue.Count == 0 ) {

				return null;
			}
			return mResponseQueue.Dequeue();
		}

		//受け取りキューの数
		public static int GetResponseCount()
		{
			return mResponseQueue.Count;
		}

		//先頭を削除せずに取得
		public static WebSocketParam.ResponseParam		PeekResponse()
		{
			if ( mResponseQueue.Count == 0 ) {

				return null;
			}
			return mResponseQueue.Peek();
		}

		//先頭を削除せずにイベント名を取得
		public static string	PeekResponseEventName()
		{
			WebSocketParam.ResponseParam param = PeekResponse();
			if ( param == null ) {

				return null;
			}
			return param.e_name;
		}
		
		//先頭を削除せずにレスポンスをjsonに転記して抽出（渡された型でjson抽出される）
		public static T PeekResponse<T>() where T : WebSocketParam.ResponseParamBase
		{
			// Parses the head entry's text as T without removing it, so repeated calls see the
			// same message.
			if ( mConnection == null ) {

				return null;
			}

			WebSocketParam.ResponseParam res = PeekResponse();
			if ( res == null ) {

				return null;
			}
			return mConnection.GetResponse<T>( res.response );
		}


		//先頭を削除して先頭のレスポンスをjsonに抽出（渡された型でjson抽出される）
		public static T GetResponse<T>() where T : WebSocketParam.ResponseParamBase
		{
			if ( mConnection == null ) {

				return null;
			}

			// The entry is removed before parsing, so it is gone even if parsing yields null.
			WebSocketParam.ResponseParam res = DequeueResponse();
			if ( res == null ) {

				return null;
			}
			return mConnection.GetResponse<T>( res.response );
		}

		//渡されたレスポンスをjsonに転記して抽出（渡された型でjson抽出される）
		public static T GetResponse<T>( WebSocketParam.ResponseParam param ) where T : WebSocketParam.ResponseParamBase
		{
			if ( mConnection == null || param == null ) {

				return null;
			}
			return mConnection.GetResponse<T>( param.response );
		}

		//-----------------------------------------------------
		//Event Handler
		//-----------------------------------------------------
		//サーバーからのレスポンスを受け取った時の正しいハンドラ
		private static void OnMessageReceived( object sender, MessageReceivedEventArgs e )
		{
			// Each message is split into id, name and text, offered first to the matching request
			// task, and queued only if no request task claimed it.
			if ( mConnection == null ) {

				return;
			}

			//レスポンス項目を解析（メソッドID,メソッド名,レスポンス文字列）
			WebSocketParam.ResponseParam newRes = mConnection.AnalyzeResponse( e.Message );

			//正しいレスポンスを受け取る
			if ( SetResponseText( newRes ) == false ) {

				//正しいタスクが見つからない場合は、キューに格納
				EnqueueResponse( newRes );
			}
		}

		//エラー
		static void OnError( object sender, ErrorEventArgs e )
		{
		}
	}
}
