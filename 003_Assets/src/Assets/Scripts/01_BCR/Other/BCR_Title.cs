/*
 * Drives the title screen: Start makes sure the main system exists, installs and enables the
 * virtual server and requests login. After a 0.2 second delay it lets the buttons act. Each of the
 * three buttons loads its scene through the scene manager with a fade, and the first accepted
 * press sets mEnd so later presses start no second load. OnGUI draws debug controls to toggle the
 * virtual server and cycle the server host.
 */
using System.Collections;
using UnityEngine;

public class BCR_Title : MonoBehaviour
{
	private bool mStart;
	private bool mEnd;

	private void Start()
	{
		BCR_MainSystem.Setup();

		// Installs and enables the virtual server here whether or not BCR_MainSystem's debug-boot
		// path already did.
		BCR_NetworkVirtualServerDatabase.Setup(OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance.gameObject);
		
		OBMEREX.Network.VirtualServer.Setup(new BCR_NetworkVirtualServer());
		OBMEREX.Network.VirtualServer.SetVirtualServer(true);
		OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.RequestLogin();

		mEnd = false;
		StartCoroutine(Coroutine_Start());
	}

	private IEnumerator Coroutine_Start()
	{
		// Until this delay passes, mStart stays false and every button handler returns without
		// loading.
		yield return new WaitForSeconds(0.2f);
		mStart = true;
	}

	private void Update()
	{
		if (mEnd)
		{
			return;
		}

		if (!mStart)
		{
			return;
		}
	}

	public void OnButtonMyPage()
	{
		if (mEnd)
		{
			return;
		}

		if (!mStart)
		{
			return;
		}

		// Set before loading so a second tap during the fade is ignored.
		mEnd = true;

		OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadLevel(BCR_SceneManager.SCENE_ID.OUTGAME, BCR_SceneManager.SCENE_ANIM_TYPE.FADE);
	}

	public void OnButtonTPS()
	{
		if (mEnd)
		{
			return;
		}

		if (!mStart)
		{
			return;
		}

		mEnd = true;

		OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadLevel(
			BCR_SceneManager.SCENE_ID.INGAME_TPS, BCR_SceneManager.SCENE_ANIM_TYPE.FADE);
	}

	public void OnButtonGvG()
	{
		if (mEnd)
		{
			return;
		}

		if (!mStart)
		{
			return;
		}

		mEnd = true;

		OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadLevel(
			BCR_SceneManager.SCENE_ID.INGAME_GVG, BCR_SceneManager.SCENE_ANIM_TYPE.FADE);
	}
	
	private void OnGUI()
	{
		Color c_cheat = new Color(1, 0.7f, 0.7f);

		GUI.color = c_cheat;
		if (GUILayout.Button("VirtualSever[" + OBMEREX.Network.VirtualServer.GetVirtualServer() + "]"))
		{
			OBMEREX.Network.VirtualServer.SetVirtualServer(!OBMEREX.Network.VirtualServer.GetVirtualServer());
		}

		BCR_LoginManager.HOST host = OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.GetHostType();
		GUILayout.BeginHorizontal();
		GUI.color = Color.white;
		GUILayout.Box("Server Host[" + host + "]");

		GUI.color = c_cheat;
		if (GUILayout.Button("ChangeHost"))
		{
			// 更新対象.
			BCR_LoginManager.HOST next = BCR_LoginManager.HOST.UNSTABLE;
			// Cycles UNSTABLE to TESTING to STABLE; STABLE or any other host matches no case and
			// keeps the default, so the next press returns to UNSTABLE.
			switch (host)
			{
				case BCR_LoginManager.HOST.UNSTABLE:
					next = BCR_LoginManager.HOST.TESTING;
					break;
				case BCR_LoginManager.HOST.TESTING:
					next = BCR_LoginManager.HOST.STABLE;
					break;
			}

			OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.ChangeHost(next);
		}
		GUILayout.EndHorizontal();
	}
}
