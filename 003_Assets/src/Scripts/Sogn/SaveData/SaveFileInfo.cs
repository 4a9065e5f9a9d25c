/*
 * Static map from save model type to base file name, filled once in the static constructor.
 * SaveDataManager uses the mapped name to salt the hash of generic saves.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// セーブデータモデルクラスごとの、ファイル名の管理クラス。
/// </summary>
public class SaveFileInfo
{
	// ========================================================================= //

	/// <summary>
	/// モデルクラスとファイル名の関連付けマップ。
	/// </summary>
	private static Dictionary<Type, string> fileName = null;

	/// <summary>
	/// 初期化。
	/// モデルクラス追加後にここを編集する。
	/// </summary>
	static SaveFileInfo()
	{
		// Only these four types are registered; a new model class must be added here to get a
		// name.
		fileName = new Dictionary<Type, string>();
		fileName.Add( typeof( SaveDataOption ),				"s_option" );
		fileName.Add( typeof( SaveDataMedal ),				"s_medal" );
		fileName.Add( typeof( SaveDataPayment ),			"s_payment" );
		fileName.Add( typeof( SaveDataTutorialFirstMission ), "s_tutomission" );
	}

	/// <summary>
	/// モデルクラスに関連付けられたファイル名を返す。
	/// </summary>
	public static string GetFileName<T>() where T : SaveDataBase
	{
		string name = string.Empty;
		// An unmapped type such as SaveDataPrevRank gets "", so its hash is computed without a
		// name.
		if( fileName.ContainsKey( typeof( T ) ) )
		{
			/* なさそうだけど、一応なかったら空文字が返る。 */
			name = fileName[typeof( T )];
		}
		return ( name );
	}
}
