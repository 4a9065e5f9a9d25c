/*
 * Drives the download scene DownloadingLoad and the app-update scene AppUpdateLoad against
 * World.Server, then checks the reel list layout and the memory counter. Downloading builds the
 * scene object inactive, sets its labels, slider and anchor, and only then activates it; each
 * download test waits until a scene name is loaded and checks which paths were asked for.
 */
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioDownloadTests
	{
		/// <summary>A bundle's name as the download URL carries it.</summary>
		internal static string Hex(string name) { return new Base64str("UTF-8").EncodeHex(name); }

		private static DownloadingLoad Downloading()
		{
			World.Resident();
			GameObject scene = new GameObject("NowDownloading");
			// Kept inactive so that the component does not start before its fields are set.
			scene.SetActive(false);
			DownloadingLoad load = scene.AddComponent<DownloadingLoad>();
			load.fileNameLabel = scene.AddComponent<UILabel>();
			load.fileCntLabel = new GameObject("Count").AddComponent<UILabel>();
			load.fileTotalCntLabel = new GameObject("Total").AddComponent<UILabel>();
			load.progressBar = scene.AddComponent<UISlider>();
			load.anchor = scene;
			scene.SetActive(true);
			return load;
		}

		[Fact]
		public void DownloadingChecksTheVersionsFetchesTheListedBundlesAndGoesOnToTheMenu()
		{
			Downloading();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu", 30f));
			// Only bgm_mission is fetched, not photo_0001; the list sets its version to 2 and the
			// saved resource version to 5.
			Assert.Contains("resource/assetbundle/p/" + Hex("bgm_mission"), World.Asked());
			Assert.DoesNotContain("resource/assetbundle/p/" + Hex("photo_0001"), World.Asked());
			Assert.Equal(2, Singleton<AssetBundleDataManager>.Instance.GetAssetBundleVersion("common/sound/bgm", "bgm_mission"));
			Assert.Equal(5, Singleton<PlayerDataManager>.Instance.DataLoad(SAVEDATACOLUMN.MAS_RESVER));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ARetryAfterTheFirstBundleFailedFetchesItAgainAndGoesOnToTheMenu()
		{
			string bundle = "resource/assetbundle/p/" + Hex("bgm_mission");
			Downloading();
			// The 404 makes the first fetch fail and a popup appear.
			World.Server.Answer(bundle, 404);
			Evac_PopupWindowGeneral popup = null;
			Assert.True(World.RunUntil(() => (popup = Singleton<Evac_PopupWindowCommunicationManager>.Instance.GetComponentInChildren<Evac_PopupWindowGeneral>()) != null, 30f));
			// The answer is cleared before OK is pressed, so the retry succeeds and the bundle
			// path is asked exactly twice.
			World.Server.Answer(bundle, null);
			UICamera.Notify(popup.transform.Find("ButtonOK").gameObject, "OnClick", null);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu", 30f));
			Assert.Equal(2, System.Linq.Enumerable.Count(World.Asked(), p => p == bundle));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ANewerAppOnTheServerSendsThePlayerToTheAppUpdateSceneWithoutAskingForTheBundleList()
		{
			Downloading();
			// An app version one above APP_VER makes the app outdated: the flow loads NowLoading
			// with APPUPDATE next and never asks api/resource/check.
			World.Server.Answer("api/client/ver", "{\"status_detail_code\":2000,\"app_ver\":" + (GlobalDataManager.APP_VER + 1) + ",\"res_ver\":5}");
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "NowLoading", 10f));
			Assert.Equal(MAINSCENE.APPUPDATE, Singleton<SceneManager>.Instance.nextSceneId);
			Assert.DoesNotContain("api/resource/check", World.Asked());
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AppUpdateAsksToGoToTheStoreAndAsksAgainAfterwards()
		{
			World.Resident();
			AppUpdateLoad update = new GameObject("AppUpdateWait").AddComponent<AppUpdateLoad>();
			update.anchor = new GameObject("Anchor").AddComponent<UIAnchor>();
			EngineHost.Step(0.1f);
			DialogManager dialog = update.anchor.GetComponentInChildren<DialogManager>();
			Assert.Equal("アプリのバージョンアップがあります", dialog.mainMessage.text);
			DialogInputHandler store = dialog.GetComponentInChildren<DialogInputHandler>();
			Assert.Equal("ストアへ", store.messageLabel.text);

			// Clicks count only once the dialog takes input; after the store button the old dialog
			// compares equal to null and exactly one new dialog is shown.
			Assert.True(World.RunUntil(() => dialog.enableInput));
			UICamera.Notify(store.gameObject, "OnClick", null);
			EngineHost.Run(1f);
			Assert.True(dialog == null);
			Assert.Single(update.anchor.GetComponentsInChildren<DialogManager>());
		}

		[Fact]
		public void ReelListLaysOutItsReelsAndMemoryCounterShowsTheMemory()
		{
			World.Launch();
			GameObject item = new GameObject("Reel");
			item.AddComponent<UISprite>();
			GameObject go = new GameObject("ReelList");
			go.SetActive(false);
			ReelListLoad reels = go.AddComponent<ReelListLoad>();
			reels.reelListPrefab = item;
			reels.reelPanel = go.AddComponent<UIPanel>();
			go.AddComponent<GUIText>();
			go.AddComponent<MemoryCounter>();
			go.SetActive(true);
			EngineHost.Step(0.1f);
			Assert.Equal(new Vector4(0, 900, 600, 460), reels.reelPanel.clipRange);
			Assert.Equal(63, go.transform.childCount);
			Assert.Equal("art_p002_00", go.transform.GetChild(0).GetComponent<UISprite>().spriteName);
			// The second reel sits at local (0, 660, -5); the first shows art_p002_00.
			Assert.Equal(new Vector3(0f, 660f, -5f), go.transform.GetChild(1).localPosition);
			// The counter writes the used memory and SystemInfo.systemMemorySize, both in MB, into
			// the GUIText.
			Assert.Matches("^MEM: [0-9]+ / " + SystemInfo.systemMemorySize + "MB$", go.GetComponent<GUIText>().text);
		}
	}
}
