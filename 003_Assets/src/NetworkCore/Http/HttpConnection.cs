/*
 * Sends one request and exposes its response. StartRequest serializes the request's public fields
 * to JSON, then either hands it to VirtualServer when that is enabled or posts it through WWW,
 * encrypting it with RC4 first if SetRC4CryptoForRequest(true) was called. The caller polls
 * IsDone, IsError and IsOk, and then calls GetResponse once to parse the JSON. Live connections
 * are kept in a static list until GetResponse or Abort removes them, so Terminate can abort
 * whatever is still outstanding. Update must be called every frame for virtual-server requests to
 * make progress.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

using OBMEREX.Security;


namespace OBMEREX.Network
{
	//HTTP接続（１リクエストとそのレスポンス。仮想サーバーが有効な間は仮想サーバーが応答する）
	public class HttpConnection
	{
		//リクエストパラメータ（公開フィールドがJSONで送られる）
		public abstract class RequestParamBase
		{
			public abstract string GetCommandUrl();

			//接続グループ（指定なしはnull）
			public virtual string CustomConnectionGroup()
			{
				return null;
			}

			public override string ToString()
			{
				return LitJson.JsonMapper.ToJson( this );
			}
		}

		//レスポンスパラメータ（JSONから読み込む）
		public abstract class ResponseParamBase
		{
			public string error;	//エラーコード（"0"なら正常）

			public virtual bool HasError()
			{
				// A null, empty or "0" error code counts as success; any other value, for example
				// "1001", is an error.
				return !string.IsNullOrEmpty( error ) && error != "0";
			}
			public string GetErrorCode()
			{
				return error;
			}
		}

		/// <summary>
		/// Holds connections that are in flight. Entries are removed by GetResponse or Abort.
		/// </summary>
		private static List<HttpConnection>	mConnections	= new List<HttpConnection>();
		private static bool					mRC4Crypto		= false;	//リクエストをRC4で暗号化するか
		private static bool					mDebugLog		= false;	//デバッグログ
		private static bool					mDisabled		= false;	//通信無効（レスポンスは既定値）

		private RequestParamBase	mRequest;
		private bool				mVirtual;
		private bool				mAborted;
		private WWW					mWWW;


		public static void Initialize()
		{
			mConnections.Clear();
		}
		public static void Terminate()
		{
			foreach ( HttpConnection conn in mConnections.ToArray() ) {

				conn.Abort();
			}
			mConnections.Clear();
		}
		/// <summary>
		/// Only needed when the virtual server is active; it pumps the virtual server's request
		/// processing.
		/// </summary>
		public static void Update()
		{
			if ( VirtualServer.GetVirtualServer() && VirtualServer.Instance != null )
			{
				VirtualServer.Instance.Update();
			}
		}

		public static void SetRC4CryptoForRequest( bool flag )
		{
			mRC4Crypto	= flag;
		}
		public static void SetDebugLogEnabled( bool flag )
		{
			mDebugLog	= flag;
		}
		public static bool GetDisabled()
		{
			return mDisabled;
		}

		//リクエスト発行
		public static HttpConnection StartRequest( RequestParamBase request )
		{
			HttpConnection conn	= new HttpConnection();
			conn.mRequest		= request;
			// Sends before registering, so the connection is already started when it joins the
			// list.
			conn.Send();
			mConnections.Add( conn );
			return conn;
		}

		private void Send()
		{
			mAborted	= false;
			string json	= mRequest.ToString();
			if ( mDebugLog )
			{
				Debug.Log( "[HttpConnection] Request " + GetURL() + " " + json );
			}

			// The choice is made on each send, so a Retry after toggling the virtual server
			// follows the new setting.
			mVirtual	= VirtualServer.GetVirtualServer() && VirtualServer.Instance != null;
			if ( mVirtual )
			{
				VirtualServer.Instance.StartRequest( mRequest );
				return;
			}

			// Only real network traffic can be encrypted; virtual requests receive the request
			// object itself.
			byte[] body	= mRC4Crypto ? Cryptography.RC4.EncryptByte( json ) : Encoding.UTF8.GetBytes( json );
			mWWW		= new WWW( GetURL(), body );
		}

		public string GetURL()
		{
			return mRequest.GetCommandUrl();
		}

		public bool IsDone()
		{
			// An aborted connection never reports done, so callers that poll it wait forever
			// unless they also track the abort.
			if ( mAborted )
			{
				return false;
			}
			return mVirtual ? VirtualServer.Instance.IsDone() : mWWW.isDone;
		}
		public bool IsError()
		{
			// Only WWW transport errors count here. Virtual responses never report errors, and
			// server-side errors show up through HasError on the parsed response.
			return !mVirtual && !mAborted && mWWW.isDone && !string.IsNullOrEmpty( mWWW.error );
		}
		public bool IsOk()
		{
			return IsDone() && !IsError();
		}

		//レスポンス取得（JSONを解析できなければnull）
		public T GetResponse<T>() where T : ResponseParamBase
		{
			// Reading the response also removes the connection from the live list, so call this
			// once, after IsDone.
			string text	= mVirtual ? VirtualServer.Instance.GetResponse() : mWWW.text;
			if ( mDebugLog )
			{
				Debug.Log( "[HttpConnection] Response " + GetURL() + " " + text );
			}
			mConnections.Remove( this );
			try
			{
				// Text that is not valid JSON for T returns null after a warning, so callers must
				// check for null.
				return LitJson.JsonMapper.ToObject<T>( text );
			}
			catch ( LitJson.JsonException e )
			{
				Debug.LogWarning( "[HttpConnection] " + GetURL() + " " + e.Message );
				return null;
			}
		}

		public void Retry()
		{
			// Resends the same request object and puts the connection back into the live list if
			// GetResponse or Abort had taken it out.
			Send();
			if ( !mConnections.Contains( this ) )
			{
				mConnections.Add( this );
			}
		}

		public bool Abort()
		{
			// Marks the connection and drops it from the list. The WWW object is left as it is.
			mAborted	= true;
			mConnections.Remove( this );
			return true;
		}
	}
}
