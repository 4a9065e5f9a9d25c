using System.Linq;
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuPhotoTests
	{
		private static string Listed(GameMenuPhotoPageManager page)
		{
			// Each tile becomes its photo number plus "Lv" and its level, or "locked", joined in
			// child order; for example "1locked,2Lv3".
			return string.Join(",", page.GetComponentsInChildren<GameMenuPhotoList>().Select(l => l.data.PhotoNo + (l.data.IsUnlock ? "Lv" + l.data.PhotoLv : "locked")));
		}

		/// <summary>The photo page through the host: the stage's photos from the master and api/user/boot, the gacha's confirmation of the films
		/// it costs, then the gacha (api/gacha/photo/exec): the photo got plays its animation from the photo's bundle until the player's tap, and
		/// the list shows the photo unlocked.</summary>
		[Fact]
		public void ThePhotoGachaPaysFilmsAndGivesAPhotoThatTheListThenShows()
		{
			GameMenuManager menu = MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "PhotoButton", "wait", "1"));
			Assert.Equal(MENUPRIMARYPAGE.PHOTO, menu.nowPrimary);
			// Slot 4 of the primary pages holds the photo page.
			GameMenuPhotoPageManager page = menu.primaryPageRoot[4].GetComponent<GameMenuPhotoPageManager>();
			Transform p = page.transform;
			Assert.Equal("1locked,2Lv3", Listed(page));
			// Num counts the unlocked photos and Max counts all four across both pages (1 and 2
			// here, 3 and 4 on the next page). After the gacha, Num goes from 1 to 2.
			Assert.Equal(("[i]1", "[i]4"), (p.Find("Num").GetComponent<UILabel>().text, p.Find("Max").GetComponent<UILabel>().text));
			Assert.Contains("[b]Kabukicho", page.GetComponentsInChildren<UILabel>().Select(l => l.text));
			Assert.Equal("[b]Shinjuku  フォトガチャ", p.Find("ButtonToGacha/Label").GetComponent<UILabel>().text);
			Assert.Equal("Button25@button", p.Find("ButtonToGacha").GetComponent<Evac_UIButton>().normalSprite);

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToGacha", "wait", "0.5"));
			GameMenuPhotoPopupWindowGachaConfirm confirm = Object.FindObjectOfType<GameMenuPhotoPopupWindowGachaConfirm>();
			Assert.Equal("Shinjuku フォトガチャを実行します", confirm.transform.Find("Type").GetComponent<UILabel>().text);
			// Films go from 5 to 3, so this gacha costs 2. Item 1001 is checked at 3 at the end.
			Assert.Equal(("5", "3"), (confirm.transform.Find("Before").GetComponent<UILabel>().text, confirm.transform.Find("After").GetComponent<UILabel>().text));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToYes", "wait", "8"));
			Assert.Contains("api/gacha/photo/exec", World.Asked());
			GameMenuCommonPhotoGet get = menu.photoGetAnimation;
			// The first tile's level label is held across the gacha, so the same label shows
			// "[i]0" during the animation and "[i]1" after it.
			UILabel level = p.Find("List/Scroll/GameMenuPhotoList(Clone)/Level").GetComponent<UILabel>();
			Assert.True(get.isPlaying && get.goActive);
			Assert.Equal("[i]0", level.text);
			// The get animation stays up until this tap.
			Assert.Equal(0, Host.Program.Steps("tap", "wait", "3"));
			Assert.False(get.isPlaying || get.goActive);
			Assert.Equal(("1Lv1,2Lv3", "[i]1"), (Listed(page), level.text));
			Assert.Equal("[i]2", p.Find("Num").GetComponent<UILabel>().text);
			Assert.Equal(3, Singleton<ItemDataManager>.Instance.GetUserItemNum(1001));
			Assert.Empty(EngineHost.Exceptions);
		}

		/// <summary>The photo page's own buttons through the host: a locked photo's release info (its area's missions), an unlocked photo's details
		/// (its image from the photo's bundle), the next page (the photos of no stage, medal ones first), their sort (special ones first), the
		/// previous page back to the stage with its area headers, and the way back to the main page.</summary>
		[Fact]
		public void APhotosTileOpensItsReleaseInfoOrDetailsAndThePagesTurnAndSort()
		{
			GameMenuManager menu = MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "PhotoButton", "wait", "1", "click", "GameMenuPhotoList(Clone)", "wait", "0.5"));
			GameMenuPhotoPageManager page = menu.primaryPageRoot[4].GetComponent<GameMenuPhotoPageManager>();
			Transform release = Object.FindObjectOfType<GameMenuPhotoPopupWindowPhotoReleaseInfo>().transform;
			Assert.Equal(new[] { "[i]PHOTO No : 0001", "Kabukicho", "First", "Second" }, new[] { "No", "Area", "Mission0", "Mission1" }.Select(n => release.Find(n).GetComponent<UILabel>().text));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToClose", "wait", "0.5"));
			Assert.Null(Object.FindObjectOfType<GameMenuPhotoPopupWindowPhotoReleaseInfo>());
			// The host's click by name reached the first tile above, so the second tile (photo 2,
			// unlocked) is notified directly.
			UICamera.Notify(page.GetComponentsInChildren<GameMenuPhotoList>()[1].gameObject, "OnClick", null);
			GameMenuPhotoPopupWindowDetails details = null;
			// The details popup counts as open only once its image texture has arrived from the
			// bundle.
			Assert.True(World.RunUntil(() => (details = Object.FindObjectOfType<GameMenuPhotoPopupWindowDetails>()) != null && details.transform.Find("PhotoImage").GetComponent<UITexture>().mainTexture != null));
			Assert.Equal(("[i]PHOTO No : 0002", "[b][i]3"), (details.transform.Find("No").GetComponent<UILabel>().text, details.transform.Find("Level").GetComponent<UILabel>().text));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToClose", "wait", "0.5"));

			Assert.Equal(0, Host.Program.Steps("click", "ButtonToNext", "wait", "0.5"));
			// The next page holds photos 3 and 4 under the other-photo header, with no area
			// headers.
			Assert.Equal(("3locked,4locked", "[b][i]OTHER PHOTO LIST"), (Listed(page), page.transform.Find("ListTop/Label").GetComponent<UILabel>().text));
			Assert.Empty(page.GetComponentsInChildren<UILabel>().Where(l => l.text == "[b]Kabukicho"));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToSort", "wait", "0.5", "click", "ButtonToSpecial", "wait", "0.5"));
			// The special sort reverses that page's order to 4, 3.
			Assert.Equal("4locked,3locked", Listed(page));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToPrev", "wait", "0.5"));
			// The previous page restores the stage's list unchanged, with both area headers.
			Assert.Equal("1locked,2Lv3", Listed(page));
			Assert.Contains("[b]Okubo", page.GetComponentsInChildren<UILabel>().Select(l => l.text));
			Assert.Equal(0, Host.Program.Steps("click", "ButtonToMain", "wait", "1"));
			Assert.Equal(MENUPRIMARYPAGE.MAIN, menu.nowPrimary);
			Assert.Empty(EngineHost.Exceptions);
		}
	}
}
