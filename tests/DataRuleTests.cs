using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class DataRuleTests
	{
		private static string Ago(double hours) => TimeFromDate.ElapsedTimeFromDate(At(-hours));
		private static string Left(double hours) => TimeFromDate.RamingTimeFromDate(At(hours));
		private static string At(double hours) => DateTime.Now.AddHours(hours).ToString("yyyy-MM-dd HH:mm:ss");

		[Fact]
		public void ElapsedAndRemainingTimeReadInTheLargestWholeUnit()
		{
			Assert.Equal("現在", TimeFromDate.ElapsedTimeFromDate("null"));
			Assert.Equal("3日前", Ago(73));
			Assert.Equal("2時間前", Ago(2.5));
			Assert.Equal("5分前", Ago(0.09));
			Assert.Equal("999日前", Ago(24 * 1200));
			Assert.Equal("終了", TimeFromDate.RamingTimeFromDate(""));
			Assert.Equal("1日", Left(30));
			Assert.Equal("23時間", Left(23.5));
			Assert.Equal("令和2年5月1日", TimeFromDate.ConvertWareki(new DateTime(2020, 5, 1), "ggy年M月d日"));
		}

		[Fact]
		public void ScreenFaderFadesOverTimeAndHoldsTouchesMeanwhile()
		{
			ScreenFader fader = World.Resident().GetComponent<ScreenFader>();
			EngineHost.Run(1f, 1f / 30f); // the portal title's fade-in
			GameObject go = fader.gameObject;
			ScreenFaderWrapper wrapper = new GameObject("SubFader").AddComponent<ScreenFaderWrapper>();
			UIPanel panel = wrapper.gameObject.AddComponent<UIPanel>();
			wrapper.SetObject(Singleton<ScreenFader>.Instance, panel);

			wrapper.FadeOut(Color.black, 0.5f, true);
			EngineHost.Run(0.3f, 1f / 30f);
			Assert.True(fader.IsActive() && fader.IsFadeOut() && wrapper.IsActive() && go.GetComponent<BoxCollider>().enabled);
			EngineHost.Run(0.3f, 1f / 30f);
			Assert.False(fader.IsActive() || fader.IsFadeNone() || go.GetComponent<BoxCollider>().enabled);

			fader.FadeIn(0.5f);
			Assert.True(fader.IsFadeIn());
			EngineHost.Run(0.6f, 1f / 30f);
			Assert.True(fader.IsFadeNone());

			wrapper.FadeOut(Color.black, 0.5f);
			EngineHost.Run(0.25f, 1f / 30f);
			Assert.InRange(panel.alpha, 0.5f, 0.95f);
			Assert.True(wrapper.IsActive());
			EngineHost.Run(0.3f, 1f / 30f);
			Assert.True(panel.alpha == 1f && !wrapper.IsActive());
		}

		[Fact]
		public void CommonButtonTakesATapAndIgnoresAnotherWithinATenthOfASecond()
		{
			World.Resident();
			GameObject go = new("Button");
			UISprite sprite = go.AddComponent<UISprite>();
			go.AddComponent<BoxCollider>().size = new Vector3(100f, 40f, 1f);
			CommonButton button = go.AddComponent<CommonButton>();
			go.AddComponent<UIButton>().onClick.Add(new EventDelegate(button, "Click"));
			EngineHost.Step(1f / 30f);

			UICamera.Notify(go, "OnClick", null);
			Assert.True(button.IsClick);
			button.ResetState();
			UICamera.Notify(go, "OnClick", null);
			Assert.False(button.IsClick);
			EngineHost.Run(0.15f, 1f / 30f);
			UICamera.Notify(go, "OnClick", null);
			Assert.True(button.IsClick);

			button.SetEnabledButton(false);
			Assert.Equal(Vector3.zero, go.GetComponent<BoxCollider>().size);
			Assert.Equal(Color.gray, sprite.color);
			button.SetEnabledButton(true);
			Assert.Equal(new Vector3(100f, 40f, 1f), go.GetComponent<BoxCollider>().size);
		}

		[Fact]
		public void LifespanCheckMakesItsObjectOnlyWithoutAMenuManager()
		{
			World.Launch();
			LifespanCheck check = new GameObject("Check").AddComponent<LifespanCheck>();
			check.obj = new GameObject("Menu");
			EngineHost.Step(1f / 30f);
			Assert.NotNull(GameObject.Find("Menu(Clone)"));
			Assert.True(check == null);

			new GameObject("MenuManager");
			new GameObject("Check2").AddComponent<LifespanCheck>().obj = new GameObject("Other");
			EngineHost.Step(1f / 30f);
			Assert.Null(GameObject.Find("Other(Clone)"));
		}

		[Fact]
		public void WebViewDialogOpensItsPageWithTheUsersLoginOnTheGameServer()
		{
			World.Resident();
			DialogWebView dialog = new GameObject("WebDialog").AddComponent<DialogWebView>();
			dialog.webType = DialogWebView.WEBTYPE.OPEN_URL;
			dialog.url = GlobalDataManager.SERVER_PATH + "news/index.html";
			dialog.htmlWidth = 600f;
			dialog.htmlHeight = 800f;
			EngineHost.Step(1f / 30f);

			WebViewObject view = dialog.webViewObject;
			Assert.Equal(dialog.url, view.Url);
			Assert.True(view.Visibility);
			Assert.Equal(new[] { 20, 168, 20, 168 }, new[] { view.MarginLeft, view.MarginTop, view.MarginRight, view.MarginBottom });
		}

		[Fact]
		public void ErrorMessagesComeFromTheirMasterFileWithAFallbackForUnknownCodes()
		{
			MessageDataManager messages = World.Resident().GetComponent<MessageDataManager>();

			Assert.Equal("通信がタイムアウトしました。\n通信環境の良い場所で再度お試しください。", messages.GetErrorMessage(99996));
			Assert.Equal(messages.GetMessage(99999), messages.GetErrorMessage(4242));
			Assert.Null(messages.GetMessage(99998));
			Assert.Equal(new List<int> { 5800, 99996, 99997, 99999 }, messages.GetMessageIDList(MessageDataManager.MESSAGE_TYPE.ERROR));
		}

	}
}
