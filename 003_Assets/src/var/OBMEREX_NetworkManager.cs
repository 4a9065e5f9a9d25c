/*
 * A Unity singleton that sets up the HTTP layer once, updates it and the network task manager
 * every frame, and shuts both down on Terminate. It also holds the RC4 common key, the temporary
 * session id and the SHA-1 hash key, which are set in the inspector. Its debug GUI shows task
 * counts.
 */
using UnityEngine;

using static OBMEREX.Security.Cryptography;
using OBMEREX.Network;
using OBMEREX.Network.Task;

using LitJson;

public class OBMEREX_NetworkManager : OBMEREX_SingletonMonoBehaviour<OBMEREX_NetworkManager>
{
	[SerializeField]
	private string	RC4_COMMON_KEY		= string.Empty;
	[SerializeField]
	private string	TEMP_SESSION_ID		= string.Empty;
	[SerializeField]
	private string	SHA1_HASH_KEY		= string.Empty;

	private static bool	mInitialized	= false;

	protected override void Initialize()
	{
		// The guard is static, so a second instance does not set up the HTTP layer again.
		if( mInitialized )
		{
			return;
		}

		// The RC4 key is set before HttpConnection is initialised and told to encrypt requests.
		OBMEREX.Security.Cryptography.RC4.SetCommonKey( GetRC4_COMMON_KEY() );

		// http接続
		HttpConnection.Initialize();
		HttpConnection.SetRC4CryptoForRequest( true );
		HttpConnection.SetDebugLogEnabled( true );

		mInitialized	= true;
	}


	public bool Terminate()
	{
		if( !mInitialized )
		{
			return true;
		}

		// タスクマネージャー
		NetworkTaskManager.Terminate();

		// http接続
		HttpConnection.Terminate();

		mInitialized	= false;
		return true;
	}

	/// <summary>
	/// Does nothing until Initialize has run. Connections are updated before the task manager, so
	/// tasks see the connection state from this frame.
	/// </summary>
	void Update()
	{
		if( !mInitialized )
		{
			return;
		}

		// http接続
		HttpConnection.Update();

		// タスクマネージャー
		NetworkTaskManager.UpdateTask();
	}

	/// <summary>
	/// Drops tasks only; the HTTP layer and the initialised flag are left unchanged.
	/// </summary>
	public void Clear()
	{
		// タスクマネージャー
		NetworkTaskManager.Terminate();
	}

	public string GetRC4_COMMON_KEY()
	{
		// Reads through the singleton Instance rather than this object, so the value comes from
		// whichever instance is registered.
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_NetworkManager>.Instance.RC4_COMMON_KEY;
	}

	public string GetTEMP_SESSION_ID()
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_NetworkManager>.Instance.TEMP_SESSION_ID;
	}

	public string GetSHA1_HASH_KEY()
	{
		return OBMEREX_SingletonMonoBehaviour<OBMEREX_NetworkManager>.Instance.SHA1_HASH_KEY;
	}

	protected override void OnDebugGUI()
	{
		GUILayout.Box( "Task All Num "			+ NetworkTaskManager.GetTaskNum() );
		GUILayout.Box( "Task Doing Num "		+ NetworkTaskManager.GetTaskNum_Doing() );
		GUILayout.Box( "Task Error Num "		+ NetworkTaskManager.GetTaskNum_Error() );
		GUILayout.Box( "Task Abort Num "		+ NetworkTaskManager.GetTaskNum_Abort() );
	}
}
