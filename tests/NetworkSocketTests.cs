using System;
using System.Net;
using System.Net.WebSockets;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using OBMEREX.Network;
using OBMEREX.Network.WebSocketParam;
using OBMEREX.Network.WsTask;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A stand-in WebSocket server on this machine: answers each text message with what the handler returns (null: closes the socket, empty: no answer).</summary>
	public sealed class NetworkSocketServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		public readonly string Url;
		public Func<string, string> Answer;

		public NetworkSocketServer()
		{
			Url = "ws" + World.Listen(listener).Substring("http".Length);
			System.Threading.Tasks.Task.Run(Loop);
		}

		private async System.Threading.Tasks.Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); } catch { return; }
				WebSocket socket = (await ctx.AcceptWebSocketAsync(null)).WebSocket;
				byte[] buffer = new byte[4096];
				while (socket.State == WebSocketState.Open)
				{
					WebSocketReceiveResult got = await socket.ReceiveAsync(new ArraySegment<byte>(buffer), CancellationToken.None);
					if (got.MessageType == WebSocketMessageType.Close) break;
					string answer = Answer(Encoding.UTF8.GetString(buffer, 0, got.Count));
					if (answer == null) { await socket.CloseAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None); break; }
					if (answer.Length == 0) continue;
					await socket.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(answer)), WebSocketMessageType.Text, true, CancellationToken.None);
				}
				socket.Dispose();
			}
		}

		public void Dispose() { listener.Close(); }
	}

	public class NetworkSocketTests
	{
		/// <summary>A task as the game's WebSocket tasks are written: sends its request on start, reads its answer when done.</summary>
		private class UserGetTask : WsTaskBase
		{
			public WsResponseParamMBID answer;
			public override string GetEventName() { return "user/get"; }
			public override bool Start()
			{
				// WsTaskBase.SendMessage is internal to the game's assembly, where its tasks live
				MethodInfo send = typeof(WsTaskBase).GetMethod("SendMessage", BindingFlags.Instance | BindingFlags.NonPublic);
				return (bool)send.Invoke(this, new object[] { new WsRequestParamMBID { mb_id = 7 } });
			}
			public override bool Done() { answer = GetResponse<WsResponseParamMBID>(); return true; }
		}

		/// <summary>The server's answer to a request, in the form the client reads: the response first, then the request's event name and id.</summary>
		private static string Answer(string request, string response)
		{
			return "{\"response\":" + response + ",\"e_name\":\"user/get\",\"e_id\":" + Regex.Match(request, "\"e_id\":(\\d+)").Groups[1].Value + "}";
		}

		/// <summary>Opens the connection, runs the test with a task added, and closes the connection again.</summary>
		private static void Connected(NetworkSocketServer server, Action<UserGetTask> test)
		{
			World.Launch();
			WebSocketManager.Initialize();
			WebSocketManager.OpenConnection(server.Url);
			try
			{
				Assert.True(Frames(WebSocketManager.HasConnection));
				test((UserGetTask)WebSocketManager.AddTask(new UserGetTask()));
			}
			finally
			{
				Frames(WebSocketManager.HasConnection);
				WebSocketManager.CloseConnection();
				WebSocketManager.Terminate();
			}
		}

		private static bool Frames(Func<bool> condition)
		{
			return World.RunUntil(() => { WebSocketManager.Update(); return condition(); }, 10f);
		}

		[Fact]
		public void RequestGoesToTheServerAndItsAnswerIsParsed()
		{
			using (NetworkSocketServer server = new NetworkSocketServer())
			{
				string request = null;
				server.Answer = text => Answer(request = text, "{\"error\":\"0\",\"mb_id\":7,\"compress\":2}");
				RequestSetting.SetUserId(745848587);
				Connected(server, task =>
				{
					Assert.True(Frames(() => task.answer != null));
					Assert.Contains("\"e_name\":\"user/get\"", request);
					Assert.Contains("\"uid\":745848587", request);
					Assert.Contains("\"mb_id\":7", request);
					Assert.Equal(2, task.answer.compress);
				});
			}
		}

		[Fact]
		public void ADroppedConnectionOpensAgainAndTheUnansweredRequestIsSentAgain()
		{
			using (NetworkSocketServer server = new NetworkSocketServer())
			{
				int requests = 0;
				server.Answer = text => ++requests == 1 ? null : Answer(text, "{\"error\":\"0\",\"mb_id\":7,\"compress\":0}");
				Connected(server, task =>
				{
					Assert.True(World.RunUntil(() => !WebSocketManager.Update() && requests == 1));
					Assert.False(WebSocketManager.HasConnection());
					Assert.True(Frames(() => task.answer != null));
					Assert.True(requests >= 2);
					Assert.Equal(1, task.GetResponseTextCount());
				});
			}
		}

		[Fact]
		public void AnErrorAnswerOrNoAnswerAfterTheRetriesEndsTheTaskInError()
		{
			using (NetworkSocketServer server = new NetworkSocketServer())
			{
				int requests = 0;
				server.Answer = text => ++requests == 1 ? Answer(text, "{\"error\":\"SV503\"}") : "";
				Connected(server, task =>
				{
					Assert.True(Frames(task.IsError));
					Assert.Null(task.answer);
					Assert.Equal(503, task.GetErrorCodeNumber());

					UserGetTask unanswered = (UserGetTask)WebSocketManager.AddTask(new UserGetTask());
					Assert.True(World.RunUntil(() => { WebSocketManager.Update(); return unanswered.IsError(); }, 30f));
					Assert.Equal("TO000", unanswered.GetError().GetCode());
					Assert.Equal(5, requests);
				});
			}
		}
	}
}
