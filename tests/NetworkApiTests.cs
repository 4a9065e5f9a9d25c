using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using System.Text;
using BlowFishCS;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>A stand-in for the game's API server on this machine, where the game server setting points while it runs:
	/// answers each request with the status and text that the handler returns (status 0: no answer).</summary>
	public sealed class NetworkHttpServer : IDisposable
	{
		private readonly HttpListener listener = new HttpListener();
		private readonly string setting = GlobalDataManager.GAME_SERVER_PATH;
		public readonly string Url;
		public Func<HttpListenerRequest, string, (int, string)> Answer;

		public NetworkHttpServer()
		{
			Url = World.Listen(listener);
			GlobalDataManager.GAME_SERVER_PATH = Url;
			System.Threading.Tasks.Task.Run(Loop);
		}

		private async System.Threading.Tasks.Task Loop()
		{
			while (listener.IsListening)
			{
				HttpListenerContext ctx;
				try { ctx = await listener.GetContextAsync(); } catch { return; }
				string body = new System.IO.StreamReader(ctx.Request.InputStream).ReadToEnd();
				(int status, string text) = Answer(ctx.Request, body);
				if (status == 0) continue;
				ctx.Response.StatusCode = status;
				byte[] bytes = Encoding.UTF8.GetBytes(text);
				ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
				ctx.Response.Close();
			}
		}

		/// <summary>The game's answer form: Base64 of the JSON, Blowfish-CBC encrypted with the API key.</summary>
		public static string Encrypt(string json)
		{
			return new BlowFish("BLOWFISH_KEY_PLACEHOLDER").Encrypt_CBC(Convert.ToBase64String(Encoding.UTF8.GetBytes(json)));
		}

		public void Dispose() { listener.Close(); GlobalDataManager.GAME_SERVER_PATH = setting; }
	}

	public class NetworkApiTests
	{
		internal static CommunicationManager Boot()
		{
			World.Launch();
			GameObject global = new GameObject("GlobalObject");
			global.AddComponent<GlobalDataManager>();
			global.AddComponent<SaveDataManager>();
			global.AddComponent<PlayerDataManager>();
			global.AddComponent<ErrorManager>();
			global.AddComponent<MessageDataManager>();
			CommunicationManager manager = global.AddComponent<CommunicationManager>();
			GlobalDataManager.Instance.SetDialogObject(new GameObject("DialogAnchor"));
			EngineHost.Step(1f / 30f);
			return manager;
		}

		/// <summary>Runs the screen's wait for the process as a coroutine; returns a check that it has ended.</summary>
		private static Func<bool> Wait(CommunicationManager manager, ApiProcess api, CONNECTION_PROCESS process, DialogManager.DialogEventCallback callback = null)
		{
			bool done = false;
			manager.StartCoroutine(Run());
			IEnumerator Run() { yield return api.Process(process, callback); done = true; }
			return () => done;
		}

		/// <summary>Waits for the API's error dialog, taps one of its buttons (0: retry, 1: close) and returns its message once it has closed.</summary>
		private static string TapErrorDialog(int button)
		{
			DialogManager dialog = null;
			Assert.True(World.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<DialogManager>()) != null && dialog.enableInput));
			string message = dialog.mainMessage.text;
			UICamera.Notify(dialog.GetComponentsInChildren<DialogInputHandler>()[button].gameObject, "OnClick", null);
			Assert.True(World.RunUntil(() => dialog == null));
			return message;
		}

		[Fact]
		public void ApiRequestGoesOutAndItsEncryptedAnswerIsParsed()
		{
			using (NetworkHttpServer server = new NetworkHttpServer())
			{
				server.Answer = (req, body) => (200, NetworkHttpServer.Encrypt("{\"status_detail_code\":2000,\"res_ver\":15,\"app_ver\":3}"));
				CommunicationManager manager = Boot();
				ApiProcess api = new ApiProcess();
				manager.Send.ResourceVersionProcess();

				Assert.True(World.RunUntil(Wait(manager, api, CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS)));
				Assert.False(api.isError);
				Assert.Equal(2000, api.errorCode);
				Assert.Equal(3, GlobalDataManager.Instance.GetServerAppVersion());
				Assert.Equal(CONNECTION_PROCESS.NONE, manager.connection_process);
				Assert.Empty(EngineHost.Exceptions);
			}
		}

		[Fact]
		public void ServerErrorOpensTheErrorDialogAndRetrySendsTheSameRequestAgain()
		{
			using (NetworkHttpServer server = new NetworkHttpServer())
			{
				List<string> bodies = new List<string>(), transactions = new List<string>();
				server.Answer = (req, body) =>
				{
					bodies.Add(body);
					transactions.Add(req.Headers["api-transaction-id"]);
					return bodies.Count == 1 ? (500, "") : (200, NetworkHttpServer.Encrypt("{\"status_detail_code\":2000}"));
				};
				CommunicationManager manager = Boot();
				ApiProcess api = new ApiProcess();
				manager.Send.TutorialSetProcess(5);
				Func<bool> done = Wait(manager, api, CONNECTION_PROCESS.TUTORIAL_SET_PROCESS);

				Assert.StartsWith("99999 : ", TapErrorDialog(0));
				Assert.True(World.RunUntil(done));
				Assert.False(api.isError);
				Assert.False(api.isGiveUp);
				Assert.Equal(2, bodies.Count);
				Assert.NotNull(transactions[0]);
				Assert.Equal(transactions[0], transactions[1]);
				string c = WebUtility.UrlDecode(bodies[1].Substring("c=".Length));
				Assert.Equal("{\"tutorial_id\":5}", JSONThread.Decode64String(new BlowFish("BLOWFISH_KEY_PLACEHOLDER").Decrypt_CBC(c)));
			}
		}

		[Fact]
		public void NoNetworkAndATimeOutEachOpenTheErrorDialogAndClosingItGivesUp()
		{
			using (NetworkHttpServer server = new NetworkHttpServer())
			{
				server.Answer = (req, body) => (0, null);
				CommunicationManager manager = Boot();
				ApiProcess api = new ApiProcess();
				int closedWith = -1;
				manager.Send.MissionListProcess();
				Func<bool> done = Wait(manager, api, CONNECTION_PROCESS.MISSION_LIST_PROCESS, Closed);
				IEnumerator Closed(int button) { closedWith = button; yield break; }
				Application.internetReachability = NetworkReachability.NotReachable;
				try { Assert.StartsWith("99997 : ", TapErrorDialog(0)); }
				finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

				EngineHost.Run(20f);
				Assert.StartsWith("99996 : ", TapErrorDialog(1));
				Assert.True(World.RunUntil(done));
				Assert.True(api.isError);
				Assert.True(api.isGiveUp);
				Assert.Equal(99996, api.errorCode);
				Assert.Equal(1, closedWith);
			}
		}
	}
}
