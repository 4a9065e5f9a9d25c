/*
 * Tests the HTTP API client against the test server. A request is queued through
 * CommunicationManager.Send, and Wait drives ApiProcess.Process for the same process as a
 * coroutine on the manager. The server's scripted answer for each path decides the outcome.
 * TapErrorDialog handles the error dialog that failures open, and the tests then read the
 * ApiProcess flags and codes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using BlowFishCS;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class NetworkApiTests
	{
		/// <summary>The resident API client, as the portal title leaves it (its dialogs open on the title's anchor).</summary>
		internal static CommunicationManager Boot() { return World.Resident().GetComponent<CommunicationManager>(); }

		/// <summary>Runs the screen's wait for the process as a coroutine; returns a check that it has ended.</summary>
		private static Func<bool> Wait(CommunicationManager manager, ApiProcess api, CONNECTION_PROCESS process, DialogManager.DialogEventCallback callback = null)
		{
			// Both the coroutine and the returned check capture this flag, so the check turns true
			// only after Process has finished.
			bool done = false;
			manager.StartCoroutine(Run());
			IEnumerator Run() { yield return api.Process(process, callback); done = true; }
			return () => done;
		}

		/// <summary>Waits for the API's error dialog, taps one of its buttons (0: retry, 1: close) and returns its message once it has closed;
		/// the server answers the path (if any) from its files again before the tap.</summary>
		private static string TapErrorDialog(int button, string path = null)
		{
			DialogManager dialog = null;
			// The dialog must both exist and accept input before a tap can take effect.
			Assert.True(World.RunUntil(() => (dialog = UnityEngine.Object.FindObjectOfType<DialogManager>()) != null && dialog.enableInput));
			if (path != null) World.Server.Answer(path, null);
			// Read before the tap, since the dialog is destroyed once it closes.
			string message = dialog.mainMessage.text;
			UICamera.Notify(dialog.GetComponentsInChildren<DialogInputHandler>()[button].gameObject, "OnClick", null);
			// Unity's null comparison turns true once the dialog object is destroyed.
			Assert.True(World.RunUntil(() => dialog == null));
			return message;
		}

		[Fact]
		public void ApiRequestGoesOutAndItsEncryptedAnswerIsParsed()
		{
			{
				CommunicationManager manager = Boot();
				World.Server.Answer("api/client/ver", "{\"status_detail_code\":2000,\"res_ver\":15,\"app_ver\":3}");
				ApiProcess api = new ApiProcess();
				manager.Send.ResourceVersionProcess();

				Assert.True(World.RunUntil(Wait(manager, api, CONNECTION_PROCESS.RESOURCE_VERSION_PROCESS)));
				// A status_detail_code of 2000 is reported as the error code without setting
				// isError. The app version from the answer reaches GlobalDataManager, and the
				// process slot returns to NONE.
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
			{
				CommunicationManager manager = Boot();
				World.Server.Answer("api/tutorial/set", 500);
				ApiProcess api = new ApiProcess();
				manager.Send.TutorialSetProcess(5);
				Func<bool> done = Wait(manager, api, CONNECTION_PROCESS.TUTORIAL_SET_PROCESS);

				// The server's 500 shows as code 99999. The path is answered from files again
				// before Retry is tapped, so the repeated request succeeds.
				Assert.StartsWith("99999 : ", TapErrorDialog(0, "api/tutorial/set"));
				Assert.True(World.RunUntil(done));
				Assert.False(api.isError);
				Assert.False(api.isGiveUp);
				List<GameServer.Server.Request> sent = World.Server.Requests.Where(r => r.Path == "api/tutorial/set").ToList();
				List<string> bodies = sent.Select(r => r.Body).ToList(), transactions = sent.Select(r => r.Headers["api-transaction-id"]).ToList();
				Assert.Equal(2, bodies.Count);
				Assert.NotNull(transactions[0]);
				// Both sends carry the same api-transaction-id header.
				Assert.Equal(transactions[0], transactions[1]);
				// The body is the URL-encoded form field c. Blowfish CBC decryption followed by
				// Base64 decoding gives back the JSON request.
				string c = WebUtility.UrlDecode(bodies[1].Substring("c=".Length));
				Assert.Equal("{\"tutorial_id\":5}", JSONThread.Decode64String(new BlowFish("BLOWFISH_KEY_PLACEHOLDER").Decrypt_CBC(c)));
			}
		}

		[Fact]
		public void NoNetworkAndATimeOutEachOpenTheErrorDialogAndClosingItGivesUp()
		{
			{
				CommunicationManager manager = Boot();
				World.Server.Answer("api/mission/list", 0);
				ApiProcess api = new ApiProcess();
				int closedWith = -1;
				manager.Send.MissionListProcess();
				Func<bool> done = Wait(manager, api, CONNECTION_PROCESS.MISSION_LIST_PROCESS, Closed);
				IEnumerator Closed(int button) { closedWith = button; yield break; }
				// Reachability is cut after the request is queued, so the dialog shows 99997 and
				// Retry is tapped. It is restored in finally so later tests see a network.
				Application.internetReachability = NetworkReachability.NotReachable;
				try { Assert.StartsWith("99997 : ", TapErrorDialog(0)); }
				finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

				// Twenty seconds of engine time let the retried request run into the time-out
				// dialog with code 99996.
				EngineHost.Run(20f);
				// Button 1 closes the dialog: the process gives up with isError and isGiveUp set,
				// and the callback passed to Wait receives 1.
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
