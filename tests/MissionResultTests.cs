/*
 * Tests the mission result screen and the data it shows. The first test builds a result screen by
 * hand. Wire fills each unset serialized reference with a new child object, Messages registers the
 * caption text, and the popup effect carries MissionPointsPopupClip. Play then runs with a filled
 * Data until the display settles, and the test checks the reward gauge. The second test reports
 * kills, skulls and props straight into Data, checks its predicates, and then checks the thousands
 * comma of BCR_TPS_ResultPoints.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Icon = BCR_TPS_ResultMain.EnemyIconType;

namespace Tests
{
	/// <summary>The points popup clip of the result prefab (art that is not here): 0.6 s long, its event shows the points as it starts.</summary>
	public class MissionPointsPopupClip : MonoBehaviour
	{
		/// <summary>
		/// Needs an Animation component on the same object before it is enabled. It adds and plays
		/// a 0.6 s clip named popup, stopping any other, and at once sends OnDisplayPoints to this
		/// object's components.
		/// </summary>
		private void OnEnable()
		{
			Animation animation = GetComponent<Animation>();
			animation.AddClip(new AnimationClip { name = "popup", length = 0.6f }, "popup");
			animation.Play("popup", PlayMode.StopAll);
			SendMessage("OnDisplayPoints");
		}
	}

	public class MissionResultTests
	{
		/// <summary>Gives every unset serialized reference of a component (and of what it makes for them) an object of its own, as the result prefab does.</summary>
		private static void Wire(Component c, int depth)
		{
			// Walks from the concrete type up to MonoBehaviour, which is excluded, and reads only
			// the fields declared at each level, so no inherited field is visited twice.
			for (System.Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
				{
					// For an array field the element type decides what is made, and the array gets
					// one element.
					System.Type type = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType;
					object set = f.GetValue(c);
					// Only GameObject and concrete Component types can be created; any other field
					// type, such as ClearBonusDips, is left to the caller.
					if (type.IsAbstract || !(type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))) continue;
					// A reference already set, or a non-empty array, is kept; this is why the test
					// sets m_clearBonusDispArray before wiring.
					if (set is Object && (Object)set != null || set is System.Array && ((System.Array)set).Length > 0) continue;
					GameObject go = new GameObject(f.Name);
					go.transform.parent = c.transform;
					// Transform can't be added as a component, so a Transform field takes the new
					// object's own transform.
					object one = type == typeof(GameObject) ? go : type == typeof(Transform) ? (object)go.transform : go.AddComponent(type);
					// A MonoBehaviour made here is wired one level shallower; at depth 0 its own
					// references stay unset.
					if (one is MonoBehaviour && depth > 0) Wire((Component)one, depth - 1);
					if (f.FieldType.IsArray) { System.Array a = System.Array.CreateInstance(type, 1); a.SetValue(one, 0); one = a; }
					f.SetValue(c, one);
				}
		}

		private static void Messages()
		{
			// Each public field of the message list gets its own one-row sheet holding the
			// no-damage clear key. The text is the same in both languages, so the caption check
			// does not depend on the language setting.
			BCR_ParamMessageList list = ScriptableObject.CreateInstance<BCR_ParamMessageList>();
			foreach (FieldInfo f in typeof(BCR_ParamMessageList).GetFields())
			{
				BCR_List_MessageData sheet = ScriptableObject.CreateInstance<BCR_List_MessageData>();
				sheet.list = new List<BCR_List_Message> { new BCR_List_Message { key = "_TXT_BDR_Menu_NoDamageClear", name_jp = "No damage", name_en = "No damage" } };
				f.SetValue(list, sheet);
			}
			MissionScene.Manager<BCR_ParamMessageManager>("m_messageList", list);
		}

		[Fact]
		public void ResultScreenAddsKillsBonusesDestructionSkullsAndClearBonusesIntoTheRewardGauge()
		{
			World.Launch();
			EngineHost.Step(1f / 30f);
			Messages();
			// The screen stays inactive while it is built, so no component on it is woken before
			// its references are wired.
			GameObject screen = new GameObject("TPS_Result");
			screen.SetActive(false);
			BCR_TPS_ResultMain result = screen.AddComponent<BCR_TPS_ResultMain>();
			// Set before Wire so the array is kept. Its points component is wired separately
			// below, because Wire does not descend into ClearBonusDips.
			result.m_clearBonusDispArray = new[] { new BCR_TPS_ResultMain.ClearBonusDips { caption = screen.AddComponent<UILabel>(), points = MissionScene.Add<BCR_TPS_ResultPoints>(screen, "ClearBonus") } };
			Wire(result, 3);
			Wire(result.m_clearBonusDispArray[0].points, 1);
			result.m_starArray[0].AddComponent<MeshRenderer>().material = new Material();
			result.m_starArray[0].AddComponent<Animation>();
			result.m_pointsPopupEffectAsset.gameObject.AddComponent<Animation>();
			result.m_pointsPopupEffectAsset.gameObject.AddComponent<MissionPointsPopupClip>();
			// Inactive, so the clip's OnEnable, which sends OnDisplayPoints, does not run when the
			// screen is activated.
			result.m_pointsPopupEffectAsset.gameObject.SetActive(false);
			BCR_TPS_UIReward reward = MissionScene.Add<BCR_TPS_UIReward>(screen, "Reward");
			Wire(reward, 1);
			reward.m_rewardIconAsset.gameObject.AddComponent<Animation>();
			screen.SetActive(true);
			reward.Setup(new List<BCR_TPS_Reward> { new BCR_TPS_Reward { score = 100 }, new BCR_TPS_Reward { score = 1000, rare = 1 } });

			BCR_TPS_ResultMain.Data data = new BCR_TPS_ResultMain.Data(0, 0, 0);
			data.enemyKillCount = 4;
			data.enemyKillScore = 120;
			// The points add up to 300: kills 120, explosion bonus 30, props 20 + 30 = 50, gold
			// skull 40 and clear bonus 60.
			data.enemyKillBonusArray[(int)BCR_TPS_KillBonus.Explosion].points = 30;
			data.ReportPropsDestruction("Box", BCR_TPS_Cover.Category.Small, 20);
			data.ReportPropsDestruction("Box", BCR_TPS_Cover.Category.Small, 30);
			data.goldSkull.points = 40;
			data.ReportClearBonus(BCR_TPS_ClearBonus.NoDamageClear, 60);
			result.Play(data, reward);
			// Right after Play the display is still counting up, but the clear bonus caption is
			// already resolved from the message list.
			Assert.False(result.IsDisplayFix());
			Assert.Equal("No damage", result.m_clearBonusDispArray[0].caption.text);

			Assert.True(World.RunUntil(() => result.IsDisplayFix()));
			// 300 points against the top reward score of 1000 gives a gauge scale of 0.3, compared
			// to three decimal places.
			Assert.Equal(0.3f, reward.m_resultGauge.m_scale.x, 3);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void ResultDataMarksTheKilledEnemiesAndTheClearConditionsAndPointsShowAThousandsComma()
		{
			World.Launch();
			BCR_TPS_ResultMain.Data data = new BCR_TPS_ResultMain.Data(2, 1, 0);
			GameObject enemies = new GameObject("Enemies");
			// Inactive, so the enemy components are not woken.
			enemies.SetActive(false);
			data.ReportEnemyKill(enemies.AddComponent<BCR_TPS_EnemyTank>(), 100, 0);
			// The bonus argument is a bit mask; shifting 1 by HeadShot marks a head-shot kill.
			data.ReportEnemyKill(enemies.AddComponent<BCR_TPS_EnemySoldier>(), 10, 1 << (int)BCR_TPS_KillBonus.HeadShot);
			// Soldiers come first, then the tank. The killed soldier leads, and the soldier not
			// yet killed shows as a miss.
			Assert.Equal(new[] { Icon.SoldierHeadShotKill, Icon.SoldierMiss, Icon.TankDestruction }, data.enemyIconTypeArray);
			Assert.False(data.IsTerminator());
			// The same soldier component is reported again and still fills the second soldier
			// slot, so kills count per enemy type. The scores add up to 100 + 10 + 10 = 120.
			data.ReportEnemyKill(enemies.GetComponent<BCR_TPS_EnemySoldier>(), 10, 0);
			Assert.True(data.IsTerminator());
			Assert.Equal(120, data.enemyKillScore);

			data.goldSkull.count = 5;
			// Gold skulls alone do not complete the set; one silver skull does.
			Assert.False(data.IsSkullComplete());
			data.silverSkull.count = 1;
			Assert.True(data.IsSkullComplete());
			// Twenty reports alternate between the two names at 5 points each, so each name gets
			// 10 destructions and 50 points.
			for (int i = 0; i < 20; i++) data.ReportPropsDestruction(i % 2 == 0 ? "Box" : "Glass", BCR_TPS_Cover.Category.Small, 5);
			Assert.True(data.IsDemolitionMan());
			Assert.Equal(new[] { 10, 50 }, new[] { data.propsDestruction["Box"].count, data.propsDestruction["Glass"].points });

			BCR_TPS_ResultPoints points = new GameObject("Points").AddComponent<BCR_TPS_ResultPoints>();
			Wire(points, 1);
			// 1234 needs the upper digit group, so the comma and the upper digits show; 999 fits
			// the lower group, and both are hidden.
			points.SetNumber(1234);
			Assert.True(points.m_comma.activeSelf && points.m_upperPoints.gameObject.activeSelf);
			points.SetNumber(999);
			Assert.False(points.m_comma.activeSelf || points.m_upperPoints.gameObject.activeSelf);
		}
	}
}
