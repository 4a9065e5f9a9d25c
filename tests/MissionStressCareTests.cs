/*
 * Tests the extraordinary stress care popup opened from the support character info. Each test
 * loads one character master row into the resident managers and opens the window for a
 * SupportCharacter. After a second of engine time it reads the values before and after the care
 * from the window's labels. A character already at the crime coefficient lower limit gets a
 * refusal popup and no window.
 */
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MissionStressCareTests
	{
		/// <summary>The resident managers with the character master of Masaoka (crime coefficient limits 20.0-220.0).</summary>
		private static void MenuWithCharacterMaster()
		{
			World.Resident();
			// Limits are stored in tenths, as are the character's crime coefficients, so 1234
			// shows as 123.4.
			MasterDataManager.Instance.UpdateMasterData("[{'character_id':2001,'crime_coef_upper_limit':2200,'crime_coef_lower_limit':200," +
				"'body_coef_corr':50,'intelli_coef_corr':0,'mental_coef_corr':100,'mental_coef_def':40}]", MasterDataManager.MasterDataType.CHARACTER);
		}

		private static string Plates(Component window, string root)
		{
			string digits = string.Empty;
			// Joins the label texts under the named child in hierarchy order, separated by spaces;
			// the child must exist.
			foreach (UILabel l in window.transform.Find(root).GetComponentsInChildren<UILabel>()) digits += l.text + " ";
			return digits.Trim();
		}

		[Fact]
		public void ExtraordinaryStressCareShowsTheCoefficientsBeforeAndAfterTheCare()
		{
			MenuWithCharacterMaster();
			SupportCharacter masaoka = new SupportCharacter { CharacterId = 2001, CrimeCoef = 1234, BodyCoef = 50, IntelliCoef = 60, MentalCoef = 2 };

			GameMenuCharacterPopWindowExtraordinaryStressCare window = GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(masaoka, null);
			Assert.NotNull(window);
			EngineHost.Run(1f);

			Assert.Equal("MasaokaName@sprite", window.NamePlate.GetComponent<UISprite>().spriteName);
			Assert.Equal("123.4", MissionScene.Text(window, "CrimeCoefBeforeLabel"));
			Assert.Equal("50 60 2", Plates(window, "Before"));
			// half of the way down to the lower limit; each coefficient loses at least one point, one that would fall below 1 goes back to its default
			Assert.Equal("71.7", MissionScene.Text(window, "CrimeCoefAfterLabel"));
			// From 123.4, half of the 103.4 above the 20.0 limit is 51.7, which leaves 71.7.
			Assert.Equal("-51.7", MissionScene.Text(window, "CrimeCoefDiffLabel"));
			Assert.Equal("-1 -1 0", MissionScene.Text(window, "BodyCoefDiffLabel") + " " + MissionScene.Text(window, "IntellgenceCoefDiffLabel") + " " + MissionScene.Text(window, "MentalCoefDiffLabel"));
			Assert.Equal("49 59 40", Plates(window, "After"));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void StressCareIsRefusedAtTheLowerLimitAndTheLastSupportGetsTheFullCorrection()
		{
			MenuWithCharacterMaster();
			SupportCharacter calm = new SupportCharacter { CharacterId = 2001, CrimeCoef = 200, BodyCoef = 50, IntelliCoef = 60, MentalCoef = 70 };
			// At 200, equal to the lower limit, the care is refused: no window is returned and a
			// general popup with the care title opens instead.
			Assert.Null(GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(calm, null));
			Evac_PopupWindowGeneral refusal = Evac_PopupWindowManager.Instance.GetComponentInChildren<Evac_PopupWindowGeneral>();
			Assert.Equal("臨時ストレスケア", refusal.titleLabelJP.text);

			SupportCharacter masaoka = new SupportCharacter { CharacterId = 2001, CrimeCoef = 1234, BodyCoef = 50, IntelliCoef = 60, MentalCoef = 70, ExStressCareNum = 7 };
			// With LastSupportChara equal to the character id and ExStressCareNum set, each
			// coefficient drops by 8 instead of 1, so 50, 60 and 70 become 42, 52 and 62.
			GameMenuCharacterPopWindowExtraordinaryStressCare window = GameMenuCharacterPopWindowSupportCharInfo.PopupExtraordinaryStressCareWindow(masaoka, new PlayerBase { LastSupportChara = 2001 });
			EngineHost.Run(1f);
			// ceil(0.02 * 15 * 100 * 517 / 2000) = 8 for every coefficient
			Assert.Equal("42 52 62", Plates(window, "After"));
		}
	}
}
