// The scenes of the game as the host builds them: Unity's scene files are not written here, so "Boot" and "Title" are their root
// object with the class that the code shows that scene to hold, and each other scene is Resources/Scenes/<name>.prefab.json.
using UnityEngine;

namespace Host
{
	public static class Scenes
	{
		public static void Build(string name)
		{
			switch (name)
			{
				case "Boot": new GameObject("Boot").AddComponent<BCR_Boot>(); break;
				case "Title": new GameObject("Title").AddComponent<BCR_Title>(); break;
				default:
					Object scene = Resources.Load("Scenes/" + name);
					if (scene != null) EngineHost.InstantiateScene(scene);
					else Debug.LogWarning("Scene '" + name + "' is not built by this host");
					break;
			}
		}

		private static GameServer.Server s_Server;

		/// <summary>The stand-in for the game's servers on this machine, started with the first launch; the game's server settings point at it.</summary>
		public static GameServer.Server Server
		{
			get
			{
				if (s_Server == null) s_Server = new GameServer.Server();
				return s_Server;
			}
		}

		/// <summary>Opens the first scene ("Boot" by default) on a fresh world, as the player does at launch, with the game's servers answering from their files.</summary>
		public static void Launch(string scene = "Boot")
		{
			Server.Reset();
			GlobalDataManager.SERVER_PATH = GlobalDataManager.GAME_SERVER_PATH = GlobalDataManager.DL_SERVER_PATH = GlobalDataManager.SERVER_DOMAIN = Server.Url;
			EngineHost.Reset();
			EngineHost.SceneBuilder = Build;
			EngineHost.StartScene(scene);
		}
	}
}
