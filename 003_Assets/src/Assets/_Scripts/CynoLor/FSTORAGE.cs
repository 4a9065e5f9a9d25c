/*
 * Writes a byte array to a file, truncating or appending, and returns the byte count, or -1 when
 * the file system refuses.
 */
using System.IO;

//================================================================
// file storage
//----------------------------------------------------------------
namespace CynoLor
{
	public static class FSTORAGE
	{
		//================================
		// 書き込んだバイト数を返す（失敗したら-1）
		// append : 追記するか / createDirectory : フォルダがなければ作るか
		//--------------------------------
		public static int Save( byte[] data, string path, bool append = false, bool createDirectory = false )
		{
			try
			{
				if( createDirectory )
				{
					// CreateDirectory does nothing if the folder already exists.
					Directory.CreateDirectory( Path.GetDirectoryName( path ) );
				}
				using( FileStream stream = new FileStream( path, append ? FileMode.Append : FileMode.Create ) )
				{
					stream.Write( data, 0, data.Length );
				}
				// The whole array is written, so its length is the count returned.
				return data.Length;
			}
			catch( IOException )
			{
				return -1;
			}
			catch( System.UnauthorizedAccessException )
			{
				return -1;
			}
		}
	}
}
