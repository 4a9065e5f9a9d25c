using UnityEngine;
using Xunit;

namespace Tests
{
	public class UiKitPopupTests
	{
		private static GameObject SystemMessagePrefab()
		{
			GameObject prefab = new GameObject("SystemMessage");
			BCR_Popup_SystemMessage popup = prefab.AddComponent<BCR_Popup_SystemMessage>();
			GameObject label = new GameObject("Message");
			label.transform.parent = prefab.transform;
			popup.m_message = label.AddComponent<UILabel>();
			GameObject ok = new GameObject("OK");
			ok.transform.parent = prefab.transform;
			ok.AddComponent<UIButton>();
			Inspector.Set(popup, "m_buttons", new[] { new OBMEREX_PopupController.PopupButton { type = OBMEREX_PopupController.PopupButton.PrefabType.PrefabInstance, button = ok } });
			Inspector.Set(popup, "m_openAnim", new OBMEREX_PopupController.PopupAnim { anim = new AnimationClip { name = "open" } });
			Inspector.Set(popup, "m_closeAnim", new OBMEREX_PopupController.PopupAnim { anim = new AnimationClip { name = "close" } });
			return prefab;
		}

		[Fact]
		public void SystemMessageOpensFromItsPrefabWithTheTextAndItsButtonClosesIt()
		{
			World.Launch();
			GameObject system = new GameObject("PopupSystem");
			system.AddComponent<OBMEREX_PopupFactory>();
			system.AddComponent<OBMEREX_PopupManager>();
			BCR_PopupRootLayout layout = new GameObject("PopupLayout").AddComponent<BCR_PopupRootLayout>();
			Inspector.Set(layout, "m_system_message", SystemMessagePrefab());

			layout.Open_SystemMessage("maintenance");
			BCR_Popup_SystemMessage opened = system.GetComponentInChildren<BCR_Popup_SystemMessage>();
			Assert.NotNull(opened);
			Assert.Equal("maintenance", opened.m_message.text);
			Assert.True(opened.GetComponent<Animation>().IsPlaying("open"));

			UICamera.Notify(opened.transform.Find("OK").gameObject, "OnClick", null);
			EngineHost.Step(1f / 30f);
			Assert.True(opened == null);
			Assert.Null(system.GetComponentInChildren<BCR_Popup_SystemMessage>());
		}

		[Fact]
		public void APopupThatDoesNotStackClosesTheOnesBelow()
		{
			World.Launch();
			GameObject system = new GameObject("PopupSystem");
			OBMEREX_PopupFactory factory = system.AddComponent<OBMEREX_PopupFactory>();
			system.AddComponent<OBMEREX_PopupManager>();
			GameObject prefab = SystemMessagePrefab();

			OBMEREX_Popup first = factory.Open(new OBMEREX_Popup(prefab));
			OBMEREX_PopupController firstWindow = first.controller;
			factory.Open(new OBMEREX_Popup(prefab));
			EngineHost.Step(1f / 30f);
			Assert.Equal(2, system.GetComponentsInChildren<BCR_Popup_SystemMessage>().Length);

			OBMEREX_Popup alone = new OBMEREX_Popup(prefab);
			alone.stack = false;
			factory.Open(alone);
			EngineHost.Step(1f / 30f);
			Assert.True(firstWindow == null);
			Assert.Single(system.GetComponentsInChildren<BCR_Popup_SystemMessage>());
		}
	}
}
