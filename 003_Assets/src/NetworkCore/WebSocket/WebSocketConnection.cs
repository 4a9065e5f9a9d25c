/*
 * Wraps one WebSocket4Net client in a polled connection state machine. OpenConnection only records
 * the target URL, and each Update call moves between NOT_CONNECTED, CONNECTING and CONNECTED by
 * reading the socket's State, opening again after mTimeoutTime seconds for up to mMaxRetryCount
 * tries. Once connected, StartRequest wraps a request in an envelope with an event name and a
 * fresh event ID, serializes it through the swappable request parser and sends it. Received text
 * goes to EventHandlerMessageReceived subscribers, AnalyzeResponse pulls e_name, e_id and the
 * response object out of it by string search, and GetResponse<T> converts that response through
 * the response parser. Initialize must run before OpenConnection, CloseConnection and Update have
 * any effect.
 */
using System;
using UnityEngine;
using OBMEREX.Network.WebSocketParam;

namespace OBMEREX.Network
{
	public class WebSocketConnection
	{
		/// <summary>
		/// Request and response parsers default to plain JSON; the two SetRC4Crypto methods replace
		/// them, and the change applies to the next StartRequest or GetResponse call.
		/// </summary>
		private OBMEREX.Network.WebSocketParam.IRequestParser mRequestParser = new WebSocketConnectionRequestParserJson();

		private OBMEREX.Network.WebSocketParam.IResponseParser mResponseParser = new WebSocketConnectionResponseParserJson();


		/// @brief コネクション状態.
		public enum CONNECTION_STATE
		{
			NOT_CONNECTED = 0,		//!< 未接続.
			CONNECTING,				//!< 接続中.
			CONNECTED,				//!< 接続済み.
			ERROR					//!< 接続エラー.
		};
		
		private static bool mDebugLogEnabled = false;							//!< WebSocket ログ表示.
		private static bool mErrorLogEnabled = true;							//!< エラー ログ表示.

		/// <summary>
		/// Delay in seconds before another open attempt once the state drops to NOT_CONNECTED; it
		/// is only read in SetConnectionState, so it does not limit how long CONNECTING may last.
		/// </summary>
		private static float mTimeoutTime = 5f;									//!< タイムアウト時間.
		/// <summary>
		/// Open attempts allowed per OpenConnection request; _OpenConnection counts each try and a
		/// successful open resets the count.
		/// </summary>
		private static int mMaxRetryCount = 3;									//!< リトライ回数.
			
		private bool mInitialized = false;										//!< 初期化完了.
		
		/// <summary>
		/// Countdown to the next open attempt, reduced by Time.deltaTime in UpdateConnection; it
		/// starts at 0, so the first Update after OpenConnection tries right away.
		/// </summary>
		private float mTimer = 0f;											//!< 接続用タイマー.
		private int mRetryCount = 0;											//!< 接続リトライ回数.
		private WebSocket4Net.WebSocket mHandle;                   				//!< WebSocket通信.
		
		private CONNECTION_STATE mConnectionState = CONNECTION_STATE.NOT_CONNECTED;		//!< 接続状態.
		
		/// <summary>
		/// Next event ID to hand out; the mask below keeps assigned IDs within 24 bits, wrapping
		/// from 0xFFFFFF back to 1.
		/// </summary>
		private int mEventIdCounter = 1;
		private int mEventIdCounterMask = (0x00FFFFFF);

		private string mEventName = null;										//!< 前回実行したWebSocket名.

		/// <summary>
		/// Set by OpenConnection and cleared by CloseConnection; while set, UpdateConnection keeps
		/// reopening the socket whenever the state is NOT_CONNECTED.
		/// </summary>
		private bool mRequestOpenConnection = false;							//!< オープン要求中か.

		/// <summary>
		/// A new handle is built from this URL only when mHandle is null, so changing it requires
		/// dropping the old handle.
		/// </summary>
		private string mConnectionHost = "localhost";							//!< URL.

		/// @brief エラーコールバック.
		public event EventHandler<SuperSocket.ClientEngine.ErrorEventArgs> EventHandlerError {
			add { mEventHandlerError += value; }
			remove { mEventHandlerError -= value; }
		}
		/// エラーコールバック.
		private EventHandler<SuperSocket.ClientEngine.ErrorEventArgs> mEventHandlerError = null;

		/// @brief 受信コールバック.
		public event EventHandler<WebSocket4Net.MessageReceivedEventArgs> EventHandlerMessageReceived {
			add { mEventHandlerMessageReceived += value; }
			remove { mEventHandlerMessageReceived -= value; }
		}
		/// 受信コールバック.
		private EventHandler<WebSocket4Net.MessageReceivedEventArgs> mEventHandlerMessageReceived = null;


		/// 競合を避けるためのロックオブジェクト
        private System.Object mLockObject = new object();
		
		public WebSocketConnection()
		{
		}

		public void SetRC4CryptoForRequest(bool flag)
		{
			this.mRequestParser = (flag ? new WebSocketConnectionRequestParserJsonRC4() : new WebSocketConnectionRequestParserJson());
		}

		public void SetRC4CryptoForReponse(bool flag)
		{
			this.mResponseParser = (flag ? new WebSocketConnectionResponseParserJsonRC4() : new WebSocketConnectionResponseParserJson());
		}
		
		///  ログ表示.
		public static void SetDebugLogEnabled(bool flag)
		{
			mDebugLogEnabled = flag;
		}

		/// ログ表示.
		public static bool GetDebugLogEnabled()
		{
			return mDebugLogEnabled;
		}
		
		/// @brief ログ投下.
		private static void ShowDebugLog(string str)
		{
			if(!mDebugLogEnabled){
				return;
			}
		}
		
		/// @brief ログ投下.
		private static void ShowErrorLog(string str)
		{
			if(!mErrorLogEnabled){
				return;
			}
		}

		/// @brief API実行.
		public int StartRequest(string eventName, OBMEREX.Network.WebSocketParam.RequestParamBase param)
		{
			// Requests are refused with -1 until UpdateConnection has seen the socket reach Open
			// and set CONNECTED.
			if(mConnectionState != CONNECTION_STATE.CONNECTED || mHandle == null){
				return (-1);
			}
			
			//リクエストを作成する
			//リクエストパラメータ.
			OBMEREX.Network.WebSocketParam.RequestParam requestParam = new OBMEREX.Network.WebSocketParam.RequestParam();
			if(requestParam == null){
				return (-1);
			}
			//イベント名.
			requestParam.e_name = eventName;
			//イベントId.
			requestParam.e_id   = AssignEventIdCounter();
			//リクエスト本体.
			requestParam.request = param;
			
			// シリアライズ.
			string text = mRequestParser.Serialize(requestParam);
			
			ShowDebugLog("WsRequest: " + text);
			
			//通信（送信）
			mHandle.Send(text);
			
			// The returned ID is the e_id sent in the envelope, which a caller can compare with
			// the e_id that AnalyzeResponse reads from a reply.
			return requestParam.e_id;
		}
		
		/// <summary>
		/// "tag" : の tagの値.
		/// キー: "sample" 
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="key"></param>
		/// <returns></returns>
		internal string GetSubstring(string msg, string key)
		{
			// Finds the first quoted occurrence of the key anywhere in msg, skips the key and its
			// two quotes, then trims spaces, tabs and colons from both ends, so the result starts
			// at the value and runs to the end of the text. Example: "e_id":12,"x":1 with key e_id
			// gives 12,"x":1. A missing key gives an empty string.
			int strpos = msg.IndexOf("\"" + key + "\"");
			if(strpos < 0){
				return string.Empty;
			}
			msg = msg.Substring( strpos + key.Length + 2);
			
			msg = msg.Trim( new char[] {' ', '\t', ':'} );
			return msg;
		}
		
		/// <summary>
		/// "e_name":"XXXXXX 等の値.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="value">out 値.</param>
		/// <returns></returns>
		internal bool GetENameId(string msg, out string value )
		{
			// Keeps the text before the first comma, then trims spaces, tabs and quotes, so
			// 12,"x":1 becomes 12 and "login","e_id":3 becomes login; it always returns true.
			int comma_pos;
			if((comma_pos = msg.IndexOf(",")) >= 0)
			{
				msg = msg.Substring( 0,  comma_pos);
			}
			
			value = msg.Trim( new char[] {' ', '\t', '"'} );
			return true;
		}

		/// <summary>
		/// そのままの文字列.
		/// </summary>
		/// <param name="msg">Message .</param>
		/// <param name="value">Out message.</param>
		internal bool GetRes(string msg, out string value )
		{
			// Takes from the first { to the last } inclusive so nested objects stay whole; without
			// both braces the input comes back unchanged with false.
			int start_pos = msg.IndexOf('{');
			int end_pos   = msg.LastIndexOf('}');
			if(start_pos < 0 || end_pos < 0){
				value = msg;
			    return false;
			}
			value = msg.Substring(start_pos, (end_pos - start_pos) + 1);
			
			return true;
		}
		
		
		/// <summary>
		/// 受信データを解析する.
		/// </summary>
		/// <returns>The response.</returns>
		/// <param name="msg">Message.</param>
		internal ResponseParam AnalyzeResponse(string msg)
		{	
			ResponseParam responseParam;
			
			try{
				//レスポンスパラメータはクラスで持つ.
				responseParam = new ResponseParam();
				if(responseParam == null){
					return null;
				}
				
				//パラメータの outer { ... } を消す.
				string trim_res = msg.Trim( new char[] { ' ', '\t', '{', '}'} );
				
				//イベントID
				string tmpStrVal;
				
				GetENameId(GetSubstring(trim_res, "e_name"), out tmpStrVal);
				responseParam.e_name = tmpStrVal;
				
				GetENameId(GetSubstring(trim_res, "e_id"), out tmpStrVal);
				// A missing e_id yields an empty string here, and Convert.ToInt32 throws on that
				// or on non-numeric text, which the catch turns into a null result.
				responseParam.e_id = Convert.ToInt32(tmpStrVal);
				
				GetRes(GetSubstring(trim_res, "response"), out tmpStrVal);
				responseParam.response = tmpStrVal;

				ShowDebugLog("WsResponse: " + responseParam);
				
			}catch(Exception ex){
				ShowErrorLog("WsResponseError:" + msg + System.Environment.NewLine + ex);
				
				return null;
			}
			
			return responseParam;
		}
		
		// T : jsonパーシング対象となるレスポンスパラメータクラス.
		internal T GetResponse<T>(string response)where T : ResponseParamBase
		{
			// Uses whichever response parser is current, so with RC4 enabled for responses the
			// text must be the hex form of the encrypted JSON.
			return (T)mResponseParser.Deserialize<T>(response);
		}
		
		
		//
		// Début d'une fonction publique.	
		//
		
		/// <summary>
		/// ネットワークシステムの初期化処理.
		/// </summary>
		public bool Initialize()
		{
			//ネットワークシステムを初期化.
			if(mInitialized){
				return true;
			}
			// Only sets the flag, so repeated calls change nothing.
			mInitialized = true;
			return true;
		}
		
		/// <summary>
		/// ネットワークシステムの終了処理.
		/// </summary>
		public bool Terminate()
		{
			if(!mInitialized){
				return true;
			}
			
			// CloseConnection inside this check also clears the open request, so a later
			// Initialize and Update won't reconnect until OpenConnection is called again.
			if(mHandle != null){
				//通信を切断する.
				if(!CloseConnection())
					return false;
			}
			
			mInitialized = false;
			return true;
		}
		
		/// <summary>
		/// フレーム更新(毎フレーム呼び出し.
		/// </summary>
		public void Update()
		{
			if(!mInitialized){
				return;
			}

			UpdateConnection();
		}
		
		// WebSocket更新.
		private bool UpdateConnection()
		{
			//接続状態を調べて、状態維持が働いていなければ、再接続を実施.
			switch(GetConnectionState())
			{
			//接続済み.
			case CONNECTION_STATE.CONNECTED:
				//エラーか切断されたら、未接続にして再実行.
				if(mHandle == null || mHandle.State != WebSocket4Net.WebSocketState.Open){
					// A dropped socket sends the state back to NOT_CONNECTED, which reloads
					// mTimer, so reconnection starts about mTimeoutTime seconds later if an open
					// is still requested.
					SetConnectionState(CONNECTION_STATE.NOT_CONNECTED);
				}
				break;
			//接続中.
			case CONNECTION_STATE.CONNECTING:
				// mHandle is null here when CloseConnection or a URL change dropped the socket
				// mid-attempt. States other than Open and Closed leave CONNECTING unchanged with
				// no time limit.
				if(mHandle == null){
					//送信処理が行われる前.
					SetConnectionState(CONNECTION_STATE.NOT_CONNECTED);
				}else if(mHandle.State == WebSocket4Net.WebSocketState.Open){
					// A successful open resets the attempt count so a later drop gets the full set
					// of tries again.
					mRetryCount = 0;
					SetConnectionState(CONNECTION_STATE.CONNECTED);
				}else if(mHandle.State == WebSocket4Net.WebSocketState.Closed){
					SetConnectionState(CONNECTION_STATE.NOT_CONNECTED);
				}
				break;
			//未接続.
			case CONNECTION_STATE.NOT_CONNECTED:
			// Example: with mTimer at 5 and frames of 0.016 s, about 313 frames pass before an
			// attempt; once mTimer is not above one frame's delta it is zeroed, and
			// _OpenConnection runs if an open is requested and attempts remain.
			default:
				//タイマー消化中.
				if(mTimer > Time.deltaTime){
					mTimer -= Time.deltaTime;
				}
				//再試行して、回数を超えました.
				else if(mRequestOpenConnection) {
					mTimer = 0;
					// After mMaxRetryCount failed attempts nothing more happens until
					// OpenConnection is called again, for the same URL (which resets the count) or
					// a different one.
					if(mRetryCount < mMaxRetryCount){
						_OpenConnection();
					}
				}
			    break;
			}
			
			return true;
		}
		
		//
		// 接続状態の設定と取得.
		//
		private bool SetConnectionState(CONNECTION_STATE state)
		{
			mConnectionState = state;
			
			if(state == CONNECTION_STATE.NOT_CONNECTED){
				// Each move to NOT_CONNECTED restarts the retry delay; other states leave mTimer
				// as it is.
				mTimer = mTimeoutTime;
			}
			
			return true;
		}
		
		public CONNECTION_STATE GetConnectionState()
		{
			return mConnectionState;
		}
		
		/// @brief WebSocket接続.
		/// @brief 開始.
		public bool OpenConnection(string url)
		{
			if(!mInitialized){
				return false;
			}
			// A repeated call for the current URL changes nothing unless all attempts were used,
			// in which case it grants a fresh set.
			if(mRequestOpenConnection && mConnectionHost == url) {
				if(mRetryCount >= mMaxRetryCount){
					mRetryCount = 0;
				}
				return true;
			}

			// Switching URL closes and drops the old handle so _OpenConnection builds a socket for
			// the new host; the state is left alone, and UpdateConnection moves it to
			// NOT_CONNECTED on seeing the null handle.
			if(mHandle != null && mConnectionHost != url){
				mHandle.Close();
				mHandle = null;
			}

			mRequestOpenConnection = true;
			mConnectionHost = url;
			mRetryCount = 0;
			
			return true;
		}

		/// @brief WebSocket接続.
		/// @brief 開始.
		private bool _OpenConnection()
		{
			//ソケット処理中.
			if(GetConnectionState() != CONNECTION_STATE.NOT_CONNECTED)
			{
				// Attempts start only from NOT_CONNECTED, so an attempt in progress or an open
				// connection is never restarted.
				return false;
			}
			
			//初期化がされていなければ、初期化.
			if(mHandle == null)
			{
				// The handle and its four event subscriptions are created once and reused for
				// later attempts until mHandle is set to null, so handlers are not attached twice
				// to one socket.
				mHandle = new WebSocket4Net.WebSocket(mConnectionHost);
				if(mHandle == null){
					return false;
				}
				mHandle.Opened += new EventHandler(OnOpened);
				mHandle.Error += new EventHandler<SuperSocket.ClientEngine.ErrorEventArgs>(OnError);
				mHandle.Closed += new EventHandler(OnClosed);
				mHandle.MessageReceived += new EventHandler<WebSocket4Net.MessageReceivedEventArgs>(OnMessageReceived);
			}
			
			//WebSocket接続開始. 
			SetConnectionState(CONNECTION_STATE.CONNECTING);

			// The outcome of this call is read later from mHandle.State by UpdateConnection.
			mHandle.Open();
			
			//接続試行回数を加算.
			mRetryCount ++ ;
			
			return true;
		}

		/// @brief WebSocket接続.
		/// @brief 終了.
		public bool CloseConnection()
		{
			//初期化されていなければ、抜ける.
			if(!mInitialized){
				return false;
			}

			//ハンドル未設定であれば、エラー. 
			if(mHandle == null)
			{
				return false;
			}
			
			// Clearing the request stops UpdateConnection from reopening; the state is not changed
			// here and drops to NOT_CONNECTED on the next Update because mHandle is null.
			mRequestOpenConnection = false;

			//WebSocket接続終了. 
			mHandle.Close();
			mHandle = null;
			
			return true;
		}
		
		/// has we connection?
		public bool ConnectionIsValid()
		{
			if (this.mHandle == null)
				return false;

			var state = this.mHandle.State;					//取得しないとコネクション状態が変わる.
			
			// Connecting, Open and Closing count as valid; any other state returns false.
			if ((state != WebSocket4Net.WebSocketState.Connecting)
					&& (state != WebSocket4Net.WebSocketState.Open)
					&& (state != WebSocket4Net.WebSocketState.Closing))
				return false;	//だめ.

			return true;
		}
		
		/// @brief 一番最初に振り分けるイベントIdを設定する.
		public void SetEventIdCounter(int count)
		{
			// The value given is returned as is by the next AssignEventIdCounter call; masking
			// applies from the increment after it.
			mEventIdCounter = count;
		}
		
		public int GetEventIdCounter()
		{
			return mEventIdCounter;
		}
		
		/// @brief イベントID取得.
		public int AssignEventIdCounter()
		{
			// Returns the current value, then increments and masks; returning 0xFFFFFF leaves
			// 0x1000000, which the mask makes 0, and the zero check moves it to 1.
			int event_id = mEventIdCounter++;
			
			mEventIdCounter &= mEventIdCounterMask;
			
			//0 枠は使わないので避けておく.
			if(mEventIdCounter == 0){
				++mEventIdCounter;
			}
			
			return event_id;
		}
		
		public bool IsInRequestEventIdRange(int e_id)
		{
			// True only when e_id has no bits above the low 24: 5 and 0xFFFFFF pass, 0x1000005 and
			// any negative value fail, and 0 passes although the counter never assigns it.
			return ((e_id & mEventIdCounterMask) == e_id);
		}

        /// WebSocket:コネクションオープンコールバック.
        private void OnOpened(object sender, EventArgs e)
        {
            //排他の開始.
            lock (mLockObject)
            {
                //ログ出力.
                ShowDebugLog("[WS:Debug] Connection Opened!! : " + mConnectionHost);
            }
        }

        /// WebSocket:コネクション切断コールバック.
        private void OnClosed(object sender, EventArgs e)
        {
            //排他の開始.
            lock (mLockObject)
            {
                //ログ出力.
                ShowDebugLog("[WS:Debug] Connection Closed!!");
            }
        }

        /// WebSocket:受信コールバック.
        private void OnMessageReceived(object sender, WebSocket4Net.MessageReceivedEventArgs e)
        {
            //排他の開始.
            lock (mLockObject)
            {
                //ログ出力.
                ShowDebugLog( "[WS:Debug] MessageReceived!![" + System.DateTime.Now + "]: " + e.Message );

                //外部のコールバック.
                if(mEventHandlerMessageReceived != null){
                    // Subscribers run while the lock is held, so they never overlap each other or
                    // the other socket callbacks; OnOpened and OnClosed only log, and state
                    // changes come from polling in UpdateConnection.
                    mEventHandlerMessageReceived(sender, e);
                }
            }
        }

        // エラー コールバック.
        private void OnError(object sender, SuperSocket.ClientEngine.ErrorEventArgs e)
        {
            //排他の開始.
            lock (mLockObject)
            {
                //ログ出力.
                ShowDebugLog("[WS:Debug] Error!! : " + e.Exception);

                //外部のコールバック.
                if(mEventHandlerError != null){
                    // The error does not change mConnectionState; any effect on the connection is
                    // picked up by UpdateConnection from mHandle.State.
                    mEventHandlerError(sender, e);
                }
            }
        }
	}
}
