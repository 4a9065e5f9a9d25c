// Plays Unity's part for the game: Boot, a tap on the screen, then the title's login through the virtual server.
using UnityEngine;

namespace Host
{
	public static class Program
	{
		public static int Main()
		{
			Scenes.Launch();
			EngineHost.Run(0.5f);

			Debug.Log("[Host] tap");
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));

			bool loggedIn = EngineHost.RunUntil(() => Application.loadedLevelName == "Title"
				&& OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.IsLoggedIn(), 30f);

			Debug.Log("[Host] scene " + Application.loadedLevelName + ", logged in: " + loggedIn
				+ ", user id " + OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance.GetUserId());
			return loggedIn && EngineHost.Exceptions.Count == 0 ? 0 : 1;
		}
	}
}
