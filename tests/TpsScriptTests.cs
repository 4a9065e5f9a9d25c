using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TpsScriptTests
	{
		private static BCR_TPS_ScriptCommand.Param Command(BCR_TPS_ScriptCommand.Type type, BCR_TPS_ScriptCommand.Trigger trigger, Object triggerObject, params string[] args)
		{
			return new BCR_TPS_ScriptCommand.Param { commandType = type, trigger = trigger, triggerObject = triggerObject, argsString = args };
		}

		[Fact]
		public void ScriptRunsItsCommandsInOrderAndWaitsForAnEventTrigger()
		{
			World.Launch();
			BCR_TPS_EventTrigger door = new GameObject("Door").AddComponent<BCR_TPS_EventTrigger>();
			BCR_TPS_Script script = new GameObject("Script").AddComponent<BCR_TPS_Script>();
			BCR_TPS_ScriptCommand.Param skipped = Command(BCR_TPS_ScriptCommand.Type.ZoneMove, BCR_TPS_ScriptCommand.Trigger.Immediate, null);
			skipped.enabled = false;
			script.m_commandParamList = new List<BCR_TPS_ScriptCommand.Param> {
				Command(BCR_TPS_ScriptCommand.Type.None, BCR_TPS_ScriptCommand.Trigger.Event, door),
				skipped,
				Command(BCR_TPS_ScriptCommand.Type.None, BCR_TPS_ScriptCommand.Trigger.Immediate, null),
			};
			script.SetupCommand();
			Assert.Equal(0, script.GetZoneMoveCount());

			script.UpdateCommand();
			script.UpdateCommand();
			Assert.False(script.IsEnd());
			Assert.Equal(BCR_TPS_ScriptCommand.State.Init, script.FindCommand(script.m_commandParamList[2]).GetState());

			GameObject player = new GameObject("Player", typeof(BoxCollider));
			player.AddComponent<BCR_TPS_Player>();
			door.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
			script.UpdateCommand();
			Assert.True(script.IsEnd());
		}

		[Fact]
		public void ScriptListsTheEnemiesItEntersAndCountsItsZoneMoves()
		{
			World.Launch();
			BCR_TPS_Script script = new GameObject("Script").AddComponent<BCR_TPS_Script>();
			script.m_commandParamList = new List<BCR_TPS_ScriptCommand.Param> {
				Command(BCR_TPS_ScriptCommand.Type.EnemyEntry, BCR_TPS_ScriptCommand.Trigger.Immediate, null, "enemy1", "a"),
				Command(BCR_TPS_ScriptCommand.Type.ZoneMove, BCR_TPS_ScriptCommand.Trigger.Immediate, null),
				Command(BCR_TPS_ScriptCommand.Type.EnemyEntry, BCR_TPS_ScriptCommand.Trigger.Immediate, null, "enemy2", "b"),
			};
			script.SetupCommand();
			Assert.Equal(new[] { "enemy1", "enemy2" }, script.GetEnemyNameList());
			Assert.Equal(1, script.GetZoneMoveCount());
		}
	}
}
