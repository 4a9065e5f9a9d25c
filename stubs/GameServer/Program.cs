// Runs the stand-in for the game's servers alone: prints its URL and serves the files under data/ until stopped (Ctrl+C).
using System;
using System.Threading;

namespace GameServer
{
	public static class Program
	{
		public static void Main()
		{
			using (Server server = new Server())
			{
				Console.WriteLine("Game server stand-in: " + server.Url + " (WebSocket " + server.WebSocketUrl + "); Ctrl+C stops it.");
				ManualResetEvent stop = new ManualResetEvent(false);
				Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
				stop.WaitOne();
			}
		}
	}
}
