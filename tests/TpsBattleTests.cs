using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The TPS battle's asset bundles in the stand-in's plain form (a zip laid out as Resources/), served on loopback.</summary>
	public sealed class TpsBundleServer : IDisposable
	{
		private readonly HttpListener m_listener = new HttpListener();
		private readonly Dictionary<string, byte[]> m_files = new Dictionary<string, byte[]>();
		private readonly string m_savedServer = GlobalDataManager.DL_SERVER_PATH;

		/// <summary>bundle name → (entry file → content); every entry's name becomes an asset of its bundle.</summary>
		public TpsBundleServer(Dictionary<string, Dictionary<string, string>> bundles)
		{
			OBMEREX_AssetManagementInfo info = new OBMEREX_AssetManagementInfo();
			foreach (KeyValuePair<string, Dictionary<string, string>> b in bundles)
			{
				info.bundleTable[b.Key] = new OBMEREX_AssetManagementInfo.BundleInfo { version = 1, requiredBundleName = "", tag = "" };
				foreach (string entry in b.Value.Keys)
					info.assetTable[entry.Split('.')[0]] = new OBMEREX_AssetManagementInfo.AssetInfo { bundleName = b.Key, path = entry };
				Serve(b.Key, Zip(b.Value));
			}
			string infoFile = Path.GetTempFileName();
			info.Write(infoFile);
			Serve(OBMEREX_AssetManager.ManagementInfoFileName, Zip(new Dictionary<string, byte[]> { { "AssetManagement.bytes", File.ReadAllBytes(infoFile) } }));
			File.Delete(infoFile);

			GlobalDataManager.DL_SERVER_PATH = World.Listen(m_listener);
			System.Threading.Tasks.Task.Run(Loop);
		}

		private void Serve(string bundleName, byte[] zip) { m_files["/resource/assetbundle/p/" + new Base64str("UTF-8").EncodeHex(bundleName)] = zip; }

		private static byte[] Zip(Dictionary<string, string> entries)
		{
			Dictionary<string, byte[]> b = new Dictionary<string, byte[]>();
			foreach (KeyValuePair<string, string> e in entries) b[e.Key] = Encoding.UTF8.GetBytes(e.Value);
			return Zip(b);
		}

		private static byte[] Zip(Dictionary<string, byte[]> entries)
		{
			MemoryStream m = new MemoryStream();
			using (ZipArchive zip = new ZipArchive(m, ZipArchiveMode.Create, true))
				foreach (KeyValuePair<string, byte[]> e in entries)
					using (Stream s = zip.CreateEntry(e.Key).Open()) s.Write(e.Value, 0, e.Value.Length);
			return m.ToArray();
		}

		private async System.Threading.Tasks.Task Loop()
		{
			while (m_listener.IsListening)
			{
				HttpListenerContext c;
				try { c = await m_listener.GetContextAsync(); } catch (Exception) { return; }
				byte[] body;
				c.Response.StatusCode = m_files.TryGetValue(c.Request.Url.AbsolutePath, out body) ? 200 : 404;
				if (body != null) c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}

		public void Dispose()
		{
			GlobalDataManager.DL_SERVER_PATH = m_savedServer;
			m_listener.Close();
		}
	}

	public class TpsBattleTests
	{
		private const string ParamList = @"{
			""weapon"": { ""list"": [ { ""id"": 1, ""asset_id"": ""W1"" } ] }, ""tpsParams"": { ""list"": [] },
			""tpsMission"": { ""list"": [ { ""id"": 1001, ""AreaID"": 1, ""MissionNumber"": 1, ""TimeLimit"": 60,
				""Scene_Main"": ""TpsTestStage"", ""Scene_BG"": ""TpsTestBG"", ""audio_bgm"": ""bgm_battle_001"" } ] },
			""tpsEnemy"": { ""list"": [ { ""enemyId"": 1, ""modelId"": ""E1"", ""AI"": ""AI1"", ""life"": 100, ""mainWeaponId"": 1 } ] },
			""tpsEnemyAIParamList"": { ""list"": [ { ""enemyAIName"": ""AI1"", ""extraAnimationList"": [], ""attackPatternList"": [] } ] },
			""tpsEnemyAssign"": { ""list"": [ { ""missionId"": 1001, ""postName"": ""enemy1"", ""ratio"": 1, ""enemyId"": 1 } ] },
			""sound"": { ""list"": [ { ""audio_id"": ""vo_battle_dominator_001"", ""category"": ""VOICE"", ""volume"": 100 } ] } }";

		internal static Dictionary<string, Dictionary<string, string>> Bundles()
		{
			Dictionary<string, Dictionary<string, string>> b = new Dictionary<string, Dictionary<string, string>> {
				{ "tps_param", new Dictionary<string, string> { { "BCR_ParamList.asset.json", ParamList } } },
				{ "tps_model", new Dictionary<string, string> {
					{ "BD_PLAYER_HAND.prefab.json", Actor("BCR_TPS_PlayerHand", "handPrefab", "BCR_TPS_Hand", "'m_animationAssetId': 'HAND_ANIM', 'm_gunHold': '@Part'") },
					{ "BD_PLAYER_GUN.prefab.json", "{ 'components': [ { 'type': 'BCR_TPS_Gun', 'm_animationAssetId': 'GUN_ANIM', 'm_mazzleLocator': '@', 'ammoPrefab': [ '@Bullet', '@Bullet', '@Bullet' ],"
						+ " 'muzzleFlashPrefab': [ '@Muzzle', '@Muzzle', '@Muzzle' ] } ], 'children': [ { 'name': 'Bullet', 'components': [ { 'type': 'BCR_TPS_Bullet' } ] },"
						+ " { 'name': 'Muzzle', 'components': [ { 'type': 'BCR_TPS_MuzzleFlash' } ] } ] }" },
					{ "BD_PLAYER_BJ01.prefab.json", Actor("BCR_TPS_Player", "soldierPrefab", "BCR_TPS_Soldier", SoldierFields) },
					{ "BD_ENEMY_E1.prefab.json", Actor("BCR_TPS_EnemySoldier", "soldierPrefab", "BCR_TPS_Soldier", SoldierFields) },
					{ "TPS_Weapon_W1.prefab.json", "{ 'components': [ { 'type': 'BCR_TPS_SoldierWeapon' }, { 'type': 'UnityEngine.BoxCollider' }, { 'type': 'UnityEngine.Rigidbody' } ] }" },
					{ "HAND_ANIM.asset.json", "{ 'm_subsetTable': " + Subset(5) + " }" }, { "GUN_ANIM.asset.json", "{ 'm_subsetTable': " + Subset(6) + " }" },
					{ "SOLDIER_ANIM.asset.json", "{ 'm_subsetTable': [ " + string.Join(", ", System.Linq.Enumerable.Repeat(Subset(46), 5)) + " ] }" } } },
				{ "tps_sound", new Dictionary<string, string> { { "vo_battle_dominator_001.ogg", "" }, { "bgm_battle_001.ogg", "" } } },
			};
			foreach (string k in new List<string>(b["tps_model"].Keys)) b["tps_model"][k] = b["tps_model"][k].Replace('\'', '"');
			return b;
		}

		/// <summary>A model prefab (JSON with ' for "): its class on the root, and the part that it instantiates from a template child.</summary>
		private const string SoldierFields = "'m_animationAssetId': 'SOLDIER_ANIM', 'm_weaponLocator': '@Part', 'm_upperRoot': '@Part'";

		/// <summary>An animation subset whose n clips are all left out (no clip plays here).</summary>
		private static string Subset(int n) { return "{ 'list': [ " + string.Join(", ", System.Linq.Enumerable.Repeat("{}", n)) + " ] }"; }

		private const string Soldier = ", 'children': [ { 'name': 'Root_chara', 'children': [ { 'name': 'Poly' } ] } ]";

		private static string Actor(string type, string partField, string partType, string partFields)
		{
			return ("{ 'components': [ { 'type': '" + type + "', '" + partField + "': '@Part' } ], 'children': [ { 'name': 'Part', 'components': [ { 'type': '" + partType + "', " + partFields + " } ]" + (partType == "BCR_TPS_Soldier" ? Soldier : "") + " } ] }");
		}

		internal static void BuildBG() { new GameObject("BG").AddComponent<BCR_TPS_Environment>(); }

		internal static void BuildStage()
		{
			GameObject g = new GameObject("Stage");
			BCR_TPS_Script script = g.AddComponent<BCR_TPS_Script>();
			Inspector.Set(script, "m_commandParamList", new List<BCR_TPS_ScriptCommand.Param>());
			GameObject entry = new GameObject("PlayerEntry");
			entry.transform.parent = g.transform;
			Inspector.Set(script, "m_playerEntryPoint", entry.AddComponent<BCR_TPS_PathNode>());
			Inspector.Set(g.AddComponent<BCR_TPS_Stage>(), "m_scriptList", new[] { script });
		}

		/// <summary>Boot → Title → the TPS button → the manager's loading states up to Ready, with the bundles that a TpsBundleServer serves.</summary>
		internal static void ToReady()
		{
			World.Launch();
			Action<string> host = EngineHost.SceneBuilder;
			EngineHost.SceneBuilder = n => { if (n == "TpsTestBG") BuildBG(); else if (n == "TpsTestStage") BuildStage(); else host(n); };
			EngineHost.Run(0.5f);
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Title" && World.Login.IsLoggedIn()));
			EngineHost.Run(0.5f);
			UnityEngine.Object.FindObjectOfType<BCR_Title>().OnButtonTPS();
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS"));
			// the mission flow's battle choice, which BCR_TPS_Main picks up once the param list is in
			Singleton<MissionDataManager>.Instance.Core.SetMissionId("", "", 1001);
			Singleton<MissionDataManager>.Instance.Core.NextInGameState();
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance.IsReady() || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>Title → TPS scene → the manager's loading states, served by the loopback bundle server, up to Ready.</summary>
		[Fact]
		public void TitleTpsButtonLoadsTheBattleThroughTheAssetManagerUpToReady()
		{
			using (new TpsBundleServer(Bundles()))
			{
				try
				{
					ToReady();
					BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
					Assert.Equal(1f, manager.GetSetupProgress());
					Assert.Equal(1001, BCR_TPS_Database.GetMissionId());
					Assert.NotNull(UnityEngine.Object.FindObjectOfType<BCR_TPS_Environment>());
					Assert.NotNull(AudioController.GetAudioItem("vo_battle_dominator_001"));
					Assert.Equal("BGM", AudioController.GetAudioItem("bgm_battle_001").category.Name);
					Assert.True(manager.GetPlayer().IsReady() && manager.GetPlayerHand().IsReady());
					Assert.Equal(100, manager.GetPlayer().GetLife());
					Assert.Equal(BCR_TPS_PlayerHand.DominatorType.paralyzer, manager.GetPlayerHand().GetGunType());
					List<BCR_TPS_Enemy> enemies = new List<BCR_TPS_Enemy>();
					manager.EnumerateEnemy(e => { enemies.Add(e); return true; });
					Assert.Equal(5, enemies.Count);
					Assert.All(enemies, e => Assert.True(e.IsReady() && !e.IsActive()));
				}
				finally { BCR_TPS_Database.ClearStageInfo(); }
			}
		}
	}
}
