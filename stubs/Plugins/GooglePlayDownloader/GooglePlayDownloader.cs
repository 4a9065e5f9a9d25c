// Stand-in for Google's GooglePlayDownloader (the Play Store expansion file plugin, not served): the expansion folder is a folder under persistentDataPath, and with no Play Store on this machine a fetch downloads nothing.
using System.IO;
using UnityEngine;

public partial class GooglePlayDownloader
{
	public static string GetExpansionFilePath()
	{
		return Path.Combine(Application.persistentDataPath, "obb");
	}

	public static string GetMainOBBPath(string expansionFilePath)
	{
		if (expansionFilePath == null || !Directory.Exists(expansionFilePath))
		{
			return null;
		}
		string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
		return files.Length > 0 ? files[0] : null;
	}

	public static void FetchOBB()
	{
	}
}
