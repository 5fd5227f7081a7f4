/*
 * In-app purchase shop that shows a buying message on click, closes after a successful purchase
 * and scrolls the list to a set position. On showing, it chooses the unavailable message, the
 * fetching message or no message from network reachability and whether products are loaded. It
 * requests the products when none are loaded. Once every product reports available, the overlay
 * hides and the list is positioned again.
 */
using UnityEngine;

public class UIFormShopIAP : UIFormShop
{
	[SerializeField, Header("Highlighting product")] private UIHorizontalScrollRect scrollRect;

	[SerializeField] private UIProduct productToFocus;

	[SerializeField, Header("Additional messages"), PALocalization] protected string buyingMessageKey;

	[SerializeField] private float starterNormalizedPosition = 0.5f;

	private void HighlightProduct()
	{
		scrollRect.StopMovement();
		// With the focus product active, the list goes to starterNormalizedPosition, otherwise to
		// the middle at 0.5. Both the current position and the scroll target get the same value.
		if (productToFocus.gameObject.activeSelf)
		{
			scrollRect.horizontalNormalizedPosition = starterNormalizedPosition;
			scrollRect.SetTarget(starterNormalizedPosition);
		}
		else
		{
			scrollRect.horizontalNormalizedPosition = 0.5f;
			scrollRect.SetTarget(0.5f);
		}
	}

	protected override void OnProductAvailabilityChanged(bool availability, UIProduct product)
	{
		base.OnProductAvailabilityChanged(availability, product);
		bool allAvailable = true;
		for (int i = 0; i < products.Length; i++)
		{
			// Every entry is cast to UIProductIAP, and the first unavailable one ends the check.
			UIProductIAP iapProduct = (UIProductIAP)products[i];
			if (!iapProduct.IsAvailable())
			{
				allAvailable = false;
				break;
			}
		}
		if (allAvailable)
		{
			HideMessage();
			HighlightProduct();
		}
	}

	protected override void OnProductClicked()
	{
		SetMessage(buyingMessageKey);
		SetInputEnabled(false);
	}

	protected override void OnTransactionCompleted(bool success, UIProduct product)
	{
		base.OnTransactionCompleted(success, product);
		if (success)
		{
			SetVisibility(false);
		}
	}

	protected override void OnAnimationCompleted(bool visible)
	{
		base.OnAnimationCompleted(visible);
		if (visible)
		{
			// Positions the list again after the show animation finishes.
			HighlightProduct();
		}
	}

	public override void SetVisibility(bool visible, bool immediately = false)
	{
		base.SetVisibility(visible, immediately);
		if (visible)
		{
			// Offline with no cached catalogue shows the unavailable message; the fetch below shows
			// the fetching message only when online.
			if (Application.internetReachability == NetworkReachability.NotReachable && !MonoSingleton<IAPManager>.Instance.HasProducts)
			{
				SetProductsUnavailableMessage();
			}
			else
			{
				HideMessage();
			}
			if (!MonoSingleton<IAPManager>.Instance.HasProducts)
			{
				if (Application.internetReachability != NetworkReachability.NotReachable)
				{
					SetFetchingMessage();
				}
				string[] productIds = DataStorage.Configuration.GetProductIds();
				MonoSingleton<IAPManager>.Instance.FetchProducts(productIds);
			}
			HighlightProduct();
		}
	}
}
