/*
 * Simulates server replies locally. A subclass overrides Request to build a reply text and a
 * delay, and StartRequest stores that result. Update counts the delay down each frame, and IsDone
 * becomes true when it reaches zero, so GetResponse can then return the text. A single static
 * instance is registered through Setup, and a static flag records whether it is in use.
 */
using UnityEngine;


namespace OBMEREX.Network
{
	//仮想サーバーの結果情報
	public class VirtualServerResult
	{
		public float	mResponseInterval;		//レスポンス返信の時間間隔
		public string	mResponseText;			//レスポンステキスト
		
		/*
		* constructor
		*/
		public VirtualServerResult( float interval, string res )
		{
			mResponseInterval	= interval;
			mResponseText		= res;
		}
	}

	public class VirtualServer
	{
		private static VirtualServer	mpInstance;

		public static VirtualServer	Instance
		{
			get
			{
				return mpInstance;
			}
		}
		
		public static void Setup( VirtualServer instance )
		{
			mpInstance = instance;
		}
		
		VirtualServerResult		mResult;

		//仮想サーバーを使うかどうか
		private static bool		mVirtualServer = false;

		public static void SetVirtualServer(bool flag)
		{
			mVirtualServer = flag;
		}
		public static bool GetVirtualServer()
		{
			return mVirtualServer;
		}

		public VirtualServer()
		{
		}
		
		public void StartRequest( HttpConnection.RequestParamBase request )
		{
			mResult = Request( request );
		}

		public void Update()
		{
			// The interval is clamped at zero so IsDone stays true on later frames.
			if( mResult != null )
			{
				mResult.mResponseInterval -= Time.deltaTime;
				if( mResult.mResponseInterval <= 0.0f )
				{
					mResult.mResponseInterval = 0.0f;
				}
			}
		}
		public bool IsDone()
		{
			if( mResult == null )
			{
				return false;
			}
			return ( mResult.mResponseInterval <= 0.0f );
		}
		public string GetResponse()
		{
			// Needs a result from StartRequest; check IsDone first.
			return mResult.mResponseText;
		}


		//派生先で実行してもらうメソッド
		protected virtual VirtualServerResult Request( HttpConnection.RequestParamBase request )
		{
			// The base returns null, so IsDone stays false unless a subclass overrides this.
			return null;
		}

	}
}
