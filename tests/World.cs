using System;
using System.Diagnostics;
using System.Threading;
using OBMEREX.Network;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	/// <summary>A fresh game launch on the engine stand-in, as the host does it.</summary>
	public static class World
	{
		public static void Launch()
		{
			// A plain launch keeps the saved files.
			Fresh(false);
			Host.Scenes.Launch();
		}

		/// <summary>Before a launch in this test process: no store products, network task or (for a new install) saved file that an earlier
		/// test left.</summary>
		public static void Fresh(bool newInstall)
		{
			// The saved files are wiped only for a new install.
			if (newInstall) SaveTests.Wipe();
			GoogleIAB.testSkus = null;
			NetworkTaskManager.Terminate();
		}

		/// <summary>The portal program's first start on a new install (or a restart that keeps the saved files): "InitialScene", whose resident
		/// managers (the GlobalObject prefab) stay across scene loads, up to the portal title that it loads (FileBroken if a saved file is broken);
		/// returns the resident managers' object.</summary>
		public static GameObject Resident(bool wipe = true)
		{
			Fresh(wipe);
			Host.Scenes.Launch("InitialScene");
			// Waits for the first load away from InitialScene, and fails after 20 s of real time.
			Assert.True(RunUntil(() => Application.loadedLevelName != "InitialScene"));
			// One more frame after the load before the resident object is looked up.
			EngineHost.Step(1f / 30f);
			return GameObject.Find("GlobalObject(Clone)");
		}

		/// <summary>Steps frames until the condition holds, pacing them so that real I/O can finish.</summary>
		public static bool RunUntil(Func<bool> condition, float realSeconds = 20f)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				// The limit is wall-clock time, not game time, because real I/O paces the loop.
				if (watch.Elapsed.TotalSeconds > realSeconds) return false;
				EngineHost.Step(1f / 30f);
				// The sleep gives background I/O real time between frames.
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>The stand-in for the game's servers that the host starts; each launch puts back the answers of its files.</summary>
		public static GameServer.Server Server { get { return Host.Scenes.Server; } }

		/// <summary>The paths asked of the game's servers so far.</summary>
		public static string[] Asked() { return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(Server.Requests, r => r.Path)); }

		/// <summary>The text of the NGUI label at that path of the scene.</summary>
		public static string Label(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		public static BCR_LoginManager Login { get { return OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance; } }
		public static BCR_MainSystem MainSystem { get { return OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance; } }
	}
}
