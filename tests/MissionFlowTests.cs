using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>The mission flow as the player runs it through the host's steps, from the menu's main page.</summary>
	public static class MissionFlow
	{
		/// <summary>The host's "click" on the object (by name or path), once it is there.</summary>
		public static void Click(string path)
		{
			Assert.True(World.RunUntil(() => GameObject.Find(path) != null), "no " + path + " in " + Application.loadedLevelName);
			EngineHost.Run(0.3f);
			Host.Program.Steps("click", path);
		}

		/// <summary>The new player's menu (MenuWorld.Menu), the footer to the mission page, the area map's first area target, its first
		/// mission, and the check popup's start: the battle scene "TPS" opens; returns the mission page.</summary>
		public static GameMenuMissionPageManager Start()
		{
			// no battle stage of an earlier launch runs on into this one (nor a network task: MenuWorld.Menu)
			BCR_TPS_Database.ClearStageInfo();
			GameMenuManager menu = MenuWorld.Menu();
			GameMenuMissionPageManager page = menu.primaryPageRoot[(int)MENUPRIMARYPAGE.MISSION].GetComponent<GameMenuMissionPageManager>();
			Click("MissionButton");
			Assert.True(World.RunUntil(() => page.StageData != null), string.Join("\n", EngineHost.Exceptions));
			Click("AreaTarget_0");
			Click("UIMissionAreaMap/BGCollider");
			Click("MissionListTab_0/MissionTab_btn");
			Click("Button15_01/Button15");
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS" || EngineHost.Exceptions.Count > 0), string.Join("\n", EngineHost.Exceptions));
			return page;
		}

		/// <summary>The mission flow (Start) up to the battle manager's Ready, its stage and models from the game's download server.</summary>
		public static void ToReady()
		{
			Start();
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance != null && BCR_TPS_Manager.Instance.IsReady() || EngineHost.Exceptions.Count > 0));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>ToReady, then the start delay until the manager is Playable with the HUD started.</summary>
		public static BCR_TPS_Manager ToPlay()
		{
			ToReady();
			BCR_TPS_UI ui = Object.FindObjectOfType<BCR_TPS_System>().GetUI();
			Assert.True(World.RunUntil(() => Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString() == "Playable" && Inspector.Get<bool>(ui, "m_IsFinishStart")
				|| EngineHost.Exceptions.Count > 0, 10f));
			EngineHost.Run(0.5f);
			Assert.Empty(EngineHost.Exceptions);
			return BCR_TPS_Manager.Instance;
		}
	}

	public class MissionFlowTests
	{
		private static string Text(string path) { return GameObject.Find(path).GetComponent<UILabel>().text; }

		/// <summary>Menu → mission page → Kabukicho's first mission → its check popup → start → the battle, which runs out of time (no shot
		/// hits anything here) → the result sent to the server → the Result scene with the server's result.</summary>
		[Fact]
		public void TheFirstMissionOfTheAreaMapPlaysItsBattleToTheTimeLimitAndTheResultSceneShowsTheServersResult()
		{
			GameMenuMissionPageManager page = MissionFlow.Start();
			Assert.Equal(10010101, page.MissionId);
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance != null && BCR_TPS_Manager.Instance.IsReady() || EngineHost.Exceptions.Count > 0));
			BCR_TPS_Manager manager = BCR_TPS_Manager.Instance;
			Assert.Equal((10010101, 1f, 100), (BCR_TPS_Database.GetMissionId(), manager.GetSetupProgress(), manager.GetPlayer().GetLife()));
			Assert.True(Object.FindObjectOfType<BCR_TPS_Stage>() != null && Object.FindObjectOfType<BCR_TPS_Environment>() != null);
			Assert.Equal("BGM", AudioController.GetAudioItem("bgm_battle_001").category.Name);
			int enemies = 0;
			manager.EnumerateEnemy(e => { enemies += e.IsReady() && !e.IsActive() ? 1 : 0; return true; });
			Assert.Equal(5, enemies);
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 60f));
			EngineHost.Run(1f);
			Assert.Empty(EngineHost.Exceptions);
			string[] asked = World.Asked().Where(p => p.StartsWith("api/")).ToArray();
			Assert.Equal(new[] { "api/mission/list", "api/ingame/start", "api/ingame/result" }, asked.SkipWhile(p => p != "api/mission/list"));
			Assert.Equal(("Kabukicho", "First", "Akane", "12.0", "征陸 智己"), (Text("UiResult_Main/Title/AreaName"), Text("UiResult_Main/Title/MissionName"),
				Text("UiResult_Main/Player/CharacterNameFont/PlayerName"), Text("UiResult_Main/Player/CrimeCoefficientParts02Font/CC"),
				Text("UiResult_Main/SupportMember/CharacterNameFont/CharacterName")));
		}
	}
}
