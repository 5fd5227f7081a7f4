/*
 * Checks the coin and energy shops from the map's top bar. The in-app shop lists four store
 * products; a purchase fails while the store is unpaid and, once paid, adds coins or consumables
 * and logs an analytics event. The energy shop refills once for free, then for 300 coins behind a
 * confirmation, and sends a player short of coins to the in-app shop; energy also regains over
 * time. A reward video gives one energy with a cooldown, and the shopkeeper speaks after a level.
 */
using System.Linq;
using Services;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The in-app shop lists the store's products and buys through the store, unpaid unless a test
/// says so; the energy shop refills energy for coins, or once for free; a reward video gives
/// its reward; the shopkeeper tells of new items back from a level.
/// </summary>
public class ShopTests
{
	/// <summary>
	/// Each test opens on the map with 500 coins and 5 energy, as the asserts show.
	/// </summary>
	public ShopTests()
	{
		Scene.Clear();
		Scene.OpenMap();
	}

	/// <summary>
	/// The top bar is the fourth main form; its Coins text shows the balance.
	/// </summary>
	private static UIFormBase Bar { get { return (UIFormBase)MainScene.Forms[3]; } }

	private static string Coins { get { return Bar.transform.Find("Coins").GetComponent<Text>().text; } }

	/// <summary>
	/// Clicks the product through its Button's onClick.
	/// </summary>
	private static void Click(UIProduct product)
	{
		product.GetComponent<Button>().onClick.Invoke();
	}

	[Fact]
	public void InAppShopBuysThroughTheStore()
	{
		Bar.transform.Find("Shop").GetComponent<UIButton>().Click();
		EngineLoop.Run(20, 0.05F);
		UIFormShopIAP shop = ShopScene.ShopIAP;
		Assert.True(shop.IsVisible && shop.IsInputEnabled);
		UIProductIAP[] products = shop.GetComponentsInChildren<UIProductIAP>();
		Assert.Equal(4, products.Length);
		Assert.Equal("0.99 EUR", Scene.TextOf(products[0], "Price"));
		Assert.Equal("1000\nCoins", Scene.TextOf(products[0], "Title"));
		Assert.Equal("3\nBomb", Scene.TextOf(products[3], "Consumable"));
		Assert.True(products[1].transform.Find("BestSeller").gameObject.activeSelf);

		// While the store is unpaid, the buy fails with a message, nothing is granted and the shop
		// stays open.
		Click(products[0]);
		EngineLoop.Run(20, 0.05F);
		Assert.True(ShopScene.PleaseWait.IsVisible);
		Assert.Equal("The purchase failed", Scene.TextOf(ShopScene.PleaseWait, "Text"));
		Assert.Equal(500, Prefs.GetSoftCurrency());
		Assert.Equal(5, Energy.Instance.Value);
		Assert.True(shop.IsVisible && shop.IsInputEnabled);

		// Paid, the small pack adds 1000 coins: 500 + 1000 = 1500. The bar updates, the shop
		// closes and the product id is logged.
		AppStore.Paid = true;
		Click(products[0]);
		EngineLoop.Run(20, 0.05F);
		Assert.Equal(1500, Prefs.GetSoftCurrency());
		Assert.Equal(5, Energy.Instance.Value);
		Assert.Equal("1500", Coins);
		Assert.False(shop.IsVisible);
		Assert.Contains("IapPurchase coins_small", AnalyticsService.Events);

		Bar.transform.Find("Shop").GetComponent<UIButton>().Click();
		// The bomb pack gives three of item 1 and turns ads off. When the shop reopens, that
		// product is hidden.
		Click(products[3]);
		EngineLoop.Run(20, 0.05F);
		Assert.Equal(3, Prefs.GetInventoryItem(1));
		Assert.False(Prefs.GetAdsEnabled());
		Bar.transform.Find("Shop").GetComponent<UIButton>().Click();
		Assert.False(products[3].gameObject.activeSelf);
	}

	[Fact]
	public void EnergyShopRefillsForCoinsOrOnceForFree()
	{
		Energy energy = Energy.Instance;
		// Five uses empty the bar, so a sixth returns false.
		for (int i = 0; i < 5; i++) Assert.True(energy.UseEnergy());
		Assert.False(energy.UseEnergy());

		Bar.transform.Find("Energy").GetComponent<UIButton>().Click();
		EngineLoop.Run(20, 0.05F);
		UIProductEnergy refill = ShopScene.ShopEnergy.GetComponentInChildren<UIProductEnergy>();
		// The first refill is free: energy returns to 5, the free count becomes 1 and no coins are
		// spent.
		Assert.True(refill.transform.Find("Free").gameObject.activeSelf);
		Assert.Equal("5", Scene.TextOf(refill, "Value"));
		Click(refill);
		Assert.Equal(5, energy.Value);
		Assert.Equal(1, Prefs.GetFreeEnergyCount());
		Assert.Equal(500, Prefs.GetSoftCurrency());

		// The next refill costs 300 after a confirmation: 500 − 300 = 200. The product then shows
		// its lock.
		Assert.True(energy.UseEnergy());
		Assert.False(refill.transform.Find("Lock").gameObject.activeSelf);
		Assert.Equal("300", Scene.TextOf(refill, "Price"));
		Click(refill);
		Assert.True(ShopScene.BuyConfirmation.IsVisible);
		EngineLoop.Run(10, 0.05F);
		ShopScene.BuyConfirmation.transform.Find("Confirm").GetComponent<UIButton>().Click();
		Assert.Equal(5, energy.Value);
		Assert.Equal(200, Prefs.GetSoftCurrency());
		Assert.True(refill.transform.Find("Lock").gameObject.activeSelf);

		// With 200 coins, short of 300, the click opens the in-app shop and energy stays at 4.
		Assert.True(energy.UseEnergy());
		Click(refill);
		Assert.True(ShopScene.ShopIAP.IsVisible);
		Assert.Equal(4, energy.Value);

		// One missing energy takes 300 s. After 299 one-second frames it is still 4; two more make
		// it 5, and the time reads -1 once full.
		Assert.Equal(300F, energy.TimeUntilFullEnergy(), 0);
		EngineLoop.Run(299, 1F);
		Assert.Equal(4, energy.Value);
		EngineLoop.Run(2, 1F);
		Assert.Equal(5, energy.Value);
		Assert.Equal(-1F, energy.TimeUntilFullEnergy());
	}

	[Fact]
	public void RewardVideoAndShopKeeper()
	{
		Bar.transform.Find("Energy").GetComponent<UIButton>().Click();
		EngineLoop.Run(20, 0.05F);
		UIProductRewardVideo video = ShopScene.ShopEnergy.GetComponentInChildren<UIProductRewardVideo>();
		Assert.Equal("Watch a video for 1 energy", Scene.TextOf(video, "Incentive"));
		Assert.True(Energy.Instance.UseEnergy());
		// The video gives one energy without coins and leaves the time scale at 1.
		Click(video);
		Assert.Equal(5, Energy.Instance.Value);
		Assert.Equal(500, Prefs.GetSoftCurrency());
		Assert.Equal(1F, Time.timeScale);
		EngineLoop.Run(1, 0.05F);
		// A one-hour cooldown then locks the video, so a second click gives nothing.
		Assert.True(video.transform.Find("Lock").gameObject.activeSelf);
		Assert.Equal("1:00:00", Scene.TextOf(video, "Cooldown"));
		Assert.True(Energy.Instance.UseEnergy());
		Click(video);
		Assert.Equal(4, Energy.Instance.Value);

		// Coins are added and 1-2 marked as played before level 1-1 is played and lost. Before tap
		// to start, the shopkeeper stays hidden.
		Prefs.AddSoftCurrency(1000);
		Prefs.SetHasPlayed(1, 2);
		LevelController.Play(DataStorage.Worlds.Get(1).Get(1));
		Assert.True(EngineLoop.RunUntil(() => LevelController.Instance != null && LevelController.Instance.Progress == 1F, 0.05F, 400));
		Game.Instance.EndGame(false);
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.05F);
		GameObject figure = ShopScene.ShopKeeper.transform.Find("Figure").gameObject;
		EngineLoop.Run(60, 0.05F);
		Assert.False(figure.activeSelf);

		Scene.TapToStart();
		RewardsScene.DailyReward.transform.Find("Close").GetComponent<UIButton>().Click();
		// After the daily reward closes, the shopkeeper speaks. Tapping it hides the figure and
		// saves that it has been shown.
		Assert.True(EngineLoop.RunUntil(() => figure.activeSelf, 0.05F, 200));
		Assert.Equal("Ahoy! Come see my wares!", Scene.TextOf(figure.GetComponent<Transform>(), "Speech"));
		figure.transform.Find("Input").GetComponent<UIButton>().Click();
		EngineLoop.Run(20, 0.05F);
		Assert.False(figure.activeSelf);
		Assert.True(Prefs.GetHasShownShopCharacter());
	}
}
