/*
 * Tests WebSocketManager with a task written like the game's tasks. Connected initializes the
 * manager, opens a connection to the test server, waits for it and adds a UserGetTask. Afterwards
 * it waits up to 10 s more for a connection, then closes and terminates even when the test fails.
 * Frames pumps WebSocketManager.Update once a frame, which the manager needs in order to send and
 * receive. World.Server.SocketAnswer scripts the server's reply to each request, covering dropped
 * connections, error answers and time-outs.
 */
using System;
using System.Linq;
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
	public class NetworkSocketTests
	{
		/// <summary>A task as the game's WebSocket tasks are written: sends its request on start, reads its answer when done.</summary>
		private class UserGetTask : WsTaskBase
		{
			/// <summary>
			/// Stays null until Done runs with a parsed response.
			/// </summary>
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
			// The e_id is copied from the request's JSON so the reply matches the task that sent
			// it; a request without an e_id gets an empty id.
			return "{\"response\":" + response + ",\"e_name\":\"user/get\",\"e_id\":" + Regex.Match(request, "\"e_id\":(\\d+)").Groups[1].Value + "}";
		}

		/// <summary>Opens the connection to the game's WebSocket server, runs the test with a task added, and closes the connection again.</summary>
		private static void Connected(Action<UserGetTask> test)
		{
			WebSocketManager.Initialize();
			WebSocketManager.OpenConnection(World.Server.WebSocketUrl);
			try
			{
				Assert.True(Frames(WebSocketManager.HasConnection));
				test((UserGetTask)WebSocketManager.AddTask(new UserGetTask()));
			}
			finally
			{
				// Gives a connection dropped by the test up to 10 s to come back before closing;
				// the result is not checked.
				Frames(WebSocketManager.HasConnection);
				WebSocketManager.CloseConnection();
				WebSocketManager.Terminate();
			}
		}

		private static bool Frames(Func<bool> condition)
		{
			// Stops after 10 s of engine time at most.
			return World.RunUntil(() => { WebSocketManager.Update(); return condition(); }, 10f);
		}

		[Fact]
		public void RequestGoesToTheServerAndItsAnswerIsParsed()
		{
			{
				World.Launch();
				// This id appears as uid in the request sent below.
				RequestSetting.SetUserId(745848587);
				Connected(task =>
				{
					Assert.True(Frames(() => task.answer != null));
					string request = World.Server.Requests.First(r => r.Path == "ws/user/get").Body;
					Assert.Contains("\"e_name\":\"user/get\"", request);
					Assert.Contains("\"uid\":745848587", request);
					Assert.Contains("\"mb_id\":7", request);
					// The value 2 comes from the server's answer read from its files.
					Assert.Equal(2, task.answer.compress);
				});
			}
		}

		[Fact]
		public void ADroppedConnectionOpensAgainAndTheUnansweredRequestIsSentAgain()
		{
			{
				World.Launch();
				int requests = 0;
				// The first request gets no answer (null); later ones get the answer from the
				// server's files.
				World.Server.SocketAnswer = text => ++requests == 1 ? null : World.Server.SocketFromFiles("user/get", text);
				Connected(task =>
				{
					// Update returning false together with exactly one request seen marks the
					// dropped connection.
					Assert.True(World.RunUntil(() => !WebSocketManager.Update() && requests == 1));
					Assert.False(WebSocketManager.HasConnection());
					Assert.True(Frames(() => task.answer != null));
					Assert.True(requests >= 2);
					// The request was sent again after reconnecting, yet the task holds exactly
					// one response text.
					Assert.Equal(1, task.GetResponseTextCount());
				});
			}
		}

		[Fact]
		public void AConnectionTerminatedOpensAgainAfterTheNextInitialize()
		{
			World.Launch();
			WebSocketManager.Initialize();
			WebSocketManager.OpenConnection(World.Server.WebSocketUrl);
			Assert.True(Frames(WebSocketManager.HasConnection));
			// Terminate succeeds on a live connection. Connected then starts again from Initialize
			// and must connect and get the answer.
			Assert.True(WebSocketManager.Terminate());
			Connected(task => Assert.True(Frames(() => task.answer != null)));
		}

		[Fact]
		public void AnErrorAnswerOrNoAnswerAfterTheRetriesEndsTheTaskInError()
		{
			{
				World.Launch();
				int requests = 0;
				// The first request gets an SV503 error answer; each later one gets an empty
				// reply.
				World.Server.SocketAnswer = text => ++requests == 1 ? Answer(text, "{\"error\":\"SV503\"}") : "";
				Connected(task =>
				{
					Assert.True(Frames(task.IsError));
					Assert.Null(task.answer);
					// 503 is the numeric part of SV503.
					Assert.Equal(503, task.GetErrorCodeNumber());

					UserGetTask unanswered = (UserGetTask)WebSocketManager.AddTask(new UserGetTask());
					// With only empty replies, the task ends in a time-out with code TO000 within
					// 30 s of engine time.
					Assert.True(World.RunUntil(() => { WebSocketManager.Update(); return unanswered.IsError(); }, 30f));
					Assert.Equal("TO000", unanswered.GetError().GetCode());
					// One request for the first task plus four sends of the unanswered one,
					// retries included, make 5.
					Assert.Equal(5, requests);
				});
			}
		}
	}
}
