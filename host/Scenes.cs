// The scenes of the game as the host builds them: Unity's scene files are not written here, so each scene is its root object
// with the class that the code shows that scene to hold.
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
				case "TPS": Object.Instantiate(Resources.Load("Scenes/TPS")); break;
				case "TPSSystem": Object.Instantiate(Resources.Load("Scenes/TPSSystem")); break;
				case "OutGame": Object.Instantiate(Resources.Load("Scenes/OutGame")); break;
				case "PortalTitle": Object.Instantiate(Resources.Load("Scenes/PortalTitle")); break;
				case "GameMenu": Object.Instantiate(Resources.Load("Scenes/GameMenu")); break;
				default: Debug.LogWarning("Scene '" + name + "' is not built by this host"); break;
			}
		}

		/// <summary>Opens the scene "Boot" on a fresh world, as the player does at launch.</summary>
		public static void Launch()
		{
			EngineHost.Reset();
			EngineHost.SceneBuilder = Build;
			EngineHost.StartScene("Boot");
		}
	}
}
