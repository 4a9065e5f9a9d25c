using System.Linq;
using GameMenu;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuPhotoTests
	{
		[Fact]
		public void ThePhotoButtonOpensThePhotoPageListingTheStagesPhotosFromTheServerAndItsGachaAsksToPayFilms()
		{
			{
				GameMenuManager menu = MenuWorld.Menu();
				Assert.Equal(0, Host.Program.Steps("click", "PhotoButton", "wait", "1"));
				Assert.Equal(MENUPRIMARYPAGE.PHOTO, menu.nowPrimary);
				GameMenuPhotoPageManager page = menu.primaryPageRoot[4].GetComponent<GameMenuPhotoPageManager>();
				Transform p = page.transform;
				string listed = string.Join(",", page.GetComponentsInChildren<GameMenuPhotoList>().Select(l => l.data.PhotoNo + (l.data.IsUnlock ? "Lv" + l.data.PhotoLv : "locked")));
				Assert.Equal("1locked,2Lv3", listed);
				Assert.Equal("[i]1", p.Find("Num").GetComponent<UILabel>().text);
				Assert.Equal("[i]3", p.Find("Max").GetComponent<UILabel>().text);
				Assert.Contains("[b]Kabukicho", page.GetComponentsInChildren<UILabel>().Select(l => l.text));
				Assert.Equal("[b]Shinjuku  フォトガチャ", p.Find("ButtonToGacha/Label").GetComponent<UILabel>().text);
				Assert.Equal("Button25@button", p.Find("ButtonToGacha").GetComponent<Evac_UIButton>().normalSprite);

				Assert.Equal(0, Host.Program.Steps("click", "ButtonToGacha", "wait", "0.5"));
				GameMenuPhotoPopupWindowGachaConfirm confirm = Object.FindObjectOfType<GameMenuPhotoPopupWindowGachaConfirm>();
				Assert.NotNull(confirm);
				Assert.Equal("Shinjuku フォトガチャを実行します", confirm.transform.Find("Type").GetComponent<UILabel>().text);
				Assert.Equal("5", confirm.transform.Find("Before").GetComponent<UILabel>().text);
				Assert.Equal("3", confirm.transform.Find("After").GetComponent<UILabel>().text);
				Assert.Empty(EngineHost.Exceptions);
			}
		}
	}
}
