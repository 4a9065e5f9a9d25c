/*
 * Covers three parts of the tutorial system. The first test runs a new player's menu through host
 * steps: the FIRST_MENU tutorial up to a mission's start, the battle and its Result, then the
 * PHOTO tutorial, whose hole, mask sizes and arrow are checked. The second resets the tutorial
 * data and checks that the last battle tutorial stays needed until its flag is added. The third
 * builds a UIRoot by hand and checks how TouchLimitManager holds and switches the registered mask
 * objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTutorialTests
	{
		/// <summary>A new player's menu through the host's steps: the first tutorial goes on (each message typed out, faded in) as the player
		/// takes each step it points at, the footer's mission button, an area of the map, the area's first mission (the character release window,
		/// whose opening clip ends, then a tap: the partner message), and ends at the mission's start. The battle lost and the Result's taps back
		/// to the menu, the photo page starts the PHOTO tutorial: its hole and arrow around the page's list header, then the taps go on to its end.</summary>
		[Fact]
		public void TheFirstMenuTutorialEndsAtTheMissionsStartAndThePhotoTutorialStartsOnTheMenuAfterTheResult()
		{
			// Stage info is cleared before the run and again in the finally at 397, so a failed or
			// timed-out battle does not leave it behind.
			BCR_TPS_Database.ClearStageInfo();
			MenuWorld.Menu();
			GameMenuTutorialManager tutorial = Singleton<GameMenuTutorialManager>.Instance;
			TutorialDataManager data = Singleton<TutorialDataManager>.Instance;
			// Entry lists are indexed by the tutorial type's value minus one.
			GameMenuTutorial.Entry[] steps = GameMenuTutorialData.entry[(int)TutorialType.FIRST_MENU - 1];
			Assert.True(World.RunUntil(() => tutorial.messageLabel.text == steps[0].text));
			Assert.Equal(0, Host.Program.Steps("click", "MissionButton", "wait", "3"));
			Assert.Equal(steps[1].text, tutorial.messageLabel.text);
			Assert.Equal(0, Host.Program.Steps("click", "AreaTarget_0", "click", "BGCollider", "wait", "2"));
			Assert.Equal(steps[2].text, tutorial.messageLabel.text);
			Assert.Equal(0, Host.Program.Steps("click", "MissionListTab_0/MissionTab_btn", "wait", "3"));
			Assert.NotNull(GameObject.Find("GameMenuTutorialRoot(Clone)/UiResult_CharaRelease"));
			Assert.Equal(0, Host.Program.Steps("click", "Tutorial/Collider", "wait", "3"));
			Assert.Equal(steps[4].text, tutorial.messageLabel.text);
			// FIRST_MENU stays needed through every earlier step and is cleared only by the
			// mission's start button at 393.
			Assert.True(data.IsNeedTutorial(TutorialType.FIRST_MENU));
			Assert.Equal(0, Host.Program.Steps("click", "Button15_01/Button15", "wait", "1"));
			Assert.False(data.IsNeedTutorial(TutorialType.FIRST_MENU));

			// The wait also ends as soon as an exception is recorded, so a crash does not use up
			// the 90 seconds; the later Assert.Empty then reports it.
			try { Assert.True(World.RunUntil(() => Application.loadedLevelName == "Result" || EngineHost.Exceptions.Count > 0, 90f)); }
			finally { BCR_TPS_Database.ClearStageInfo(); }
			Assert.Equal(0, Host.Program.Steps("wait", "5", "tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3", "tap", "wait", "3",
				"tap", "wait", "3", "click", "ButtonToClose", "wait", "8"));
			Assert.Equal("GameMenu", Application.loadedLevelName);
			// The singleton is read again after the scene change instead of reusing the earlier
			// reference.
			tutorial = Singleton<GameMenuTutorialManager>.Instance;
			Assert.False(tutorial.tutorialObj.activeSelf);

			Assert.Equal(0, Host.Program.Steps("click", "PhotoButton", "wait", "3"));
			string[] photo = GameMenuTutorialData.entry[(int)TutorialType.PHOTO - 1].Select(e => e.text).ToArray();
			Assert.Equal(photo[0], tutorial.messageLabel.text);
			GameMenuTutorialColliderManager limit = tutorial.colMgr;
			Assert.False(limit.collider.enabled);
			// The hole starts at x -291 and y 480 and is 590 wide and 80 high.
			Assert.Equal(new Rect(-291f, 480f, 590f, 80f), limit.holeRect);
			// The left mask's width is written as -291 + 320 = 29, the gap between x -320 and the
			// hole's left edge.
			Assert.Equal((88, -291f + 320f), (limit.topSprite.height, limit.leftSprite.width));
			Transform arrow = tutorial.optionObj.transform.GetChild(0);
			Assert.Equal(new Vector3(0f, 410f, 0f), arrow.localPosition);
			// The arrow's z angle is compared at three decimal places.
			Assert.Equal(180f, arrow.eulerAngles.z, 3);
			Assert.Equal(0, Host.Program.Steps("click", "Tutorial/Collider", "wait", "3"));
			Assert.Equal(photo[1], tutorial.messageLabel.text);
			Assert.Equal(0, Host.Program.Steps("click", "Tutorial/Collider", "wait", "3"));
			Assert.False(data.IsNeedTutorial(TutorialType.PHOTO));
			Assert.False(tutorial.tutorialObj.activeSelf);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void AfterTheTutorialResetTheLastBattleTutorialIsStillNeededUntilItIsPlayed()
		{
			MenuWorld.Systems();
			TutorialDataManager tutorial = Singleton<TutorialDataManager>.Instance;
			tutorial.StartCoroutine(tutorial.ResetTutorialData());
			// Waiting for api/tutorial/set shows that the reset coroutine has reached its server
			// call.
			Assert.True(World.RunUntil(() => System.Array.IndexOf(World.Asked(), "api/tutorial/set") >= 0));
			// The last battle tutorial is BATTLE_FIGHT1 offset by the value of TUTO08.
			TutorialType last = TutorialType.BATTLE_FIGHT1 + (int)BCR_TPS_UI.BattleTutoId.TUTO08;
			Assert.True(tutorial.IsNeedTutorial(last));
			tutorial.AddTutorialFlag(last);
			Assert.False(tutorial.IsNeedTutorial(last));
			// TutorialData is a bit mask: bit 0 stays set after the reset, and adding the flag
			// sets the bit at the value of last. The 1L operand makes it a long shift, so values
			// above 31 still fit.
			Assert.Equal(1L | 1L << (int)last, tutorial.TutorialData);
		}

		[Fact]
		public void RegisteredTouchLimitObjectsWaitInactiveUnderTheUIRootAndOnlyTheSpecifiedOneIsOn()
		{
			World.Launch();
			GameObject root = new GameObject("UIRoot", typeof(UIRoot));
			new GameObject("Camera", typeof(Camera), typeof(UICamera)).transform.parent = root.transform;
			GameObject manager = new GameObject("TouchLimit", typeof(TouchLimitManager));
			manager.transform.parent = root.transform;
			GameObject register = new GameObject("Register");
			Inspector.Set(register.AddComponent<TouchLimitObjectRegister>(), "m_TouchLimitObjectPrefabs",
				new[] { new GameObject("Mask0", typeof(BoxCollider)), new GameObject("Mask1", typeof(BoxCollider)) });
			// One frame lets the components start: the register hands its masks to the manager and
			// destroys itself.
			EngineHost.Step(1f / 30f);

			TouchLimitManager limit = TouchLimitManager.Instance;
			// Unity's overloaded == reports a destroyed object as null, which is how the
			// register's removal is seen.
			Assert.True(register == null);
			Assert.Equal(2, limit.GetSpecifiedTouchLimitObjectNum());
			GameObject mask0 = limit.GetSpecifiedTouchLimitObject(0).GameObject, mask1 = limit.GetSpecifiedTouchLimitObject(1).GameObject;
			Assert.Equal("TouchLimitObjectList", mask0.transform.parent.name);
			// The masks are moved under a TouchLimitObjectList object whose parent is the UIRoot.
			Assert.Same(root.transform, mask0.transform.parent.parent);
			Assert.False(mask0.activeSelf || mask1.activeSelf);

			limit.SetActiveSpecifiedTouchLimitObject(0);
			Assert.True(mask0.activeSelf);
			limit.SetActiveSpecifiedTouchLimitObject(1);
			// Turning on mask 1 turns mask 0 off, so at most one mask is active at a time.
			Assert.False(mask0.activeSelf);
			Assert.True(mask1.activeSelf);
			limit.SetDeactiveSpecifiedTouchLimitObject();
			Assert.False(mask1.activeSelf);
			// After deactivation no mask is current, which the manager reports as -1.
			Assert.Equal(-1, limit.GetCurrentSpecifiedTouchLimitId());
		}
	}
}
