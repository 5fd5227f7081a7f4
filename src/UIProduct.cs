/*
 * Base for shop entries: it hooks the Unity button and language updates, gates clicks on the
 * button's interactable flag, and on a successful purchase grants everything in the product
 * content before reporting the result. Subscribe, Unsubscribe, SetProduct and SetHasBoughtProduct
 * are empty hooks that subclasses fill in and call themselves.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIProduct : MonoBehaviour
{
	[SerializeField, Header("Button")]
	protected Button button;

	[SerializeField, Header("Audio")]
	private EAudioClip buySound = EAudioClip.IAPGoldPurchase;

	/// <summary>
	/// Set by subclasses and read by OnPurchaseProduct, so it must be filled before a successful
	/// purchase is reported.
	/// </summary>
	protected Data.ProductContent _content;
	public Data.ProductContent Content
	{
		get { return _content; }
	}

	protected bool IsInteractable
	{
		get { return button.interactable; }
		set { button.interactable = value; }
	}

	public Action onClicked = null;

	public Action<bool, UIProduct> onTransactionCompleted = null;
	public Action<bool, UIProduct> onAvailabilityChanged = null;

	protected virtual void Awake()
	{
		Localization.AddListener(OnLanguageUpdate);
		button.onClick.AddListener(OnClicked);
	}

	protected virtual void OnDestroy()
	{
		Localization.RemoveListener(OnLanguageUpdate);
		button.onClick.RemoveListener(OnClicked);
	}

	protected virtual void Subscribe() { }
	protected virtual void Unsubscribe() { }

	protected virtual void SetProduct() { }

	protected virtual void SetHasBoughtProduct() { }

	protected virtual void OnClicked()
	{
		if(!IsInteractable)
		{
			return;
		}

		if(onClicked != null)
		{
			onClicked();
		}
	}

	protected virtual void OnPurchaseProduct(bool success)
	{
		if(success)
		{
			Prefs.AddSoftCurrency(_content.currencySoftAmount);
			Prefs.AddHardCurrency(_content.currencyHardAmount);

			if(Energy.Instance != null)
			{
				Energy energy = Energy.Instance;
				energy.AddToMaximum(_content.energyIncreaseAmount);
				energy.AddEnergy(_content.energyAmount, false);
			}

			foreach(Data.ConsumableContent consumable in _content.consumables)
			{
				Prefs.AddInventoryItem(consumable.consumableId, consumable.consumableAmount);
			}

			// Ads are only ever switched off here; a product without the flag leaves the setting
			// as it is.
			if(_content.disableAds)
			{
				Prefs.SetAdsEnabled(!_content.disableAds);
			}

			if(UIAudioController.Instance != null)
			{
				UIAudioController.Instance.PlaySfx(buySound);
			}
		}

		// Fires for success and failure alike, after any rewards.
		if(onTransactionCompleted != null)
		{
			onTransactionCompleted(success, this);
		}
	}

	protected virtual void OnLanguageUpdate() { }

	public virtual void SetVisibility(bool visible) { }
}
