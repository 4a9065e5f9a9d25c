/*
 * Writes and reads save files as password-protected ZIP archives, each holding one
 * Blowfish-encrypted entry whose name is itself the encrypted file name. A text save builds a
 * header of HEADER_STR plus the SHA-256 hex of the payload joined with a name. It converts header
 * and payload through PlayerDataManager's unicode form, encrypts the result and zips it. A load
 * reverses these steps and accepts the payload only if the recomputed hash matches. Every public
 * method calls SetBlowFish first, so it works even if Start has not run yet. Loads return
 * DataLoadResult values as ints.
 */
using BlowFishCS;
using ICSharpCode.SharpZipLib.Zip;
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

public class SaveDataManager : Singleton<SaveDataManager>
{
	// ========================================================================= //

	public enum DataLoadResult
	{
		NOT_EXIST	= 0,
		SUCCESS		= 1,
		DESTROIED	= -1,
	}

	// ハッシュのヘッダーの文字列
	private const string HEADER_STR = "JHeadEr_SHA:";

	// ハッシュの長さ
	private const int HASH_LENGTH = 64;

	// ZIPファイルを保存する時に使うパスワード
	private const string PASS_PHRASE = "7f2f374265fbf337fc89ce63618e6ed9";

	// 文字列
	private StringBuilder hashStr = new StringBuilder();

	// SHA256
	private System.Security.Cryptography.SHA256 sha256 = new System.Security.Cryptography.SHA256Managed();

	// Blowfish
	private BlowFishCS.BlowFish b;

	void Start()
	{
		// Blowfishをセット
		SetBlowFish();
	}

	/// <summary>
	/// Blowfishをセットする
	/// </summary>
	private void SetBlowFish()
	{
		// Built once; later calls reuse the same cipher and key, which come from
		// GlobalDataManager.Angle.
		if( b == null )
		{
			// 端末固有のキーを生成
			string key = GlobalDataManager.Angle( false, PlayerDataManager.SAVEDATAFILE_KEY );

			// Blowfish作成
			this.b = new BlowFish( key );
		}
	}


	/// <summary>
	/// 書き込むデータにSHAのハッシュヘッダーをつけ、ファイル名をbasicAuthにして暗号化して保存する。
	/// </summary> 
	public bool DataSaveWithShaHeader( object data, string fileName, string filePath )
	{
		// Blowfishをセット
		this.SetBlowFish();

		// ハッシュ値のヘッダーの文字列を追加
		var savedata = this.GetHeader( data.ToString(), fileName );
		// The hash covers data.ToString() plus the fileName argument, so a load must pass the same
		// fileName for CheckHash to succeed.
		savedata += data.ToString();

		// ユニコード変換
		var unicodeString = PlayerDataManager.ToUnicodeExpression( savedata.ToString() );

		// Blowfishで暗号化する
		var encodeString = this.b.Encrypt_ECB( unicodeString );

		// ファイル保存
		this.SaveDataToZip( fileName, System.Text.Encoding.UTF8.GetBytes( encodeString ), filePath );
		// Returns true whenever it returns; file or zip errors propagate as exceptions.
		return ( true );
	}

	/// <summary>
	/// モデルデータの書き込み。ハッシュのヘッダーをつけ、ファイル名を暗号化して保存する。
	/// </summary>
	public bool DataSaveWithShaHeader<T>( T data, string fileName, string filePath ) where T : SaveDataBase
	{
		// Blowfishをセット
		this.SetBlowFish();

		// ハッシュ値のヘッダーの文字列を追加
		var serialized = SaveDataSerialize.Serialize( data );
		// Hashes with the name from SaveFileInfo, not the fileName argument, and an unmapped type
		// hashes with "". A load checks against its own fileName argument, so it must match this
		// name.
		var header = this.GetHeader( serialized, SaveFileInfo.GetFileName<T>() );
		var unicodeString = PlayerDataManager.ToUnicodeExpression( header + serialized );

		// Blowfishで暗号化する
		var encodeString = this.b.Encrypt_ECB( unicodeString );
		// The ZIP entry, unlike the hash, is named from the fileName argument.
		this.SaveDataToZip( fileName, System.Text.Encoding.UTF8.GetBytes( encodeString ), filePath );
		return ( true );
	}

	/// <summary>
	/// ZIP化して書き込むデータにSHAのハッシュヘッダーをつけ、ファイル名をbasicAuthにして暗号化して保存する。
	/// </summary> 
	public bool DataSaveWithZip( byte[] bytes, string fileName, string filePath )
	{
		// Blowfishをセット
		this.SetBlowFish();
		// Blowfishで暗号化する
		var encodeString = this.b.Encrypt_ECB( bytes );

		// ファイル保存
		this.SaveDataToZip( fileName, encodeString, filePath );
		return ( true );
	}

	/// <summary>
	/// データ読み込み（シリアライズチェック、ユニコード変換）
	/// </summary>
	public int DataLoadWithShaHeader( string path, SAVEDATACOLUMN member, string fileName, out object data, out Exception error )
	{
		// Blowfishをセット
		this.SetBlowFish();

		// This lookup runs before the try block, so an exception here reaches the caller; the
		// member's systemType decides how the text is parsed.
		var sdm = Singleton<PlayerDataManager>.Instance.AccessSaveDataFromSaveDataColumn( member, false );
		data = null;
		error = null;
		string loadText = string.Empty;
		string convertedString = string.Empty;
		// Starts at DESTROIED so that any exception or hash mismatch falls through to -1.
		int loadResult = (int)SaveDataManager.DataLoadResult.DESTROIED;

		try
		{
			// jsonファイル読み込み
			loadText = this.LoadDataFromZip( fileName, path );
			// Null means the archive has no entry under the encrypted name; a missing archive file
			// throws instead and yields -1.
			if( loadText == null )
				return ( (int)SaveDataManager.DataLoadResult.NOT_EXIST );

			// Blowfishで復号化
			loadText = PlayerDataManager.ReverseToUniCode( this.b.Decrypt_ECB( loadText ) );

			// sha256のハッシュ値を比較し、セーブデータが改竄されているかどうか
			if( this.CheckHash( loadText, out convertedString, fileName ) )
			{
				// 型に合わせてデータをコピー
				this.SetSaveDataMember( convertedString, sdm );
				// SetSaveDataMember's bool is not checked, so an unsupported systemType still
				// yields SUCCESS with whatever sdm.data already held.
				data = sdm.data;
				// 成功。
				loadResult = (int)SaveDataManager.DataLoadResult.SUCCESS;
			}
		}
		catch( Exception )
		{
			// デシリアライズ出来ない場合
		}
		
		// 0:ファイルなし
		// 1:ロード成功
		// -1:破壊されている
		return ( loadResult );
	}
	
	/// <summary>
	/// データ読み込み（シリアライズチェック、ユニコード変換）
	/// SAVEDATACOLUMN型が未定義のデータ型ロードに対応
	/// </summary>
	public int DataLoadWithShaHeader<T>( string path, ref T saveBase, string fileName ) where T : SaveDataBase
	{
		// Blowfishをセット
		this.SetBlowFish();
		
		string loadText = string.Empty;
		string convertedString = string.Empty;
		int loadResult = (int)SaveDataManager.DataLoadResult.DESTROIED;

		try
		{
			// jsonファイル読み込み
			loadText = this.LoadDataFromZip( fileName, path );
			if( loadText == null )
				return ( (int)SaveDataManager.DataLoadResult.NOT_EXIST );

			// Blowfishで復号化
			loadText = PlayerDataManager.ReverseToUniCode( this.b.Decrypt_ECB( loadText ) );

			// sha256のハッシュ値を比較し、セーブデータが改竄されているかどうか
			if( this.CheckHash( loadText, out convertedString, fileName ) )
			{
				// The caller's object is replaced only after the hash matches; on any failure the
				// ref argument is left as passed in.
				saveBase = SaveDataSerialize.Deserialize<T>( convertedString );
				// 成功。
				loadResult = (int)SaveDataManager.DataLoadResult.SUCCESS;
			}
		}
		catch( Exception )
		{
			// デシリアライズ出来ない場合
		}
		
		// 0:ファイルなし
		// 1:ロード成功
		// -1:破壊されている
		return ( loadResult );
	}

	/// <summary>
	/// ZIP圧縮されたデータの解凍
	/// </summary>
	public int DataLoadWithZip( string fileName, string filePath, out byte[] loadData )
	{
		// Blowfishをセット
		this.SetBlowFish();

		int loadResult = (int)SaveDataManager.DataLoadResult.DESTROIED;
		loadData = null;

		try
		{
			// Null also covers entries over 10,000,000 bytes, which are reported as NOT_EXIST
			// rather than DESTROIED.
			loadData = this.LoadByteDataFromZip( fileName, filePath );
			if( loadData == null )
				return ( (int)SaveDataManager.DataLoadResult.NOT_EXIST );

			// The decrypted bytes are returned without any hash check.
			loadData = this.b.Decrypt_ECB( loadData );
			loadResult = (int)SaveDataManager.DataLoadResult.SUCCESS;
		}
		catch( Exception )
		{
			// 例外発生時は破壊されているとする
		}
		
		// 0:ファイルなし
		// 1:ロード成功
		// -1:破壊されている
		return ( loadResult );
	}

    /// <summary>
    /// モデルデータからSHA256のハッシュのヘッダーの文字列を生成し、返す。
    /// </summary>
    private string GetHeader( string data, string fileName )
	{
		// The header is 12 characters of HEADER_STR plus 64 hex characters, a 76-character prefix
		// ahead of the payload.
		return ( HEADER_STR + this.GetHashString( this.sha256.ComputeHash( System.Text.Encoding.UTF8.GetBytes( data + fileName ) ) ) );
	}

    /// <summary>
    /// SHA256のハッシュ値を比較し、セーブデータが改竄されているかどうか
    /// </summary>
    private bool CheckHash( string src, out string data, string fileName )
	{
		data = string.Empty;
		// ヘッダーの文字列が合っているか確認
		if( !src.StartsWith( ( HEADER_STR ) ) )
			return ( false );

		// ヘッダーの文字列を退避
		String hashHeader = src.Substring( HEADER_STR.Length, HASH_LENGTH );
		// ヘッダー以下の文字列を退避
		data = src.Remove( 0, HEADER_STR.Length + HASH_LENGTH );
		// ロードデータのハッシュ値を計算
		string hashString = this.GetHashString( this.sha256.ComputeHash( System.Text.Encoding.UTF8.GetBytes( data + fileName ) ) );
		// ロードデータのハッシュ値が合っていることを確認
		if( hashHeader.Equals( hashString ) )
			return ( true );
		return ( false );
	}

    /// <summary>
    /// バイナリハッシュを文字列に変換する。
    /// </summary>
    private string GetHashString( byte[] bytes )
	{
		// Clears the shared builder. Each byte becomes two lowercase hex digits, so 32 SHA-256
		// bytes give the 64 characters that HASH_LENGTH expects.
		this.hashStr.Length = 0;
		foreach( byte b in bytes )
		{
			this.hashStr.Append( b.ToString( "x2" ) );
		}
		return ( this.hashStr.ToString() );
	}

    /// <summary>
    /// 復号化して退避しておいた文字列から、保存対象のメンバの働きをするモデルの値部分のみを取得して返す。
    // SaveDataMemberのsystemTypeに合わせてキャストして取り出す
    /// </summary>
    private bool SetSaveDataMember( string decryptText, PlayerDataManager.SaveDataMember sdm )
	{
		// Parse failures throw and become -1 in the caller; float and double parse with the
		// current culture's number format.
		if( sdm.systemType == typeof( int ) )
		{
			var odata = int.Parse( decryptText );
			sdm.data = odata;
		}
		else if( sdm.systemType == typeof( long ) )
		{
			var odata = long.Parse( decryptText );
			sdm.data = odata;
		}
		else if( sdm.systemType == typeof( string ) )
		{
			sdm.data = decryptText;
		}
		else if( sdm.systemType == typeof( float ) )
		{
			var odata = float.Parse( decryptText );
			sdm.data = odata;
		}
		else if( sdm.systemType == typeof( double ) )
		{
			var odata = double.Parse( decryptText );
			sdm.data = odata;
		}
		else
			return ( false );
		return ( true );
	}

	/// <summary>
	/// .jsonデータを暗号化し、ZIPファイルとして保存
	/// </summary>
	private void SaveDataToZip( string fileName, byte[] srcBytes, string filePath )
	{
		// 圧縮ファイル作成
		using( FileStream fileStream = new FileStream( filePath, FileMode.Create, FileAccess.Write ) )
		{
			using( ZipOutputStream streamObj = new ZipOutputStream( fileStream ) )
			{
				// 9 is the top of SharpZipLib's 0–9 compression range.
				streamObj.SetLevel( 9 ); // 最大圧縮
				// パスワード付きの圧縮ファイルを作成
				streamObj.Password = PASS_PHRASE;

				// Zipファイルに保存するファイル名を暗号化して付ける
				ZipEntry newEntry = new ZipEntry( this.b.Encrypt_ECB( fileName ) );
				streamObj.PutNextEntry( newEntry );

				// 変換したbyteデータ書き込み
				streamObj.Write( srcBytes, 0, srcBytes.Length );

				// Close
				streamObj.Finish();
			}
		}
	}

	/// <summary>
	/// JSONファイルからロードしたデータを暗号化してZipファイルから読み込み
	/// </summary>
	private string LoadDataFromZip( string fileName, string filePath )
	{
		string jsonStr = null;
		// Opening a path that does not exist throws, rather than returning null.
		using( ZipFile zipFile = new ZipFile( filePath ) )
		{
			// パスワードに一致する場合のみ読み込めるように設定
			zipFile.Password = PASS_PHRASE;

			// 暗号化したファイル名を付けてファイルオブジェクトを取得
			ZipEntry entry = zipFile.GetEntry( this.b.Encrypt_ECB( fileName ) );
			if( entry != null )
			{
				using( Stream stream = zipFile.GetInputStream( entry ) )
				{
					using( StreamReader sr = new StreamReader( stream, Encoding.GetEncoding( "utf-8" ) ) )
					{
						jsonStr = sr.ReadToEnd();
					}
				}
			}
			// zipファイル開放
			zipFile.Close();
		}
		return jsonStr;
	}


	/// <summary>
	/// Zipファイルに入力されているファイルのBYTE配列を返す
	/// </summary>
	private byte[] LoadByteDataFromZip( string fileName, string filePath )
	{
		using( ZipFile zipFile = new ZipFile( filePath ) )
		{
			// パスワードに一致する場合のみ読み込めるように設定
			zipFile.Password = PASS_PHRASE;

			// 暗号化したファイル名を付けてファイルオブジェクトを取得
			ZipEntry entry = zipFile.GetEntry( this.b.Encrypt_ECB( fileName ) );
			if( entry != null )
			{
				// 容量が大きすぎる場合は不正データ、もしくは必要のないデータなのでここで弾く
				if( entry.Size > 10000000 )
				{
					zipFile.Close();
					return null;
				}

				// The buffer is sized to the entry's declared size, and reading repeats until Read
				// returns 0, so data arriving in several chunks is still collected in full.
				int bufferSize = (int)entry.Size;
				byte[] tmpBuffer = new byte[bufferSize];

				// MemoryStreamに読み込む
				using( Stream stream = zipFile.GetInputStream( entry ) )
				{
					using( MemoryStream outputStream = new MemoryStream() )
					{
						while( true )
						{
							int contentSize = stream.Read( tmpBuffer, 0, tmpBuffer.Length );
							if( contentSize > 0 )
							{
								outputStream.Write( tmpBuffer, 0, contentSize );
							}
							else
							{
								break;
							}
						}

						// zipファイル開放
						zipFile.Close();
						return outputStream.ToArray();
					}
				}
			}
			// zipファイル開放
			zipFile.Close();
			return null;
		}
	}
}
