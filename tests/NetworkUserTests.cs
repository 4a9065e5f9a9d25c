/*
 * Tests login, session start, server data parsing, the network retry popup, connection options and
 * the password string encrypter. The login tests load the Title scene and wait for World.Login to
 * report a login before doing anything else. The data tests feed JSON to PlayerDataManager and
 * read it back through its getters.
 */
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using BCR.Network.Task;
using OBMEREX.Network;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class NetworkUserTests
	{
		[Fact]
		public void StartSessionAfterTheLoginReadsTheLoggedInUsersDataAndTasksAddedTogetherConnectOneAtATime()
		{
			World.Launch();
			EngineHost.Step(1f / 30f);
			Application.LoadLevel("Title");
			Assert.True(World.RunUntil(() => World.Login.IsLoggedIn()));

			TaskStartSession.HttpResponseParam session = null;
			int answered = 0, most = 0;
			// Two tasks are queued together: the first keeps its response, the second only counts
			// its answer.
			NetworkTaskManager.AddTask(new TaskStartSession(res => session = (TaskStartSession.HttpResponseParam)res, code => { }));
			NetworkTaskManager.AddTask(new TaskStartSession(res => answered++, code => { }));
			// Keeps the highest number of enabled tasks seen on any frame; 1 shows that the second
			// task waited for the first.
			Assert.True(World.RunUntil(() => { most = System.Math.Max(most, NetworkTaskManager.GetTaskNum_Enable()); return session != null && answered == 1; }));
			Assert.Equal(1, most);
			// The virtual server's stored data for the logged-in user. The session answer must
			// carry its ticket_max and rank, while cash reads 1000.
			UserStatus kept = OBMEREX_SingletonMonoBehaviour<BCR_NetworkVirtualServerDatabase>.Instance.GetUserData(745848587).status;
			Assert.Equal(1000, session.udata.status.cash);
			Assert.Equal(kept.ticket_max, session.udata.status.ticket_max);
			Assert.Equal(kept.rank, session.udata.status.rank);
		}

		[Fact]
		public void AFailedLoginDoesNotUndoTheNextLogin()
		{
			World.Launch();
			EngineHost.Step(1f / 30f);
			Application.LoadLevel("Title");
			Assert.True(World.RunUntil(() => World.Login.IsLoggedIn()));
			// the title's switch to the real login host, here the stand-in server, which does not speak https
			Inspector.Set(World.Login, "HOST_LIST", new System.Collections.Generic.List<string> { new System.Uri(World.Server.Url).Authority });
			World.Login.ChangeHost(BCR_LoginManager.HOST.UNSTABLE);
			// With the virtual server off, the login goes over the network to that host and fails.
			VirtualServer.SetVirtualServer(false);
			World.Login.RequestLogin();
			// Waits for the attempt to end, then checks that it left the manager logged out.
			Assert.True(World.RunUntil(() => !World.Login.IsLoggingIn()));
			Assert.False(World.Login.IsLoggedIn());

			// Back on the virtual server, a second login must succeed within 5 s of engine time
			// despite the failed one.
			VirtualServer.SetVirtualServer(true);
			World.Login.RequestLogin();
			Assert.True(World.RunUntil(() => World.Login.IsLoggedIn(), 5f));
		}

		[Fact]
		public void SocialServerDataIsReadFromItsJson()
		{
			{
				CommunicationManager manager = NetworkApiTests.Boot();
				World.Server.Answer("api/user/boot", "{\"status_detail_code\":2000,\"homebanner_list\":[{\"img_id\":4,\"type\":2,\"url_ja\":\"event\"}]}");
				manager.Send.UserBootProcess();
				// The process slot returning to NONE marks the boot answer as handled.
				Assert.True(World.RunUntil(() => manager.connection_process == CONNECTION_PROCESS.NONE));
			}
			PlayerDataManager player = PlayerDataManager.Instance;
			HomeBannerData banner = Assert.Single(player.GetHomeBannerDataList());
			// Banner type 2 maps to TO_MISSION. The image URL is built on SERVER_DOMAIN with
			// img_id as a query parameter.
			Assert.Equal(WEB_BANNER_TYPE.TO_MISSION, banner.type);
			Assert.StartsWith(GlobalDataManager.SERVER_DOMAIN, banner.imgURL);
			Assert.Contains("img_id=4&", banner.imgURL);

			player.LoginBonusDataManagerUpdate(new JSONObject("{\"name\":\"spring\",\"date_start\":\"2020-04-01 00:00:00\",\"date_end\":\"2020-04-30 00:00:00\"," +
				"\"cnt\":3,\"sheet\":1,\"item\":[{\"stamp\":1,\"item_type\":2,\"item_id\":5}]}"));
			LoginBonusData bonus = player.GetLoginBonusData();
			Assert.Equal(3, bonus.cnt);
			// The date_end text is parsed into a DateTime.
			Assert.Equal(new System.DateTime(2020, 4, 30), bonus.dt_date_end);
			Assert.Equal(5, Assert.Single(bonus.item).item_id);

			// The second array element is not an object, so its slot in the news array stays null.
			player.NewsDataManagerUpdate(new JSONObject("[{\"news_id\":8,\"type\":1,\"url_ja_ios\":\"a\",\"url_ja_android\":\"b\",\"date_start\":\"2020-01-01\",\"date_end\":\"2020-02-01\"},0]"));
			NewsoData[] news = player.GetNewsDataList();
			Assert.Equal(8, news[0].news_id);
			Assert.Equal("b", news[0].url_ja_android);
			Assert.Null(news[1]);

			// A null name clears the login bonus data.
			player.LoginBonusDataManagerUpdate(new JSONObject("{\"name\":null}"));
			Assert.Null(player.GetLoginBonusData());
		}

		[Fact]
		public void RetryPopupWaitsForTheNetworkAndConnectionOptionsLoadTheSavedSettings()
		{
			{
				CommunicationManager manager = NetworkApiTests.Boot();
				World.Server.Answer("api/shop/list", 0);
				Evac_PopupWindowCommunicationManager popups = manager.popupWindowRoot.GetComponent<Evac_PopupWindowCommunicationManager>();
				// With no network when the shop list is requested, a general popup with code 5428
				// and a retry button opens. For a second of engine time the request is not sent.
				Application.internetReachability = NetworkReachability.NotReachable;
				try
				{
					manager.Send.Payment_ShopListProcess();
					Evac_PopupWindowGeneral popup = null;
					Assert.True(World.RunUntil(() => (popup = popups.GetComponentInChildren<Evac_PopupWindowGeneral>()) != null));
					Assert.StartsWith("5428 : ", popup.messageLabel.text);
					Assert.Equal("リトライ", popup.buttonLabel[0].text);
					EngineHost.Run(1f);
					Assert.DoesNotContain("api/shop/list", World.Asked());

					Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
					// Once reachability is back, the OK button retries: the request goes out and
					// the popup manager closes.
					UICamera.Notify(popup.transform.Find("ButtonOK").gameObject, "OnClick", null);
					Assert.True(World.RunUntil(() => World.Asked().Contains("api/shop/list")));
					Assert.False(popups.isOpen);
				}
				finally { Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; }

				// This saved version is what ConnectOptionManager must load.
				PlayerDataManager.Instance.DataSave(SAVEDATACOLUMN.CONNECT_OPTION_VER, 7);
				// a fresh launch: the settings are read once an app run
				typeof(ConnectOptionManager).GetField("init", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
				GameObject option = new GameObject("ConnectOption");
				option.AddComponent<ConnectOptionManager>().alphaBG = option.AddComponent<UISprite>();
				popups.OpenFromPrefab(option, null, null);
				// One frame after opening, the manager has read the saved version.
				EngineHost.Step(1f / 30f);
				Assert.Equal(7, ConnectOptionManager.GetAppVer());
			}
		}

		[Fact]
		public void PasswordEncryptedStringDecryptsBackOnlyWithTheSamePasswordAndSalt()
		{
			string secret = OBMEREX_PasswordStringEncrypter.EncryptString("引き継ぎ code 123", "salt-of-8", "password");
			Assert.NotEqual("引き継ぎ code 123", secret);
			Assert.Equal("引き継ぎ code 123", OBMEREX_PasswordStringEncrypter.DecryptString(secret, "salt-of-8", "password"));
			// ThrowsAny also accepts types derived from CryptographicException; a wrong password
			// must not yield the text.
			Assert.ThrowsAny<CryptographicException>(() => OBMEREX_PasswordStringEncrypter.DecryptString(secret, "salt-of-8", "other"));
		}
	}
}
