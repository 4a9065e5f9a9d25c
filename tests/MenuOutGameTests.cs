using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuOutGameTests
	{
		/// <summary>Logs in on the title and takes one of its buttons to the out-game scene.</summary>
		private static BCR_PanelRootLayout OutGameFrom(System.Action<BCR_Title> button)
		{
			World.Launch();
			EngineHost.Run(0.5f);
			Input.Tap(new Vector2(Screen.width / 2, Screen.height / 2));
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "Title" && World.Login.IsLoggedIn()));
			EngineHost.Run(0.3f);
			button(Object.FindObjectOfType<BCR_Title>());
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "OutGame"));
			EngineHost.Run(1f, 1f / 30f);
			return Object.FindObjectOfType<BCR_PanelRootLayout>();
		}

		[Fact]
		public void TitleMyPageOpensTheOutGameMyPageWithItsBannersAndTheMenuTakesItToGvG()
		{
			BCR_PanelRootLayout layout = OutGameFrom(title => title.OnButtonMyPage());
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.TOP, layout.TYPE);
			Assert.Equal("user name", layout.transform.Find("Status/User/Name").GetComponent<UILabel>().text);
			Transform banners = layout.transform.Find("MyPage/UI/Grid");
			Assert.Equal(5, banners.childCount);
			Assert.Equal(Vector3.zero, banners.GetChild(1).localPosition);
			EngineHost.Run(8.5f, 1f / 30f);
			Assert.Equal(Vector3.zero, banners.GetChild(2).localPosition);

			BCR_MenuRootLayout menuLayout = layout.GetComponentInChildren<BCR_MenuRootLayout>();
			GameObject menuPanel = layout.transform.Find("Menu/Panel").gameObject;
			Assert.False(menuPanel.activeSelf);
			menuLayout.OpenMenu();
			Assert.True(menuPanel.activeSelf);
			layout.GetComponentInChildren<BCR_MenuRootBase>().LoadPanel_GvG();
			EngineHost.Run(1f, 1f / 30f);
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.GVG, layout.TYPE);
			Assert.False(menuPanel.activeSelf);
			Assert.False(layout.transform.Find("MyPage").gameObject.activeSelf);
			Assert.True(layout.transform.Find("GvG/UI/Skills").childCount > 0);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void BackFromTheGvGSceneTheOutGameOpensOnTheGvGPanel()
		{
			BCR_PanelRootLayout layout = OutGameFrom(title =>
			{
				title.OnButtonGvG();
				Assert.True(World.RunUntil(() => Application.loadedLevelName == "GvG"));
				EngineHost.Run(1f, 1f / 30f);
				OBMEREX_SingletonMonoBehaviour<BCR_SceneManager>.Instance.LoadScene_OUTGAME();
			});
			Assert.Equal(BCR.Panel.RootLayout.LAYOUT_TYPE.GVG, layout.TYPE);
			Assert.True(layout.transform.Find("GvG").gameObject.activeSelf);
			Assert.False(layout.transform.Find("MyPage").gameObject.activeSelf);
		}
	}
}
