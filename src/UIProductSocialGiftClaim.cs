/*
 * Shows one gift received from a friend, with the sender's picture and name, a chest previewing
 * the contents and a claim button. SetProduct fills the row from the gift's configured daily
 * product and the friends list. A click disables the button and asks GiftReward to collect the
 * gift; GiftReward's onCollected answer, filtered by gift id, grants the rewards or removes a row
 * whose gift was already collected. A successful claim runs DoGiftClaimed, which opens the chest,
 * fades the row, shrinks its width to nothing, frees the picture and destroys the row. Sprites
 * built from friend textures belong to this row and are destroyed when it hides or goes, while the
 * shared default picture is kept.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Data;

public class UIProductSocialGiftClaim : UIProduct {

    [SerializeField]
    [Header("UI Elements")]
    Image profilePicture;
    [SerializeField]
    Sprite defaultPicture;
    [SerializeField]
    Text receivedGiftText;
    [SerializeField]
    UIChest present;
    [SerializeField]
    UIButtonBehaviour buttonBehaviour;
    [SerializeField]
    RectTransform _rtTransform;

    [SerializeField]
    [Header("Animation")]
    UICanvasGroupModifier canvasGroupModifier;
    [SerializeField]
    float unitSize = 1f;
    [SerializeField]
    float widthScaleDuration = 1f;
    [SerializeField]
    AnimationCurve widthAnimationCurve;
    [SerializeField]
    LayoutElement claimLayoutElement;
    [SerializeField]
    LayoutElement leftPaddingElement;
    [SerializeField]
    LayoutElement rightPaddingElement;

    [PALocalization]
    [SerializeField]
    [Header("Localization")]
    string recievedGiftKey;

    /// <summary>
    /// Set only by a successful collect; once true, clicks send no more requests.
    /// </summary>
    bool _isClaimed;
    GiftProduct _gift;
    /// <summary>
    /// True when the friend's texture was already loaded at setup; SetInvisible then leaves the
    /// friend's image loaded instead of disposing it.
    /// </summary>
    bool _imageLoadedInMap;

    public System.Action onGiftCollecting;

    public RectTransform RtTransform
    {
        get {
            return _rtTransform;
        }
    }

    public bool IsClaimed {
        get {
            return _isClaimed;
        }
    }

    public GiftProduct Gift
    {
        get { return _gift; }
    }

    public bool ImageLoadedInMap
    {
        get { return _imageLoadedInMap; }
        set { _imageLoadedInMap = value; }
    }

    protected override void Awake ()
	{
        base.Awake();
        Subscribe();
        buttonBehaviour.onClicked += OnButtonBehaviourClicked;
	}

    private void Start()
    {
        _content = new ProductContent();
    }

    protected override void OnDestroy ()
	{
        base.OnDestroy();

        // Only sprites made by SetPicture are destroyed; the default picture is a shared asset.
        if(profilePicture.sprite != null && profilePicture.sprite != defaultPicture)
        {
            Destroy(profilePicture.sprite);
        }

        Unsubscribe();
    }

    public void SetProduct(GiftProduct gift)
    {
        _gift = gift;
        // The gift's item id selects its daily product in the configuration, and its soft currency
        // and energy are copied into _content for the chest.
        DailyProduct giftItem = DataStorage.Configuration.GetGift(_gift.ItemId);

        _content = new ProductContent();
        _content.currencySoftAmount = giftItem.GetSoftCurrency();
        _content.energyAmount = giftItem.GetEnergy();

        DailyConsumable dailyConsumable = giftItem.GetConsumable();

        if(present != null)
        {
            // With consumables the chest shows the first one's id, name and amount; without, -1
            // and an empty name mark no item.
            if (giftItem.Consumables.Length > 0)
            {
                Consumable giftConsumable = DataStorage.Consumables.Get(giftItem.Consumables[0].Id);
                present.Setup(_content.currencySoftAmount, _content.currencyHardAmount, _content.energyAmount, giftConsumable.Id, dailyConsumable.GetAmount(), giftConsumable.Name);
            }
            else
            {
                present.Setup(_content.currencySoftAmount, _content.currencyHardAmount, _content.energyAmount, -1, -1, string.Empty);
            }
        }

        string giftReceiveString = string.Empty;
        // The localized text falls back to the key itself, and the line reads the friend's name
        // followed by that text, in upper case.
        if (!Localization.TryGet(recievedGiftKey, out giftReceiveString))
        {
            giftReceiveString = recievedGiftKey;
        }

        Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(_gift.From);
        receivedGiftText.text = (friend.Name + " " + giftReceiveString).ToUpper();

        if(friend.Texture != null)
        {
            _imageLoadedInMap = true;
        }

        SetSprite(friend);
    }

    public void SetVisible()
    {
        Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(_gift.From);
        // Rebuilds the picture only when the shown sprite is not made from the friend's current
        // texture; a missing texture is requested with LoadImage, and SetSprite then uses it if
        // present, else the default picture.
        if ((profilePicture.sprite != null) && (profilePicture.sprite.texture != friend.Texture))
        {
            if (friend.Texture == null)
            {
                friend.LoadImage();
            }

            SetSprite(friend);
        }
    }

    public void SetInvisible()
    {
        if (profilePicture.sprite != null && profilePicture.sprite != defaultPicture)
        {
            // The sprite is detached before it is destroyed so the Image never holds a destroyed
            // sprite; while the row stays active, Update rebuilds the picture on the next frame.
            Sprite image = profilePicture.sprite;
            profilePicture.sprite = null;
            Destroy(image);
            if (_imageLoadedInMap == true)
            {
                return;
            }
            Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(_gift.From);
            friend.Dispose();
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        if (MonoSingleton<GiftReward>.Instance != null)
        {
            MonoSingleton<GiftReward>.Instance.onCollected += OnCollected;
        }
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        if (MonoSingleton<GiftReward>.Instance != null)
        {
            MonoSingleton<GiftReward>.Instance.onCollected -= OnCollected;
        }
    }

    void Update()
    {
        // Runs only while no sprite is set, such as after SetInvisible, and fills it from the
        // friend's current texture or the default picture.
        if (profilePicture.sprite != null)
        {
            return;
        }

        Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(_gift.From);
        SetSprite(friend);
    }

    void SetSprite(Friends.Friend friend)
    {
        if (friend.Texture != null)
        {
            SetPicture(friend.Texture);
        }
        else
        {
            profilePicture.sprite = defaultPicture;
        }
    }

    void SetPicture(Texture2D texture)
    {
        if (texture != null)
        {
            Vector2 scale;
            Vector4 offset;
            // The scale and offset returned with the new sprite are applied to the Image's
            // RectTransform.
            Sprite image = SpriteUtility.CreateSquare(texture, unitSize, out offset, out scale);
            profilePicture.sprite = image;
            RectTransform rt = profilePicture.GetComponent<RectTransform>();
            rt.localScale = new Vector3(scale.x, scale.y, 1f);
            rt.localPosition = new Vector3(offset.x, offset.y, 0f);
        }
        else
        {
            profilePicture.sprite = defaultPicture;
        }
    }

    void OnCollected(GiftReward.ERespons respons, long id)
    {
        // GiftReward raises onCollected for every gift, so each row ignores answers for other ids.
        if (id != _gift.Id)
        {
            return;
        }

        //change the local save
        if (respons == GiftReward.ERespons.Success)
        {
            _isClaimed = true;
            Prefs.AddSoftCurrency(_gift.Product.GetSoftCurrency());
            MonoSingleton<Energy>.Instance.AddEnergy(_gift.Product.GetEnergy());
            // The consumable shown on the chest, the gift's first.
            DailyConsumable consumable = _gift.Product.GetConsumable();
            if (consumable != null)
            {
                Prefs.AddInventoryItem(consumable.Id, consumable.GetAmount());
            }
        }
        else if (respons == GiftReward.ERespons.AlreadyCollected)
        {
            if (onAvailabilityChanged != null)
            {
                onAvailabilityChanged(false, this);
            }
            Destroy(gameObject);
        }

        OnPurchaseProduct(respons == GiftReward.ERespons.Success);
    }

    protected override void OnClicked()
    {
        base.OnClicked();

        if (!_isClaimed)
        {
            // The button is disabled as the request goes out, so repeated clicks send one request.
            buttonBehaviour.interactable = false;
            MonoSingleton<GiftReward>.Instance.Collect(_gift.Id);
            if(onGiftCollecting != null)
            {
                onGiftCollecting();
            }
        }
    }

    void OnButtonBehaviourClicked(object[] objs)
    {
        OnClicked();
    }

    protected override void OnPurchaseProduct(bool success)
    {
        base.OnPurchaseProduct(success);

        if (success)
        {
            StartCoroutine(DoGiftClaimed());
        }
    }

    IEnumerator DoGiftClaimed()
    {
        present.Open(false);

        // Waits the chest's own open delay before the fade, and the fade is awaited frame by frame
        // before the width shrinks.
        yield return new WaitForSeconds(present.OpenDelay);

        if (canvasGroupModifier != null)
        {
            canvasGroupModifier.Go(false);
            while (canvasGroupModifier.IsAnimating)
            {
                yield return null;
            }
        }

        if (claimLayoutElement != null)
        {
            //Animate width till nothing is left and then remove this
            float progress = 0f;
            float claimInitialWidth = claimLayoutElement.preferredWidth;
            float leftInitialWidth = leftPaddingElement.preferredWidth;
            float rightInitialWidth = rightPaddingElement.preferredWidth;
            // minWidth is zeroed so the layout lets the preferred widths shrink all the way.
            claimLayoutElement.minWidth = 0f;

            // progress grows by deltaTime / widthScaleDuration per frame, so a 0.5 second duration
            // at 60 frames per second adds about 0.033 a frame and ends after about 30 frames;
            // Mathf.Lerp clamps its factor to 0..1, so curve values outside that range cannot
            // overshoot the widths.
            while (progress <= 1f)
            {
                progress += Time.deltaTime / widthScaleDuration;
                float animationProgress = widthAnimationCurve.Evaluate(progress);
                claimLayoutElement.preferredWidth = Mathf.Lerp(claimInitialWidth, 0f, animationProgress);
                leftPaddingElement.preferredWidth = Mathf.Lerp(leftInitialWidth, 0f, animationProgress);
                rightPaddingElement.preferredWidth = Mathf.Lerp(rightInitialWidth, 0f, animationProgress);
                yield return null;
            }
        }

        // The picture is freed before the row goes; Destroy takes effect at the end of the frame,
        // so onAvailabilityChanged still runs after it.
        SetInvisible();
        if(MonoSingleton<Analytics>.Instance != null)
        {
            Analytics.LogSocailGiftClaimed();
        }
        gameObject.SetActive(false);
        Destroy(gameObject);

        if (onAvailabilityChanged != null)
        {
            onAvailabilityChanged(false, this);
        }
    }
}
