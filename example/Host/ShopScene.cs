/*
 * Builds the shop parts of the scene. BuildManagers creates the Energy and IAPManager objects, and
 * MainScene calls it before any form is built. BuildForms makes the in-app shop with four
 * products, the energy shop with an energy refill and a reward video, the please-wait and
 * buy-confirmation forms, and a tutorial form wired into a UITutorialManager, then returns those
 * five forms for the caller to switch on. Product, Lockable and Shop are the shared helpers that
 * wire products and shop forms, and the private UITutorialManager.Tutorial type is built by
 * reflection.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The shop part of the Main and Game scenes: energy, the in-app purchases and the tutorials, the
/// in-app shop with its four products, the energy shop with the energy refill and a reward
/// video, the please-wait and buy-confirmation forms; and on Main the character form and the
/// shopkeeper.
/// </summary>
public static class ShopScene
{
	/// <summary>
	/// Set by BuildForms and BuildShopKeeper; null before they run.
	/// </summary>
	public static UIFormShopIAP ShopIAP { get; private set; }
	public static UIFormShopEnergy ShopEnergy { get; private set; }
	public static UIFormPleaseWait PleaseWait { get; private set; }
	public static UIFormBuyConfirmation BuyConfirmation { get; private set; }
	public static UIShopKeeperBehaviour ShopKeeper { get; private set; }

	/// <summary>
	/// The managers that the shop's products look for as they wake.
	/// </summary>
	public static void BuildManagers()
	{
		// These objects are created active, so their components wake at once.
		new GameObject("Energy").AddComponent<Energy>();
		new GameObject("IAPManager").AddComponent<IAPManager>();
	}

	/// <summary>
	/// The shop's forms on the canvas, each hidden until it is opened.
	/// </summary>
	public static UIForm[] BuildForms(GameObject canvas)
	{
		ShopIAP = Loader.Form<UIFormShopIAP>(canvas, false, 0.3F);
		// Both coin packs use UIProductIAPCoins; only the starter pack is limited to a single
		// purchase.
		UIProduct[] iap =
		{
			Iap<UIProductIAPCoins>(ShopIAP.gameObject, "coins_small", false),
			Iap<UIProductIAPCoins>(ShopIAP.gameObject, "coins_large", false),
			Iap<UIProductIAPEnergyIncrease>(ShopIAP.gameObject, "energy_increase", false),
			Iap<UIProductIAPStarter>(ShopIAP.gameObject, "starter_pack", true)
		};
		// The indexes follow the array's order: 2 is energy_increase and 3 is starter_pack.
		Loader.Set(iap[2], "_energyText", Loader.Text("Energy", iap[2].gameObject));
		Loader.Set(iap[3], "consumableTexts", new[] { Loader.Text("Consumable", iap[3].gameObject) });
		// Shop switches the products on, so every product field must be set before this call.
		Shop(ShopIAP, iap);
		GameObject scroll = Loader.Create("Scroll", ShopIAP.gameObject);
		Loader.Set(ShopIAP, "scrollRect", scroll.AddComponent<UIHorizontalScrollRect>());
		scroll.SetActive(true);
		// The starter pack is the product to focus on.
		Loader.Set(ShopIAP, "productToFocus", iap[3]);
		Loader.Set(ShopIAP, "buyingMessageKey", "SHOP_BUYING");

		ShopEnergy = Loader.Form<UIFormShopEnergy>(canvas, false, 0.3F);
		UIProductEnergy energy = Product<UIProductEnergy>(ShopEnergy.gameObject, "EnergyRefill");
		Loader.Set(energy, "fullLockable", Lockable(energy.gameObject));
		Loader.Set(energy, "softCurrencyText", Loader.Text("Price", energy.gameObject));
		Loader.Set(energy, "freeText", Loader.Text("Free", energy.gameObject, "FREE"));
		Loader.Set(energy, "valueText", Loader.Text("Value", energy.gameObject));
		UIProductRewardVideo video = Product<UIProductRewardVideo>(ShopEnergy.gameObject, "RewardVideo");
		Loader.Set(video, "placement", Data.EAdPlacement.energy);
		Loader.Set(video, "lockable", Lockable(video.gameObject));
		Loader.Set(video, "cooldownText", Loader.Text("Cooldown", video.gameObject));
		Loader.Set(video, "incentiveText", Loader.Text("Incentive", video.gameObject));
		Loader.Set(video, "incentiveKey", "REWARD_VIDEO");
		Shop(ShopEnergy, new UIProduct[] { energy, video });

		PleaseWait = Loader.Form<UIFormPleaseWait>(canvas, false, 0.2F);
		Loader.Set(PleaseWait, "_text", Loader.Text("Text", PleaseWait.gameObject));
		Loader.Set(PleaseWait, "_waitIndicator", Loader.Create("Wait", PleaseWait.gameObject));
		Loader.Set(PleaseWait, "_closeButton", Loader.Button("Close", PleaseWait.gameObject, "OK"));

		BuyConfirmation = Loader.Form<UIFormBuyConfirmation>(canvas, false, 0.2F);
		Loader.Set(BuyConfirmation, "_priceText", Loader.Text("Price", BuyConfirmation.gameObject));
		Loader.Set(BuyConfirmation, "_confirmButton", Loader.Button("Confirm", BuyConfirmation.gameObject, "OK"));
		Loader.Set(BuyConfirmation, "_cancelButton", Loader.Button("Cancel", BuyConfirmation.gameObject, "CANCEL"));

		// A plain UIForm that only shows a text, used as the EnergyShort tutorial.
		UIForm tutorial = Loader.Form<UIForm>(canvas, false, 0.2F);
		Loader.Text("Text", tutorial.gameObject, "ENERGY_SHORT");
		GameObject tutorials = Loader.Create("UITutorialManager", canvas);
		Loader.Set(tutorials.AddComponent<UITutorialManager>(), "_tutorials", Tutorials("EnergyShort", tutorial));
		tutorials.SetActive(true);

		return new UIForm[] { ShopIAP, ShopEnergy, PleaseWait, BuyConfirmation, tutorial };
	}

	/// <summary>
	/// The Main scene's shopkeeper, and the character form that tells it of new items.
	/// </summary>
	public static UIForm BuildShopKeeper(GameObject canvas)
	{
		// The keeper is kept in ShopKeeper and switched on inside BuildKeeper; the caller receives
		// the character form.
		ShopKeeper = BuildKeeper(canvas);
		return Loader.Form<UIFormCharacter>(canvas, false, 0.3F);
	}

	public static T Product<T>(GameObject shop, string name) where T : UIProduct
	{
		GameObject go = Loader.Create(name, shop);
		// The Button is added before the product, so it exists when the product is handed it.
		Button button = go.AddComponent<Button>();
		T product = go.AddComponent<T>();
		Loader.Set(product, "button", button);
		return product;
	}

	private static UIProductIAP Iap<T>(GameObject shop, string productId, bool onlyOnce) where T : UIProductIAP
	{
		T product = Product<T>(shop, productId);
		Loader.Set(product, "_productId", productId);
		Loader.Set(product, "titleText", Loader.Text("Title", product.gameObject));
		// The title key comes from the id: energy_increase gives ENERGY_INCREASE, starter_pack
		// gives STARTER_PACK, and any other id, such as both coin packs, gives COINS.
		Loader.Set(product, "titleKey", productId == "energy_increase" ? "ENERGY_INCREASE" : productId == "starter_pack" ? "STARTER_PACK" : "COINS");
		Loader.Set(product, "priceText", Loader.Text("Price", product.gameObject));
		Loader.Set(product, "onlyBuyableOnce", onlyOnce);
		Loader.Set(product, "bestValueObject", Loader.Create("BestValue", product.gameObject));
		Loader.Set(product, "bestSellerObject", Loader.Create("BestSeller", product.gameObject));
		Loader.Set(product, "disablesAdsLeft", Loader.Create("NoAdsLeft", product.gameObject));
		Loader.Set(product, "disablesAdsRight", Loader.Create("NoAdsRight", product.gameObject));
		Loader.Set(product, "errorMessageKey", "PURCHASE_FAILED");
		return product;
	}

	public static UILockable Lockable(GameObject product)
	{
		UILockable lockable = product.AddComponent<UILockable>();
		Loader.Set(lockable, "_lock", Loader.Create("Lock", product));
		return lockable;
	}

	/// <summary>
	/// The back button, the please-wait overlay and the products of a shop form.
	/// </summary>
	public static void Shop(UIFormShop shop, UIProduct[] products)
	{
		Loader.Set(shop, "backButton", Loader.Button("Back", shop.gameObject, "BACK"));
		GameObject wait = Loader.Create("PleaseWait", shop.gameObject);
		Text text = Loader.Text("Text", wait);
		// The localized text sits on the same object as the Text and is pointed at it through
		// _label.
		UILocalizedText localized = text.gameObject.AddComponent<UILocalizedText>();
		Loader.Set(localized, "_label", text);
		Loader.Set(shop, "pleaseWaitObject", wait);
		Loader.Set(shop, "pleaseWaitText", localized);
		Loader.Set(shop, "pleaseWaitBackgroundObj", Loader.Create("PleaseWaitBackground", shop.gameObject));
		Loader.Set(shop, "fetchingMessageKey", "SHOP_FETCHING");
		Loader.Set(shop, "productsUnavailableKey", "SHOP_UNAVAILABLE");
		Loader.Set(shop, "products", products);
		// Products are switched on only here, after the shop form has its fields, so callers
		// finish each product before calling Shop.
		foreach (UIProduct product in products) product.gameObject.SetActive(true);
	}

	private static System.Array Tutorials(string name, UIForm form)
	{
		// The Tutorial type is private and nested, so the array is created of that exact type to
		// match the manager's field.
		System.Type type = typeof(UITutorialManager).GetNestedType("Tutorial", System.Reflection.BindingFlags.NonPublic);
		object tutorial = System.Activator.CreateInstance(type, true);
		Loader.Set(tutorial, "name", name);
		Loader.Set(tutorial, "form", form);
		System.Array tutorials = System.Array.CreateInstance(type, 1);
		tutorials.SetValue(tutorial, 0);
		return tutorials;
	}

	/// <summary>
	/// The shopkeeper over the map: its animated figure with a speech line, which fades in and
	/// out, and a button to send it away.
	/// </summary>
	private static UIShopKeeperBehaviour BuildKeeper(GameObject canvas)
	{
		GameObject go = Loader.Create("ShopKeeper", canvas);
		UIShopKeeperBehaviour keeper = go.AddComponent<UIShopKeeperBehaviour>();
		GameObject figure = Loader.Create("Figure", go);
		Loader.Set(keeper, "parent", figure);
		Loader.Set(keeper, "shopKeeperAnimator", figure.AddComponent<Animator>());
		Loader.Set(keeper, "speechText", Loader.Text("Speech", figure));
		Loader.Set(keeper, "modifiers", new UIModifier[] { Loader.Fade(figure, 0.3F) });
		// The button covers the figure and is the input that sends the keeper away.
		Loader.Set(keeper, "input", Loader.Button("Input", figure, "OK"));
		Loader.Set(keeper, "newItemsKey", "SHOPKEEPER_NEW_ITEMS");
		Loader.Set(keeper, "firstShowKey", "SHOPKEEPER_FIRST");
		go.SetActive(true);
		return keeper;
	}
}
