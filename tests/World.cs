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
			NetworkTaskManager.Terminate();
			Host.Scenes.Launch();
		}

		/// <summary>Steps frames until the condition holds, pacing them so that real I/O can finish.</summary>
		public static bool RunUntil(Func<bool> condition, float realSeconds = 20f)
		{
			Stopwatch watch = Stopwatch.StartNew();
			while (!condition())
			{
				if (watch.Elapsed.TotalSeconds > realSeconds) return false;
				EngineHost.Step(1f / 30f);
				Thread.Sleep(1);
			}
			return true;
		}

		/// <summary>Starts the listener of a stand-in server on a free loopback port; returns its "http://127.0.0.1:port/".</summary>
		public static string Listen(System.Net.HttpListener listener)
		{
			System.Net.Sockets.TcpListener probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			probe.Start();
			string url = "http://127.0.0.1:" + ((System.Net.IPEndPoint)probe.LocalEndpoint).Port + "/";
			probe.Stop();
			listener.Prefixes.Add(url);
			listener.Start();
			return url;
		}

		public static BCR_LoginManager Login { get { return OBMEREX_SingletonMonoBehaviour<BCR_LoginManager>.Instance; } }
		public static BCR_MainSystem MainSystem { get { return OBMEREX_SingletonMonoBehaviour<BCR_MainSystem>.Instance; } }
	}
}
