/*
 * Shows a store product fetched by IAPManager and buys it by id. Awake hides the entry and
 * subscribes to the product-list and purchase events, and fills the entry at once if products
 * already exist. SetProduct matches the id against both the store list and the configuration,
 * shows the price and badges, and marks the entry available. Purchase results arrive for every
 * product and are filtered by id.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIProductIAP : UIProduct
{
	[SerializeField, Header("Product Id")]
	private string _productId;

	[SerializeField, Header("Title")]
	protected Text titleText;
	[SerializeField, PALocalization]
	protected string titleKey = string.Empty;

	[SerializeField]
	private Text priceText = null;

	[SerializeField, Header("Settings")]
	private bool onlyBuyableOnce = false;

	[SerializeField, Header("Value objects")]
	private GameObject bestValueObject = null;
	[SerializeField]
	private GameObject bestSellerObject = null;

	[SerializeField, Header("Removes ads objects")]
	private GameObject disablesAdsLeft = null;
	[SerializeField]
	private GameObject disablesAdsRight = null;

	[SerializeField, PALocalization, Header("Message keys")]
	private string errorMessageKey = string.Empty;

	/// <summary>
	/// Starts false, so Awake deactivates the object until SetProduct finds a matching product.
	/// </summary>
	private bool isAvailable = false;

	public bool IsAvailable()
	{
		// A one-time product that was already bought reports true here; otherwise the object's own
		// active flag decides, ignoring its parents.
		if (onlyBuyableOnce && Prefs.GetHasBoughtProduct(_productId))
		{
			return true;
		}

		return gameObject.activeSelf;
	}

	protected override void Awake()
	{
		base.Awake ();
		
		// Bought one-time products return before subscribing, so they never receive store events.
		if (onlyBuyableOnce && Prefs.GetHasBoughtProduct(_productId))
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(isAvailable);
		
		Subscribe();
		
		if(IAPManager.Instance.HasProducts)
		{
			SetProduct();
		}
	}
	
	protected override void OnDestroy()
	{
		base.OnDestroy ();
		
		Unsubscribe();
	}
	
	protected override void Subscribe()
	{
		base.Subscribe();
		
		if(IAPManager.Instance != null)
		{
			IAPManager.Instance.onFetchProductList += OnFetchProductList;
			IAPManager.Instance.onPurchaseProduct += OnPurchaseProduct;
		}
	}
	
	protected override void Unsubscribe()
	{
		base.Unsubscribe();
		
		if(IAPManager.Instance != null)
		{
			IAPManager.Instance.onFetchProductList -= OnFetchProductList;
			IAPManager.Instance.onPurchaseProduct -= OnPurchaseProduct;
		}
		
		// Removing a handler that was never added is harmless for a C# delegate, so this runs
		// whether or not SetProduct added it.
		Prefs.onAdsEnabled -= OnAdsEnabledChanged;
	}
	
	private void OnFetchProductList(bool success)
	{
		if(!success)
		{
			return;
		}
		
		SetProduct();
	}

	protected override void SetProduct()
	{
		base.SetProduct ();

		InAppProduct[] products = IAPManager.Instance.Products;
		bool validProduct = false;
		InAppProduct iap = new InAppProduct();
		Data.ProductContent content;
		
		// The entry is valid only when the id is in the store list and the configuration also has
		// content for it; iap keeps the match after the break.
		for(int i = 0; i < products.Length; i++)
		{
			iap = products[i];
			if(iap.ProductId == _productId && DataStorage.Configuration.TryGetProductAmount(_productId, out content) )
			{
				_content = content;
				validProduct = true;
				break;
			}
		}

		if(!validProduct)
		{
			gameObject.SetActive(false);
			return;
		}
		
		gameObject.SetActive(true);

		OnLanguageUpdate();

		// The price label becomes the price, a space and the upper-cased code, so 4.99 and usd
		// give "4.99 USD".
		string code = iap.CurrencyCode.ToUpper();

		//Refresh UI
		priceText.text = iap.Price + " " + code;

		if(bestSellerObject != null)
		{
			bestSellerObject.SetActive(_content.tag == Data.ProductContent.ESpecialType.Seller);
		}

		if(bestValueObject != null)
		{
			bestValueObject.SetActive(_content.tag == Data.ProductContent.ESpecialType.Value);
		}

		bool adsEnabled = Prefs.GetAdsEnabled();
		if(disablesAdsLeft != null)
		{
			// The left badge goes with tagged products and the right badge with untagged ones;
			// either shows only when the product removes ads and ads are still on.
			disablesAdsLeft.SetActive(_content.tag != Data.ProductContent.ESpecialType.None && _content.disableAds && adsEnabled);
		}

		if(disablesAdsRight != null)
		{
			disablesAdsRight.SetActive(_content.tag == Data.ProductContent.ESpecialType.None && _content.disableAds && adsEnabled);
		}

		if(adsEnabled)
		{
			// This runs on every SetProduct while ads are on, so the handler is taken off first and
			// stays on once.
			Prefs.onAdsEnabled -= OnAdsEnabledChanged;
			Prefs.onAdsEnabled += OnAdsEnabledChanged;
		}

		isAvailable = true;

		if(onAvailabilityChanged != null)
		{
			onAvailabilityChanged(isAvailable, this);
		}
	}

	protected override void SetHasBoughtProduct()
	{
		base.SetHasBoughtProduct();

		Prefs.SetHasBoughtProduct(_productId, true);
	}

	protected override void OnClicked()
	{
		base.OnClicked();

		// The result comes back through OnPurchaseProduct(bool, string), which Subscribe hooks to
		// IAPManager.
		IAPManager.Instance.BuyProduct(_productId);
	}

	/// <summary>
	/// This is an overload, not an override. IAPManager sends it for every purchase, so results for
	/// other ids are ignored. On success the base handler grants the content, then the bought flag
	/// is stored.
	/// </summary>
	protected void OnPurchaseProduct(bool success, string productId)
	{
		if(productId != _productId)
		{
			return;
		}

		base.OnPurchaseProduct(success);

		if(success)
		{
			SetHasBoughtProduct();
			Analytics.LogIapPurchase(productId);
		}
		else
		{
			// Show error message
			UIFormPleaseWait form = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();
			form.ShowKey(errorMessageKey, true, false);
		}
	}

	private void OnAdsEnabledChanged(bool enabled)
	{
		// Only switching ads off hides the badges; switching them on changes nothing until the
		// next SetProduct.
		if(!enabled)
		{
			if(disablesAdsLeft != null)
			{
				disablesAdsLeft.SetActive(false);
			}
			if(disablesAdsRight != null)
			{
				disablesAdsRight.SetActive(false);
			}
		}
	}

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();

		if(_content == null)
		{
			return;
		}

		if(titleText != null)
		{
			string title;
			if(!Localization.TryGet(titleKey, out title))
			{
				title = titleKey;
			}

			titleText.text = title;
		}
	}

	public override void SetVisibility(bool visible)
	{
		base.SetVisibility (visible);
		// Only one-time products that have loaded react here, and they are hidden once bought.
		if(isAvailable && onlyBuyableOnce)
		{
			var hasBought = Prefs.GetHasBoughtProduct(_productId);
			gameObject.SetActive(!hasBought);
		}
	}
}
