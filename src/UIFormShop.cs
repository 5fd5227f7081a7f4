/*
 * Base shop form that subscribes to the click, transaction and availability events of every
 * assigned product. It drives a shared please-wait overlay whose text is set from a localization
 * key. Clicking a product shows the fetching message and disables input. A finished transaction
 * hides the overlay and restores input. Visibility changes are passed on to each product.
 * Subclasses override these hooks to change messages and closing behaviour.
 */
using UnityEngine;

public class UIFormShop : UIForm
{
	[Header("Buttons"), SerializeField] protected UIButton backButton;

	[Header("UI"), SerializeField] protected GameObject pleaseWaitObject;

	[SerializeField] protected UILocalizedText pleaseWaitText;

	[SerializeField] protected GameObject pleaseWaitBackgroundObj;

	[PALocalization, Header("Fetching messages"), SerializeField] protected string fetchingMessageKey;

	[PALocalization, SerializeField] protected string productsUnavailableKey;

	[Header("Products"), SerializeField] protected UIProduct[] products = new UIProduct[0];

	protected override void Awake()
	{
		base.Awake();
		// Subscribing here pairs with unsubscribing in OnDestroy. A C# event added twice calls its
		// handler twice, so any resubscribe must unsubscribe first.
		SubscribeToProducts();
		backButton.onClicked += OnBackButtonClicked;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		UnsubscribeFromProducts();
	}

	protected virtual void SubscribeToProducts()
	{
		for (int i = 0; i < products.Length; i++)
		{
			UIProduct product = products[i];
			// Unassigned array slots are skipped.
			if (product != null)
			{
				product.onClicked += OnProductClicked;
				product.onTransactionCompleted += OnTransactionCompleted;
				product.onAvailabilityChanged += OnProductAvailabilityChanged;
			}
		}
	}

	protected virtual void UnsubscribeFromProducts()
	{
		for (int i = 0; i < products.Length; i++)
		{
			UIProduct product = products[i];
			// Unassigned entries are skipped, as in subscribing.
			if (product != null)
			{
				product.onClicked -= OnProductClicked;
				product.onTransactionCompleted -= OnTransactionCompleted;
				product.onAvailabilityChanged -= OnProductAvailabilityChanged;
			}
		}
	}

	/// <summary>
	/// Shows the overlay but leaves its current text unchanged.
	/// </summary>
	protected virtual void ShowTransactionInProgess()
	{
		if (pleaseWaitObject != null)
		{
			pleaseWaitObject.SetActive(true);
		}
		if (pleaseWaitBackgroundObj != null)
		{
			pleaseWaitBackgroundObj.SetActive(true);
		}
	}

	/// <summary>
	/// This and the next two methods differ only in the key shown; any unassigned overlay part is
	/// skipped.
	/// </summary>
	protected virtual void SetFetchingMessage()
	{
		if (pleaseWaitBackgroundObj != null)
		{
			pleaseWaitBackgroundObj.SetActive(true);
		}
		if (pleaseWaitObject != null)
		{
			pleaseWaitObject.SetActive(true);
		}
		if (pleaseWaitText != null)
		{
			pleaseWaitText.Set(fetchingMessageKey);
		}
	}

	protected virtual void SetProductsUnavailableMessage()
	{
		if (pleaseWaitBackgroundObj != null)
		{
			pleaseWaitBackgroundObj.SetActive(true);
		}
		if (pleaseWaitObject != null)
		{
			pleaseWaitObject.SetActive(true);
		}
		if (pleaseWaitText != null)
		{
			pleaseWaitText.Set(productsUnavailableKey);
		}
	}

	protected void SetMessage(string key)
	{
		if (pleaseWaitBackgroundObj != null)
		{
			pleaseWaitBackgroundObj.SetActive(true);
		}
		if (pleaseWaitObject != null)
		{
			pleaseWaitObject.SetActive(true);
		}
		if (pleaseWaitText != null)
		{
			pleaseWaitText.Set(key);
		}
	}

	/// <summary>
	/// Hides the overlay without clearing its text, so the next show must set a key again.
	/// </summary>
	protected virtual void HideMessage()
	{
		if (pleaseWaitBackgroundObj != null)
		{
			pleaseWaitBackgroundObj.SetActive(false);
		}
		if (pleaseWaitObject != null)
		{
			pleaseWaitObject.SetActive(false);
		}
	}

	protected virtual void OnProductClicked()
	{
		SetMessage(fetchingMessageKey);
		SetInputEnabled(false);
	}

	protected virtual void OnTransactionCompleted(bool success, UIProduct product)
	{
		HideMessage();
		SetInputEnabled(true);
	}

	/// <summary>
	/// Empty hook for subclasses.
	/// </summary>
	protected virtual void OnProductAvailabilityChanged(bool availability, UIProduct product)
	{
	}

	protected virtual void OnBackButtonClicked(params object[] objs)
	{
		SetVisibility(false);
	}

	public override void SetVisibility(bool visible, bool immediately = false)
	{
		// The form changes visibility first, then every non-null product follows.
		base.SetVisibility(visible, immediately);
		for (int i = 0; i < products.Length; i++)
		{
			if (products[i] != null)
			{
				products[i].SetVisibility(visible);
			}
		}
	}
}
