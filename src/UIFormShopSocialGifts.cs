/*
 * Gift shop that lists gifts received from friends as claim items created from a prefab. When
 * GiftReward delivers its list, each gift whose id has no claim yet gets a new claim appended to
 * products, and all products are resubscribed. UpdateProducts runs on scroll and when the form is
 * shown. It makes claims visible or invisible by comparing their positions with the content offset
 * and mask width. giftCollecting counts claims being opened, and input returns once their
 * availability changes bring it back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIFormShopSocialGifts : UIFormShop
{
	[SerializeField, Header("Recievable Gifts")]
	private UIProductSocialGiftClaim _acceptGiftPrefab;

	[SerializeField] private RectTransform contentTransform;

	[SerializeField] private RectTransform maskTransform;

	[SerializeField, Header("UI")] private UIHorizontalScrollRect scrollRect;

	[PALocalization, SerializeField, Header("Localization")] private string openingGiftKey;

	[PALocalization, SerializeField] private string openingFailedKey;

	private int giftCollecting;

	[SerializeField] private float giftListDelay = 0.5f;

	protected override void Awake()
	{
		base.Awake();
		GiftReward giftReward = MonoSingleton<GiftReward>.Instance;
		if (giftReward != null)
		{
			giftReward.onReceivedList += OnReceivedList;
			giftReward.FetchGifts();
		}
		scrollRect.onValueChanged.AddListener(OnScrollRectValueChanged);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		GiftReward giftReward = MonoSingleton<GiftReward>.Instance;
		if (giftReward != null)
		{
			giftReward.onReceivedList -= OnReceivedList;
		}
	}

	private void OnReceivedList(bool success)
	{
		if (success)
		{
			// Coroutines cannot start on an inactive GameObject, so an inactive form updates the
			// list at once and skips the delayed visibility pass.
			if (base.gameObject.activeSelf)
			{
				StartCoroutine(DoReceivedList());
			}
			else
			{
				UpdateReceivedList();
			}
		}
		else
		{
			HideMessage();
			SetInputEnabled(true);
		}
	}

	private IEnumerator DoReceivedList()
	{
		// Waits giftListDelay, adds claims, then lets one frame pass before their positions are
		// measured.
		yield return new WaitForSeconds(giftListDelay);
		UpdateReceivedList();
		yield return null;
		UpdateProducts();
	}

	private void UpdateReceivedList()
	{
		GiftProduct[] gifts = MonoSingleton<GiftReward>.Instance.Gifts;
		// Gifts are matched to existing claims by id, so a list fetched again adds only new gifts;
		// products that are not claims are skipped.
		for (int i = 0; i < gifts.Length; i++)
		{
			bool isShown = false;
			for (int j = 0; j < products.Length; j++)
			{
				if (products[j].GetType() != typeof(UIProductSocialGiftClaim))
				{
					continue;
				}
				UIProductSocialGiftClaim claim = (UIProductSocialGiftClaim)products[j];
				if (claim.Gift.Id == gifts[i].Id)
				{
					isShown = true;
					break;
				}
			}
			if (!isShown)
			{
				UIProductSocialGiftClaim newClaim = Object.Instantiate(_acceptGiftPrefab);
				// Appending reallocates products, which is why the list is resubscribed below.
				ArrayUtility.Add(ref products, newClaim);
				newClaim.SetProduct(gifts[i]);
				newClaim.transform.SetParent(contentTransform);
				newClaim.transform.localScale = Vector3.one;
				// This handler is added once, when the claim is created.
				newClaim.onGiftCollecting += OnGiftCollecting;
			}
		}
		HideMessage();
		// Resubscribes to all products, including ones added here, once each.
		UnsubscribeFromProducts();
		SubscribeToProducts();
		scrollRect.SetTarget(0f);
	}

	private void OnGiftCollecting()
	{
		SetMessage(openingGiftKey);
		// Each opening claim adds one; OnProductAvailabilityChanged subtracts one.
		giftCollecting++;
	}

	private void OnScrollRectValueChanged(Vector2 value)
	{
		UpdateProducts();
	}

	private void UpdateProducts()
	{
		for (int i = 0; i < products.Length; i++)
		{
			if (products[i].GetType() != typeof(UIProductSocialGiftClaim))
			{
				continue;
			}
			UIProductSocialGiftClaim claim = (UIProductSocialGiftClaim)products[i];
			RectTransform rtTransform = claim.RtTransform;
			// The claim is outside the band when the content offset c = |content width/2 - content
			// x| exceeds the claim's |x| plus width, or the claim's |x| exceeds c plus the mask
			// width. Example: width 1000 and x -200 give c = 700; a claim at x 300 with width 200
			// gives 500 < 700, so it is outside.
			if (Mathf.Abs(contentTransform.rect.width * 0.5f - contentTransform.anchoredPosition.x) > Mathf.Abs(rtTransform.anchoredPosition.x) + rtTransform.rect.width || Mathf.Abs(rtTransform.anchoredPosition.x) > Mathf.Abs(contentTransform.rect.width * 0.5f - contentTransform.anchoredPosition.x) + maskTransform.rect.width)
			{
				// A claim outside the band is made invisible only when no claim with the same
				// sender passes the inner test.
				bool isSenderShown = false;
				for (int j = 0; j < products.Length; j++)
				{
					if (products[j].GetType() != typeof(UIProductSocialGiftClaim))
					{
						continue;
					}
					UIProductSocialGiftClaim other = (UIProductSocialGiftClaim)products[j];
					if (other.Gift.From != claim.Gift.From)
					{
						continue;
					}
					if (!(Mathf.Abs(contentTransform.rect.width * 0.5f - contentTransform.anchoredPosition.x) < Mathf.Abs(rtTransform.anchoredPosition.x) + rtTransform.rect.width))
					{
						if (!(Mathf.Abs(rtTransform.anchoredPosition.x) < Mathf.Abs(contentTransform.rect.width * 0.5f - contentTransform.anchoredPosition.x) + maskTransform.rect.width))
						{
							continue;
						}
					}
					isSenderShown = true;
					break;
				}
				if (!isSenderShown)
				{
					claim.SetInvisible();
				}
			}
			else
			{
				claim.SetVisible();
			}
		}
	}

	protected override void OnTransactionCompleted(bool success, UIProduct product)
	{
		HideMessage();
		// A failed claim shows the failure key in the please-wait form and restores input. A
		// successful claim leaves input off until its availability change arrives.
		if (product.GetType() == typeof(UIProductSocialGiftClaim))
		{
			if (!success)
			{
				UIFormPleaseWait form = MonoSingleton<UIManager>.Instance.GetForm<UIFormPleaseWait>();
				form.ShowKey(openingFailedKey, true);
				SetInputEnabled(true);
			}
		}
		else
		{
			SetInputEnabled(true);
		}
	}

	protected override void OnProductAvailabilityChanged(bool availability, UIProduct product)
	{
		base.OnProductAvailabilityChanged(availability, product);
		HideMessage();
		// Unavailable products are removed from the array.
		if (!availability && ArrayUtility.Exists(products, product))
		{
			ArrayUtility.Remove(ref products, product);
		}
		// Clamped at zero, so extra availability events cannot make the count negative.
		giftCollecting = Mathf.Max(0, giftCollecting - 1);
		if (giftCollecting < 1)
		{
			SetInputEnabled(true);
		}
	}

	protected override void OnAnimationCompleted(bool visible)
	{
		base.OnAnimationCompleted(visible);
		if (!visible)
		{
			// Hiding makes every claim invisible and drops the product subscriptions. Showing
			// fetches gifts again and rechecks visibility.
			for (int i = 0; i < products.Length; i++)
			{
				if (products[i].GetType() == typeof(UIProductSocialGiftClaim))
				{
					UIProductSocialGiftClaim claim = (UIProductSocialGiftClaim)products[i];
					claim.SetInvisible();
				}
			}
			UnsubscribeFromProducts();
		}
		else
		{
			MonoSingleton<GiftReward>.Instance.FetchGifts();
			UpdateProducts();
		}
	}

	public override void SetVisibility(bool visible, bool immediately = false)
	{
		base.SetVisibility(visible, immediately);
		if (visible)
		{
			scrollRect.SetTarget(0f);
			for (int i = 0; i < products.Length; i++)
			{
				if (products[i].GetType() != typeof(UIProductSocialGiftClaim))
				{
					continue;
				}
				UIProductSocialGiftClaim claim = (UIProductSocialGiftClaim)products[i];
				Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(claim.Gift.From);
				if (friend.Texture != null)
				{
					// Claims whose sender's friend texture is already loaded are flagged, using
					// the sender id from the friend list.
					claim.ImageLoadedInMap = true;
				}
			}
			// The fetching message shows on every open; it hides when the gift list arrives,
			// whether or not the fetch succeeds.
			SetFetchingMessage();
			UpdateProducts();
		}
		else
		{
			// Subscriptions come back when the next gift list is received.
			UnsubscribeFromProducts();
		}
	}
}
