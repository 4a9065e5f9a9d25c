/*
 * Holds a five-character error code (a two-character category, then a three-digit subcode)
 * together with the API name it came from. Instances are built only through the static factories,
 * which return null for a code of any other length.
 */
using System;


namespace OBMEREX.Network
{
	public class Error
	{
		private const int		mCategoryLength		= 2;		//カテゴリ部の桁数
		private const int		mSubCodeLength		= 3;		//サブコード部の桁数

		private string			mCode;
		private string			mApiName;

		private static string	mConnectError		= "CN000";	//接続エラー
		private static string	mTimeoutError		= "TO000";	//タイムアウトエラー

		protected Error( string code, string api_name )
		{
			mCode		= code;
			mApiName	= api_name;
		}

		//エラーの生成
		public static Error Create( string code, string api_name )
		{
			// Both parts together must be exactly five characters, so "CN000" passes and a
			// four-character code yields null.
			if ( code.Length != mCategoryLength + mSubCodeLength )
			{
				return null;
			}
			return new Error( code, api_name );
		}
		public static Error CreateConnectError( string api_name )
		{
			return Create( mConnectError, api_name );
		}
		public static Error CreateTimeoutError( string api_name, bool popup )
		{
			return Create( mTimeoutError, api_name );
		}

		public override string ToString()
		{
			return GetType() + ":" + mCode;
		}

		public string GetApiName()
		{
			return mApiName;
		}
		public string GetCode()
		{
			return mCode;
		}
		//カテゴリを除いたコード番号
		public int GetCodeNumber()
		{
			// Drops the category and parses the rest, so "CN000" gives 0.
			return Convert.ToInt32( mCode.Substring( mCategoryLength ) );
		}
	}
}
