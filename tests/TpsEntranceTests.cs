using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TpsEntranceTests
	{
		/// <summary>Title → TPS with no mission: the stage pressed in the debug entrance's list plays its battle; once the battle ends, its result
		/// goes to the server and the TPS scene opens again at its list.</summary>
		[Fact]
		public void AStageChosenFromTheListPlaysItsBattleAndTheTpsSceneOpensAgainAfterIt()
		{
			World.Fresh(false);
			int exit = Host.Program.Main(new[] { "Boot", "wait", "0.5", "tap", "wait", "5", "send", "Title", "OnButtonTPS", "wait", "10", "gui", "100101 - 1 : ", "wait", "1" });
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
			Assert.Equal(10010101, BCR_TPS_Database.GetMissionId());
			Assert.True(World.RunUntil(() => BCR_TPS_Manager.Instance != null && BCR_TPS_Manager.Instance.IsReady()));

			Assert.True(World.RunUntil(() => World.Asked().Contains("api/ingame/result") && Application.loadedLevelName == "TPS"
				&& Inspector.Get<object>(Object.FindObjectOfType<BCR_TPS_Main>(), "m_state").ToString() == "DebugEntrance" || EngineHost.Exceptions.Count > 0, 90f));
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
