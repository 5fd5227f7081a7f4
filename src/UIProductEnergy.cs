/*
 * Sells an energy refill for soft currency, with a number of free refills set in the
 * configuration. While free refills remain, the refill can only be taken at 0 energy; otherwise it
 * needs energy below full. Start and each energy change recompute this, lock the entry when it
 * can't be bought and refresh the price and maximum labels. A click either refills for free, asks
 * for confirmation or opens the IAP shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProductEnergy : UIProduct
{
	[SerializeField, Header("Lockable full")]
	private UILockable fullLockable = null;

	[SerializeField, Header("Price UI")]
	private Text softCurrencyText = null;
	[SerializeField]
	private Text freeText = null;

	[SerializeField, Header("Value UI")]
	private Text valueText = null;

	private bool isFree = false;
	private bool isBuyable = true;

	protected override void Awake()
	{
		base.Awake();
		Subscribe();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Unsubscribe();
	}

	private void Start()
	{
		if(Energy.Instance != null)
		{
			isBuyable = !Energy.Instance.IsFull;
		}

		// Example: with 3 free refills configured and 1 used, the entry is free and is enabled
		// only at 0 energy.
		if(Prefs.GetFreeEnergyCount() < DataStorage.Configuration.EnergyFreeCount && Energy.Instance != null)
		{
			isBuyable = (Energy.Instance.Value == 0);
			isFree = true;
			IsInteractable = isBuyable;
		}

		fullLockable.SetLock(!isBuyable);

		SetProduct();
	}

	protected override void Subscribe()
	{
		if(Energy.Instance != null)
		{
			Energy.Instance.onEnergyCountChanged += OnEnergyCountChanged;
		}
	}

	protected override void Unsubscribe()
	{
		if(Energy.Instance != null)
		{
			Energy.Instance.onEnergyCountChanged -= OnEnergyCountChanged;
		}
	}

	private void OnEnergyCountChanged(int count)
	{
		if(isFree)
		{
			isBuyable = (Energy.Instance.Value == 0);
			IsInteractable = isBuyable;
			fullLockable.SetLock(!isBuyable);
			SetProduct();
		}
		else
		{
			isBuyable = !Energy.Instance.IsFull;
			IsInteractable = isBuyable;
			fullLockable.SetLock(!isBuyable);
			SetProduct();
		}
	}

	protected override void SetProduct()
	{
		base.SetProduct();

		if(isFree == false)
		{
			Data.Configuration config = DataStorage.Configuration;
			var price = config.EnergyPrice;

			softCurrencyText.gameObject.SetActive(true);
			freeText.gameObject.SetActive(false);

			softCurrencyText.text = price.Soft.ToString();
		}
		else
		{
			softCurrencyText.gameObject.SetActive(false);
			freeText.gameObject.SetActive(true);
		}

		if(Energy.Instance == null)
			return;

		int maxCount = Energy.Instance.Maximum;
		valueText.gameObject.SetActive(maxCount > 0);
		// Shows the energy maximum with thousands separators, so 1200 becomes 1,200; the label is
		// hidden when the maximum is 0 or less.
		valueText.text = maxCount.ToString("#,##0");
	}

	protected override void SetHasBoughtProduct()
	{
		base.SetHasBoughtProduct();

		// Runs after every successful refill, free or paid, so each one adds to the stored
		// free-refill count, and this entry uses the paid rule from then on.
		Prefs.SetFreeEnergyCount(Prefs.GetFreeEnergyCount() + 1);
		isFree = false;
		isBuyable = !Energy.Instance.IsFull;
		SetProduct();
	}

	protected override void OnClicked()
	{
		if(!IsInteractable)
		{
			return;
		}

		if(isFree)
		{
			OnPurchaseProduct(true);
		}
		else
		{
			var price = DataStorage.Configuration.EnergyPrice;

			bool canAfford = price.IsAffordable(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency());
			if(canAfford)
			{
				UIFormBuyConfirmation form = MonoSingleton<UIManager>.Instance.GetForm<UIFormBuyConfirmation>();
				// The confirmation form calls OnPurchaseProduct with the outcome.
				form.Set(price.Soft, OnPurchaseProduct);
			}
			else
			{
				UIFormShopIAP form = MonoSingleton<UIManager>.Instance.GetForm<UIFormShopIAP>();
				form.SetVisibility(true, false);
			}
		}
	}

	/// <summary>
	/// Replaces the base handler rather than extending it, so content rewards aren't granted. A
	/// refill fills energy, charges the configured price when it isn't free, and then records the
	/// purchase.
	/// </summary>
	protected override void OnPurchaseProduct(bool success)
	{
		if(success)
		{
			if(Energy.Instance != null)
			{
				Energy.Instance.FillEnergy();
			}

			if(isFree)
			{
				Analytics.LogFreeEnergyPurchase();
			}
			else
			{
				var price = DataStorage.Configuration.EnergyPrice;
				Prefs.RemoveSoftCurrency(price.Soft);
				Prefs.RemoveHardCurrency(price.Hard);

				Analytics.LogEnergyPurchase();
			}

			SetHasBoughtProduct();
		}

		if(onTransactionCompleted != null)
		{
			onTransactionCompleted(success, this);
		}
	}
}
