using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TpsEntranceTests
	{
		/// <summary>
		/// Reads the private m_state field and compares it by its enum name.
		/// </summary>
		private static string State<T>() where T : Object { return Inspector.Get<object>(Object.FindObjectOfType<T>(), "m_state").ToString(); }

		/// <summary>Boot → Title → its TPS button with no mission chosen: the battle scene, with one of each resident manager (the GlobalObject
		/// that its singletonChecker makes), loads the param list from the download server and waits at the debug entrance. The stage pressed in
		/// its list plays its battle, which the player wins by the mission's steps (lock-on, scan, the paralyzer); the clear goes to the server
		/// (status 1) and, with no mission behind the battle, the TPS scene opens again at its list (not the Result scene).</summary>
		[Fact]
		public void AStageChosenFromTheListIsWonAndTheTpsSceneOpensAgainAtItsList()
		{
			World.Fresh(false);
			// With no stage info there is no mission, which sends the TPS button to the debug
			// entrance.
			BCR_TPS_Database.ClearStageInfo();
			// The tap comes 0.5 s after Boot starts, after its start delay, unlike the tap in
			// BootIgnoresATapBeforeItsStartDelay.
			Assert.Equal(0, Host.Program.Main(new[] { "Boot", "wait", "0.5", "tap", "wait", "5", "send", "Title", "OnButtonTPS", "wait", "10" }));
			Assert.Equal("TPS", Application.loadedLevelName);
			Assert.Equal(("DebugEntrance", "WaitSetup"), (State<BCR_TPS_Main>(), Inspector.Get<object>(BCR_TPS_Manager.Instance, "m_state").ToString()));
			Assert.True(OBMEREX_SingletonMonoBehaviour<BCR_ParamManager>.Instance.IsInitialized);
			Assert.Single(Object.FindObjectsOfType<MissionDataManager>());
			Assert.Single(Object.FindObjectsOfType<PSY_SceneManager>());

			// "100101 - 1 : " is the stage's label in the entrance list. It leads to mission
			// 10010101.
			int exit = Host.Program.Steps("gui", "100101 - 1 : ", "wait", "8", "click", MissionFlow.Enemy, "wait", "7", "click", MissionFlow.Paralyzer, "wait", "1");
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Assert.Equal(10010101, BCR_TPS_Database.GetMissionId());
			Assert.True(BCR_TPS_Manager.Instance.IsAllEnemyDead());
			// The wait also ends on the first exception, so a failure is reported below instead of
			// running to the 60 s limit.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "TPS" && State<BCR_TPS_Main>() == "DebugEntrance" || EngineHost.Exceptions.Count > 0, 60f));
			Assert.Equal(1, MissionFlow.SentStatus("api/ingame/result"));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
