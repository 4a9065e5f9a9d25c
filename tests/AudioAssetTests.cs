/*
 * Exercises the asset-bundle loading that the audio depends on: LoadManager fetching, keeping and
 * unloading a bundle, ResourceManager downloading by hex-encoded name with a fallback to
 * AssetBundleHolder, and AssetBundleDataManager reading the server's bundle list. Each test calls
 * World.Resident first, drives coroutines with World.RunUntil or EngineHost.Step, and checks what
 * World.Server was asked.
 */
using System;
using System.IO;
using System.Linq;
using AssetBundleManagerCS;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AudioAssetTests
	{
		[Fact]
		public void LoadManagerFetchesABundleInTheBackgroundKeepsItGivesThePrefabByNameAndUnloadsIt()
		{
			World.Resident();
			World.Server.Answer("models/ModelViewer/Cube.assetbundle", 200, new byte[] { 1 });
			{
				LoadManager load = new GameObject("Load").AddComponent<LoadManager>();
				// As the assertions below show, the request path is the folder, a slash, the name
				// and .assetbundle: models/ModelViewer/Cube.assetbundle.
				LoadManager.LoadObjectInfo info = load.LoadObjectBackGround("ModelViewer/Cube", "models", 2);
				Assert.True(World.RunUntil(() => load.GetLoadObjectInfo("ModelViewer/Cube") != null));
				Assert.Contains("models/ModelViewer/Cube.assetbundle", World.Asked());
				Assert.NotNull(info.assetBundle);
				Assert.Equal(LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_CONPLETE, load.GetLoadObjectInfoStatus("ModelViewer/Cube"));

				GameObject cube = load.GetBackGroundGameObjectInstance(info, Vector3.right, Quaternion.identity);
				Assert.NotNull(cube.GetComponent<MeshFilter>());
				Assert.Equal(Vector3.right, cube.transform.position);
				// Unloading clears the info's bundle and sets the status back to ABLS_NONE on the
				// same info object.
				load.Unload("ModelViewer/Cube");
				Assert.Null(info.assetBundle);
				Assert.Equal(LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_NONE, load.GetLoadObjectInfoStatus("ModelViewer/Cube"));

				LoadManager.LoadObjectInfo missing = new LoadManager.LoadObjectInfo { name = "none", url = "other" };
				// An info whose url the server does not serve ends in ABLS_ERROR, and one frame
				// later the Loader object can no longer be found.
				new GameObject("Loader").AddComponent<LoadAssetsBundle>().SendLoadAssetBundle(missing);
				Assert.True(World.RunUntil(() => missing.status == LoadManager.ASSETS_BUNDLE_LOAD_STATUS.ABLS_ERROR));
				EngineHost.Step(0.1f);
				Assert.Null(GameObject.Find("Loader"));
			}
		}

		/// <summary>
		/// Waits until either callback of the download coroutine runs: true with the bundle on
		/// success, false on failure, null if neither ran before RunUntil gave up.
		/// </summary>
		private static bool? Download(ResourceManager resources, out AssetBundleManager bundle)
		{
			bool? ok = null;
			AssetBundleManager got = null;
			resources.StartCoroutine(resources.DownloadAndLoadAssetBundle("common/sound/bgm", "bgm_mission", 3, b => { ok = true; got = b; }, () => ok = false));
			World.RunUntil(() => ok != null);
			bundle = got;
			return ok;
		}

		[Fact]
		public void ABundleDownloadAsksTheServerByEncodedNameAndFallsBackToAHeldBundleWhenTheServerFails()
		{
			ResourceManager resources = World.Resident().GetComponent<ResourceManager>();
			string hex = AudioDownloadTests.Hex("bgm_mission");
			{
				AssetBundleManager bundle;
				Assert.True(Download(resources, out bundle));
				Assert.Equal(AssetBundleManager.STATUS.SUCCESS, bundle.Status);
				Assert.NotNull(bundle.LoadAudioClip("bgm_mission"));
				string request = World.Server.Requests.First(r => r.RawUrl.Contains(hex)).RawUrl;
				// The path carries the hex form of the name, and the query starts with datab= and
				// ends with appver set to GlobalDataManager.APP_VER.
				Assert.StartsWith("/resource/assetbundle/p/" + hex + "?datab=", request);
				Assert.EndsWith("&appver=" + GlobalDataManager.APP_VER, request);

				// With the server answering 404 the download fails; once a bundle is held under
				// the same folder, name and version, the same download succeeds.
				World.Server.Answer("resource/assetbundle/p/" + hex, 404);
				Assert.False(Download(resources, out bundle));
				AssetBundleHolder.SetAssetBundle("common/sound/bgm", "bgm_mission", 3, new AssetBundle(new byte[0]));
				Assert.True(Download(resources, out bundle));
				AssetBundleHolder.Unload("common/sound/bgm", "bgm_mission", 3);
				Assert.Null(AssetBundleHolder.GetAssetBundle("common/sound/bgm", "bgm_mission", 3));
			}
		}

		[Fact]
		public void TheBundleListFromTheServerGivesEachBundleItsVersionAndABrokenSavedListLeadsToTheFileBrokenScene()
		{
			AssetBundleDataManager data = World.Resident().GetComponent<AssetBundleDataManager>();
			data.StartCoroutine(data.AssetBundleDbDataUpdate(new JSONObject("[{\"id\":1,\"file_type\":0,\"dir\":\"common/sound/bgm\"," +
				"\"file_name\":\"bgm_mission\",\"version\":7,\"date_start\":\"\",\"date_end\":\"\"}]")));
			Assert.True(World.RunUntil(() => data.isUpdated));
			Assert.Equal(7, data.GetAssetBundleVersion("common/sound/bgm", "bgm_mission"));
			// A name missing from the list gets version 1.
			Assert.Equal(1, data.GetAssetBundleVersion("common/sound/bgm", "other"));

			string path = PlayerDataManager.GetSaveDataFilePath("assetbundle", true);
			File.WriteAllText(path, "broken");
			// Text that is not a valid saved list makes the load return false and records
			// ASSETBUNDLE as the failing column; the next frame loads FileBroken.
			Assert.False(data.LoadAssetbundleData());
			File.Delete(path);
			Assert.Equal(SAVEDATACOLUMN.ASSETBUNDLE, Singleton<GlobalDataManager>.Instance.saveDataMember);
			EngineHost.Step(0.1f);
			Assert.Equal("FileBroken", Application.loadedLevelName);
		}
	}
}
