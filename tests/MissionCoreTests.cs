/*
 * Helpers that find or build GameObjects by slash-separated paths, send taps to NGUI objects and
 * create components with preset fields, then two tests of the resident mission core. The first
 * test checks the in-game states the core steps through for the scenario, battle and Karanomori
 * ids set on it. The second checks the result evaluation count the core hands out. Run drives a
 * core from InitInGameState through NextInGameState until End, so one string records the whole
 * flow with each state's scenario id and battle id. Both tests share the resident
 * MissionDataManager's core, and the first clears it before setting ids.
 */
using UnityEngine;
using Xunit;
using Count = PSY_ResultEvaluationCount.CountType;

namespace Tests
{
	/// <summary>Finds and builds what the mission screens look up by path.</summary>
	internal static class MissionScene
	{
		/// <summary>
		/// Walks the path one name at a time, creating an empty child under the current transform
		/// wherever a name is missing, so the returned object always exists; for "a/b" with only a
		/// present, b is made under a.
		/// </summary>
		public static GameObject Node(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform child = t.Find(part);
				if (child == null) { child = new GameObject(part).transform; child.parent = t; }
				t = child;
			}
			return t.gameObject;
		}

		/// <summary>
		/// Reuses a T already on the node instead of adding a second one, so repeated calls with
		/// the same path return the same component.
		/// </summary>
		public static T Add<T>(GameObject root, string path) where T : Component
		{
			GameObject go = Node(root, path);
			return go.GetComponent<T>() != null ? go.GetComponent<T>() : go.AddComponent<T>();
		}

		public static void Add<T>(GameObject root, params string[] paths) where T : Component { foreach (string p in paths) Add<T>(root, p); }

		/// <summary>
		/// Lets the scene run 0.2 seconds, sends NGUI's OnClick straight to the object at path (no
		/// raycast or collider involved), then steps one 30 fps frame so the handler's effects
		/// show.
		/// </summary>
		public static void Tap(GameObject root, string path)
		{
			EngineHost.Run(0.2f);
			UICamera.Notify(root.transform.Find(path).gameObject, "OnClick", null);
			EngineHost.Step(1f / 30f);
		}

		public static string Text(Component root, string path) { return root.transform.Find(path).GetComponent<UILabel>().text; }

		/// <summary>A scene object whose Awake reads the fields that the scene sets.</summary>
		public static T Manager<T>(params object[] fields) where T : Component
		{
			GameObject go = new GameObject(typeof(T).Name);
			go.SetActive(false);
			T c = go.AddComponent<T>();
			for (int i = 0; i < fields.Length; i += 2) Inspector.Set(c, (string)fields[i], fields[i + 1]);
			go.SetActive(true);
			return c;
		}
	}

	/// <summary>MissionCoreManager's in-game states and the result evaluation count, on the resident MissionDataManager.</summary>
	public class MissionCoreTests
	{
		/// <summary>
		/// Each NextInGameState is recorded as State:advId:battleId, with an empty id where there
		/// is no scenario and -1 where there is no battle; End is recorded too, because the loop
		/// tests for it only after recording.
		/// </summary>
		private static string Run(MissionCoreManager core)
		{
			core.InitInGameState();
			string seen = string.Empty;
			do
			{
				core.NextInGameState();
				seen += " " + core.InGameStateValue + ":" + core.GetCurrentAdvScriptId() + ":" + core.GetCurrentBattleId();
			} while (core.InGameStateValue != MissionCoreManager.InGameState.End);
			return seen.Trim();
		}

		[Fact]
		public void InGameStatesRunThroughTheAdvsAndBattlesThatAreSetAndTheKaranomoriOnesOnlyWhenItOccurs()
		{
			World.Resident();
			MissionCoreManager core = MissionDataManager.Instance.Core;
			core.Clear();
			// The arguments are the pre-battle scenario, the post-battle scenario and the battle
			// id; an empty id leaves its scenario state out, as the expected strings show.
			core.SetMissionId("pre", string.Empty, 10010101);
			// Karanomori ids are set but no Karanomori flag yet, so none of their states appear in
			// this run.
			core.SetKaranomoriId("k1", "k2", "k3", 77);
			Assert.Equal("PreBattleAdv:pre:-1 Battle::10010101 Result::-1 End::-1", Run(core));

			core.SetMissionId(string.Empty, "post", 10010101);
			// The first flag adds KaranomoriAdv1 before the battle and KaranomoriAdv2 after the
			// result; with the second flag false, the Karanomori battle (77) and its result stay
			// out.
			core.SetKaranomoriFlag(true, false);
			Assert.Equal("KaranomoriAdv1:k1:-1 Battle::10010101 PostBattleAdv:post:-1 Result::-1 KaranomoriAdv2:k2:-1 End::-1", Run(core));

			core.SetKaranomoriFlag(true, true);
			Assert.Equal("KaranomoriAdv1:k1:-1 Battle::10010101 PostBattleAdv:post:-1 Result::-1 KaranomoriAdv2:k2:-1 KaranomoriBattle::77 KaranomoriResult::-1 End::-1", Run(core));

			// After Clear no scenario remains and the battle id reads -1, yet Battle and Result
			// still run.
			core.Clear();
			Assert.Equal("Battle::-1 Result::-1 End::-1", Run(core));
		}

		[Fact]
		public void ResultEvaluationCountsABossHitAlsoAsAHitOfItsKindAndIgnoresEmptyCounts()
		{
			World.Resident();
			MissionCoreManager core = MissionDataManager.Instance.Core;
			PSY_ResultEvaluationCount count = core.CheckInstanceResultEvaluationCount();
			// Two eliminator hits plus one boss hit give eliminator 3 and eliminator_boss 1, so a
			// boss hit counts in both fields.
			count.AddCount(Count.HIT_ELIMINATOR, 2);
			count.AddCount(Count.HIT_ELIMINATOR_BOSS);
			// A zero add and an add on NUM change nothing: every other sent field stays 0, as the
			// array below shows.
			count.AddCount(Count.NEGOTIATION_WARNING, 0);
			Assert.Equal(0, count.AddCount(Count.NUM));

			ResultSend send = new ResultSend();
			count.ReferResultSend(ref send);
			Assert.Equal(new[] { 0, 3, 0, 0, 1, 0, 0 }, new[] { send.paralyzer, send.eliminator, send.decomposer, send.paralyzer_boss, send.eliminator_boss, send.decomposer_boss, send.warning });

			// Clear resets the counts but keeps the same instance, so a reference taken before
			// Clear sees the reset values.
			core.Clear();
			Assert.Same(count, core.CheckInstanceResultEvaluationCount());
			Assert.Equal(0, count.GetCount(Count.HIT_ELIMINATOR));
			// A RateCount with nothing counted gives a success rate of 0.
			Assert.Equal(0f, new PSY_ResultEvaluationCount.RateCount().CalcRateSuccess());
		}
	}
}
