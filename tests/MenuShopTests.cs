using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuShopTests
	{
		private static GameMenuShopPopupWindowShop ShopPopup()
		{
			// The shop popup is built on its own with a UIPanel and its background widget set
			// before the first frame.
			GameMenuShopPopupWindowShop shop = new GameObject("Shop", typeof(UIPanel)).AddComponent<GameMenuShopPopupWindowShop>();
			shop.alphaBG = new GameObject("BG").AddComponent<UIWidget>();
			EngineHost.Step(1f / 30f);
			return shop;
		}

		/// <summary>The menu's shop through the host: the products of api/shop/list that the store sells, a purchase's confirmation, and the
		/// store's unpaid answer, which ends in the purchase error and grants nothing.</summary>
		[Fact]
		public void TheShopListsTheServersProductsAndAnUnpaidPurchaseGrantsNothing()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ShopButton", "wait", "2"));
			Assert.Contains("api/shop/list", World.Asked());
			// These are the five products from api/shop/list that the store also sells.
			Assert.Equal(new[] { "[b]120", "[b]360", "[b]240", "[b]240", "[b]120" }, System.Array.ConvertAll(Object.FindObjectsOfType<GameMenuShopPageListIndividualControl>(), c => c.Price.GetComponent<UILabel>().text));
			// Two seconds after the buy give the store time to answer unpaid.
			Assert.Equal(0, Host.Program.Steps("click", "button_1/Button_1", "wait", "1", "click", "ButtonToBuy", "wait", "2"));
			DialogManager dialog = Object.FindObjectOfType<DialogManager>();
			// The purchase error dialog shows code 5423 first.
			Assert.StartsWith("5423 : ", dialog.mainMessage.text);
			// The purchase-in-progress flag is cleared after the error.
			Assert.False(Singleton<PaymentControlManager>.Instance.saveData.isPurchaseNow);
			Assert.DoesNotContain("api/shop/purchase", World.Asked());
			// Nothing is granted: films stay at the 5 the menu started with.
			Assert.Equal(5, Singleton<ItemDataManager>.Instance.GetUserItemNum(1001));
		}

		/// <summary>A product's icon on the shop page opens its item's description from the item master.</summary>
		[Fact]
		public void AProductsIconOpensItsItemsDescription()
		{
			MenuWorld.Menu();
			Assert.Equal(0, Host.Program.Steps("click", "ShopButton", "wait", "2", "click", "button_2/IconFrame/Button_2", "wait", "1"));
			Transform popup = Object.FindObjectOfType<GameMenuShopPopupWindowShop>().transform;
			Assert.Equal(("[b]セラピー受診命令書", "犯罪係数をデメリットなしで下げるセラピーを受けられる"), (popup.Find("Name").GetComponent<UILabel>().text,
				popup.Find("Description").GetComponent<UILabel>().text));
		}

		[Fact]
		public void AProductWhoseStorePriceDiffersFromTheServersIsNotListed()
		{
			MenuWorld.Systems();
			// Both products go into AllShopItems. ShopItems, checked below, holds only those whose
			// store price matches.
			Singleton<ShopDataManager>.Instance.AllShopItems.AddRange(new[] {
				new ShopItem { SellId = 1, ItemId = 1001, ItemNum = 1, Price = 120, ProductId = "film1" },
				new ShopItem { SellId = 2, ItemId = 1001, ItemNum = 3, Price = 360, ProductId = "film3" } });
			// film1 costs ¥120 on both sides. film3 costs ¥300 in the store against the server's
			// 360, so it is dropped.
			GoogleIAB.testSkus = new List<GoogleSkuInfo> { new GoogleSkuInfo { productId = "film1", price = "¥120" }, new GoogleSkuInfo { productId = "film3", price = "¥300" } };

			Singleton<PaymentControlManager>.Instance.GetProductListProcess();
			// The product-list process is done once the payment manager goes inactive.
			Assert.True(World.RunUntil(() => !Singleton<PaymentControlManager>.Instance.IsActive()));
			Assert.Equal("film1", Assert.Single(Singleton<ShopDataManager>.Instance.ShopItems).ProductId);
			Assert.Empty(EngineHost.Exceptions);
		}

		[Fact]
		public void APurchaseOverTheMonthlyLimitOnlyWarnsWithWhatIsLeftToSpend()
		{
			MenuWorld.Systems();
			Singleton<ShopDataManager>.Instance.AllShopItems.Add(new ShopItem { ItemId = 1001, Price = 1200, ProductId = "film10", IsViewList = true });
			PlayerBase player = Singleton<PlayerDataManager>.Instance.Player;
			// Under 18, with 4500 of 5000 spent this month, a 1200 product exceeds what is left:
			// 5000 − 4500 = 500.
			player.AgeVerification = (int)AGE_VERIFICATION_STATUS.UNDER_18;
			player.Purchased = 4500;
			player.PurchasedMax = 5000;
			// Index 0 selects the only product added above.
			GlobalDataManager.shopListIndx = 0;

			// Pop_BuyResult is called directly, without any store answer.
			ShopPopup().Pop_BuyResult(null);
			GameMenuPopupWindowWarning warning = Singleton<Evac_PopupWindowCommunicationManager>.Instance.GetComponentInChildren<GameMenuPopupWindowWarning>();
			Assert.EndsWith("今月はあと￥500の購入が可能です。", warning.message.text);
			EngineHost.Run(0.5f, 1f / 30f);
			// "Only warns": no purchase stays active and no error dialog follows.
			Assert.False(Singleton<PaymentControlManager>.Instance.IsActive());
			Assert.Null(Object.FindObjectOfType<DialogManager>());
		}
	}

	/// <summary>The out-game menu's world: the portal program's start with its resident managers.</summary>
	public static class MenuWorld
	{
		/// <summary>The game's resident managers, as the initial scene leaves them to the portal title.</summary>
		public static GameObject Systems()
		{
			GameObject system = World.Resident();
			ScreenColliderManager.SetCollider(false);
			return system;
		}

		/// <summary>The portal program as a new player runs it through the host: the attention screen, game start, a new account
		/// (api/check.php, api/initialize.php), then the menu's start (master data, user boot) up to its main page.</summary>
		public static GameMenuManager Menu(string name = "Akane", string sex = "Female")
		{
			Entry(name, sex);
			// The scene name alone is not enough. enableQuitOperation marks the menu's start as
			// finished.
			Assert.True(World.RunUntil(() => Application.loadedLevelName == "GameMenu" && Singleton<GlobalDataManager>.Instance.enableQuitOperation));
			return Singleton<GameMenuManager>.Instance;
		}

		/// <summary>The same steps up to the new account's entry, after which the menu starts.</summary>
		public static void Entry(string name = "Akane", string sex = "Female")
		{
			World.Fresh(true);
			// The name is typed into both the name and the romanized name fields. sex is the name
			// of the button clicked.
			int exit = Host.Program.Main(new[] { "InitialScene", "wait", "1", "click", "Attention", "wait", "1", "click", "GameStart", "wait", "3",
				"click", "ToCreate", "wait", "1", "type", "Name", name, "type", "NameRoman", name, "click", sex, "click", "Entry" });
			Assert.True(exit == 0, string.Join("\n", EngineHost.Exceptions));
		}

		/// <summary>Puts a real primary page in place of the menu scene's dummy one, before the menu initializes its pages.</summary>
		public static void ReplacePage(GameMenuManager menu, int index, GameObject page)
		{
			// The page is parented beside the dummy before the dummy is destroyed. Object.Destroy
			// takes effect at the end of the frame, and the slot is replaced at once, so the menu
			// only ever reads the new page.
			page.transform.parent = menu.primaryPageRoot[index].transform.parent;
			Object.Destroy(menu.primaryPageRoot[index]);
			menu.primaryPageRoot[index] = page;
		}
	}
}
