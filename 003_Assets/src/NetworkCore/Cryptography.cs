/*
 * Provides two helpers. One returns the SHA-1 hash of a string's UTF-8 bytes as lowercase
 * hexadecimal. The other is RC4 with a single shared key stored in a static field: SetCommonKey
 * must be called before Encrypt, because the key schedule takes each index modulo the key length.
 * Running Encrypt twice with the same key restores the input.
 */
using System.Security.Cryptography;
using System.Text;


namespace OBMEREX.Security
{
	//暗号化
	public class Cryptography
	{
		//SHA1ハッシュ（16進小文字）
		public static string ComputeHash_SHA1( string text )
		{
			using ( SHA1 sha1 = SHA1.Create() )
			{
				byte[] hash	= sha1.ComputeHash( Encoding.UTF8.GetBytes( text ) );
				StringBuilder sb	= new StringBuilder( hash.Length * 2 );
				foreach ( byte b in hash )
				{
					// "x2" gives two lowercase hex digits per byte, so a 20-byte SHA-1 digest
					// becomes 40 characters.
					sb.Append( b.ToString( "x2" ) );
				}
				return sb.ToString();
			}
		}

		//RC4（共通鍵。暗号化と復号は同じ処理）
		public class RC4
		{
			/// <summary>
			/// Shared by every caller. Changing the key affects all later encryption and
			/// decryption.
			/// </summary>
			private static byte[]	mCommonKey	= new byte[ 0 ];

			public static void SetCommonKey( string key )
			{
				mCommonKey	= Encoding.UTF8.GetBytes( key );
			}

			public static byte[] EncryptByte( string text )
			{
				byte[] data	= Encoding.UTF8.GetBytes( text );
				Encrypt( ref data );
				return data;
			}

			public static void Encrypt( ref byte[] data )
			{
				byte[] s	= new byte[ 256 ];
				for ( int i = 0; i < 256; i++ )
				{
					s[ i ]	= (byte)i;
				}
				// The RC4 key schedule mixes the key into a permutation of 0..255, repeating the
				// key when it is shorter than 256 bytes.
				for ( int i = 0, j = 0; i < 256; i++ )
				{
					j	= ( j + s[ i ] + mCommonKey[ i % mCommonKey.Length ] ) & 0xff;
					byte t	= s[ i ]; s[ i ] = s[ j ]; s[ j ] = t;
				}
				// Each byte is XORed with the next keystream byte, in place on the caller's array.
				for ( int n = 0, i = 0, j = 0; n < data.Length; n++ )
				{
					i	= ( i + 1 ) & 0xff;
					j	= ( j + s[ i ] ) & 0xff;
					byte t	= s[ i ]; s[ i ] = s[ j ]; s[ j ] = t;
					data[ n ]	^= s[ ( s[ i ] + s[ j ] ) & 0xff ];
				}
			}
		}
	}
}
