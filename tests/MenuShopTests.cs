using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuShopTests
	{
		private static GameMenuShopPopupWindowShop ShopPopup()
		{
			GameMenuShopPopupWindowShop shop = new GameObject("Shop", typeof(UIPanel)).AddComponent<GameMenuShopPopupWindowShop>();
			shop.alphaBG = new GameObject("BG").AddComponent<UIWidget>();
			EngineHost.Step(1f / 30f);
			return shop;
		}

		[Fact]
		public void TheStoreListsTheProductsAtTheServerPriceAndAnUnpaidPurchaseGrantsNothingAndEndsInThePurchaseError()
		{
			MenuWorld.Systems();
			Singleton<ShopDataManager>.Instance.AllShopItems.AddRange(new[] {
				new ShopItem { SellId = 1, ItemId = 1001, ItemNum = 1, Price = 120, ProductId = "film1" },
				new ShopItem { SellId = 2, ItemId = 1001, ItemNum = 3, Price = 360, ProductId = "film3" } });
			GoogleIAB.testSkus = new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "film1", price = "¥120" }, new GoogleSkuInfo { productId = "film3", price = "¥300" } };

			Singleton<PaymentControlManager>.Instance.GetProductListProcess();
			Assert.True(World.RunUntil(() => !Singleton<PaymentControlManager>.Instance.IsActive()));
			Assert.Equal("film1", Assert.Single(Singleton<ShopDataManager>.Instance.ShopItems).ProductId);

			ShopPopup().Pop_BuyResult(null);
			DialogManager dialog = null;
			Assert.True(World.RunUntil(() => (dialog = Singleton<GlobalDataManager>.Instance.GetComponentInChildren<DialogManager>()) != null));
			Assert.StartsWith("5423 : ", dialog.mainMessage.text);
			Assert.False(Singleton<PaymentControlManager>.Instance.saveData.isPurchaseNow);
			EngineHost.Run(1f, 1f / 30f);
			UICamera.Notify(dialog.GetComponentsInChildren<DialogInputHandler>()[1].gameObject, "OnClick", null);
			Assert.True(World.RunUntil(() => dialog == null));
			Assert.Equal(0, Singleton<ItemDataManager>.Instance.GetUserItemNum(1001));
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void APurchaseOverTheMonthlyLimitOnlyWarnsWithWhatIsLeftToSpend()
		{
			MenuWorld.Systems();
			Singleton<ShopDataManager>.Instance.AllShopItems.Add(new ShopItem { ItemId = 1001, Price = 1200, ProductId = "film10", IsViewList = true });
			PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
			player.AgeVerification = (int)AGE_VERIFICATION_STATUS.UNDER_18;
			player.Purchased = 4500;
			player.PurchasedMax = 5000;

			ShopPopup().Pop_BuyResult(null);
			GameMenuPopupWindowWarning warning = Singleton<Evac_PopupWindowCommunicationManager>.Instance.GetComponentInChildren<GameMenuPopupWindowWarning>();
			Assert.EndsWith("今月はあと￥500の購入が可能です。", warning.message.text);
			EngineHost.Run(0.5f, 1f / 30f);
			Assert.False(Singleton<PaymentControlManager>.Instance.IsActive());
			Assert.Null(Singleton<GlobalDataManager>.Instance.GetComponentInChildren<DialogManager>());
		}
	}

	/// <summary>The out-game menu's world: the resident managers that the title scene leaves to the menu.</summary>
	public static class MenuWorld
	{
		/// <summary>The game's resident managers, as the title scene leaves them.</summary>
		public static GameObject Systems()
		{
			World.Launch();
			GameObject system = new GameObject("GameSystem");
			Object.DontDestroyOnLoad(system);
			system.AddComponent<GlobalDataManager>();
			system.AddComponent<SaveDataManager>();
			system.AddComponent<PlayerDataManager>();
			system.AddComponent<ErrorManager>();
			GameObject popups = new GameObject("PopupWindowRoot", typeof(Evac_PopupWindowCommunicationManager));
			popups.transform.parent = system.transform;
			system.AddComponent<CommunicationManager>().popupWindowRoot = popups;
			system.AddComponent<ShopDataManager>();
			system.AddComponent<ItemDataManager>();
			system.AddComponent<PaymentControlManager>();
			system.AddComponent<MessageDataManager>();
			system.AddComponent<Evac_PopupWindowManager>();
			SoundManager sound = system.AddComponent<SoundManager>();
			sound.loader = system.AddComponent<Evac_SoundLoadManager>();
			sound.audioListener = system.AddComponent<AudioListener>();
			ScreenColliderManager.SetCollider(false);
			EngineHost.Step(1f / 30f);
			Singleton<GlobalDataManager>.Instance.SetDialogObject(system);
			return system;
		}

		/// <summary>The resident managers with the player, the supporter (character 1) and the tutorials as the boot leaves them for the menu.</summary>
		public static GameObject MenuSystems()
		{
			GameObject system = Systems();
			foreach (System.Type t in new[] { typeof(TutorialDataManager), typeof(MasterDataManager), typeof(ResourceManager), typeof(PhotoDataManager),
				typeof(CharacterDataManager), typeof(MedalDataManager), typeof(BoxDataManager), typeof(ScreenFader), typeof(AssetBundleDataManager), typeof(MissionDataManager) })
				system.AddComponent(t);
			Singleton<MasterDataManager>.Instance.UpdateMasterData("[{\"character_id\":1,\"name_ja\":\"Ginoza\",\"type\":1}]", MasterDataManager.MasterDataType.CHARACTER);
			Singleton<PlayerDataManager>.Instance.Player.LastSupportChara = 1;
			Singleton<CharacterDataManager>.Instance.CharacterManagerUpdate(new JSONObject(
				"[{\"character_id\":1,\"crime_coef\":120,\"body_coef\":30,\"intelli_coef\":40,\"mental_coef\":50,\"ex_stress_care\":0}]"));
			Singleton<TutorialDataManager>.Instance.isSameServerAndLocal = true;
			return system;
		}

		/// <summary>Puts a real primary page in place of the menu scene's dummy one, before the menu initializes its pages.</summary>
		public static void ReplacePage(GameMenuManager menu, int index, GameObject page)
		{
			page.transform.parent = menu.primaryPageRoot[index].transform.parent;
			Object.Destroy(menu.primaryPageRoot[index]);
			menu.primaryPageRoot[index] = page;
		}
	}
}
