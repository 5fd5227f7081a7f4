/*
 * Runs a timed revive offer. Each showing prices the revive from the next configured tier, may
 * offer a reward video, and starts the DoWaitTime countdown. Paying the price or completing the
 * video stops the countdown, and after one second DoWaitForPurchase resumes the game from the
 * current wave. Pressing close or letting the timer expire ends the game with EndGame(false). The
 * price tier resets on level restart, and video use resets on game state changes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

using Data;

public class UIFormRevive : UIForm
{
    [Header("Text")]
    [SerializeField] private Text textPrice;

    [Header("Buttons")]
    [SerializeField] private UIButtonBehaviour buttonOk;
    [SerializeField] private UIButton buttonClose;

    [Header("Reward Video")]
    [SerializeField] private GameObject rewardVideoRootObj;
    [SerializeField] private UIProductRewardVideo rewardVideoButton;

    [Header("Timer")]
    [SerializeField] private float timer = 5f;
    [SerializeField] private Image timerFill;

    private Price currentPrice;
    /// <summary>
    /// Tier used by the next showing; it advances on every showing, so the first offer uses tier 0
    /// and the second tier 1.
    /// </summary>
    private int currentPriceTier = 0;
    /// <summary>
    /// Seconds left on the countdown; each showing resets it to timer.
    /// </summary>
    private float currentTime = 5f;
    private bool hasUsedRewardVideo = false;

    #region Unity Callbacks

    protected override void Awake()
    {
        base.Awake();

        buttonOk.onClicked   += OnButtonPriceClicked;
        buttonClose.onClicked += OnButtonClosedClicked;
        
        rewardVideoButton.onTransactionCompleted += OnRewardVideoCompleted;

        Prefs.onSoftCurrencyChanged += OnSoftCurrencyChanged;
    }

    protected override void Start()
    {
        base.Start();

        if (LevelController.Instance != null)
        {
            LevelController.Instance.onLevelRestarted += OnLevelRestarted;
        }

        if (Game.Instance != null)
        {
            Game.Instance.onGameStateChanged += OnGameStateChanged;
        }
    }

	protected override void OnDestroy()
    {
        base.OnDestroy();

        Prefs.onSoftCurrencyChanged -= OnSoftCurrencyChanged;

        if (LevelController.Instance != null)
        {
            LevelController.Instance.onLevelRestarted -= OnLevelRestarted;
        }

        if (Game.Instance != null)
        {
            Game.Instance.onGameStateChanged -= OnGameStateChanged;
        }
    }

    #endregion

    #region Private Methods

    private void SetRevivePrice(Price revivePrice)
    {
		// Formats with thousands grouping, so 12500 shows as 12,500 under a culture using commas.
		textPrice.text = string.Format("{0}", revivePrice.Soft.ToString("#,##0"));
    }

    #endregion

    #region Events    
    private void OnButtonPriceClicked(object[] objs)
    {
        // When the price is not affordable, the IAP shop opens; DoWaitTime pauses while that shop
        // is visible.
        if (currentPrice.IsAffordable(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency()))
        {
			Prefs.RemoveSoftCurrency(currentPrice.Soft);
			Prefs.RemoveHardCurrency(currentPrice.Hard);
            Analytics.LogLevelRevivePrice(currentPriceTier);

            // Both coroutines are started by name, which Unity requires for StopCoroutine with a
            // string to stop them.
            StopCoroutine("DoWaitTime");
            StartCoroutine("DoWaitForPurchase");
        }
        else
        {
            var iapForm = UIManager.Instance.GetForm<UIFormShopIAP>();
            iapForm.SetVisibility(true, false);
        }
    }

    private void OnButtonClosedClicked(object[] objs)
    {
        StopCoroutine("DoWaitTime");

        Game.Instance.EndGame(false);
        SetVisibility(false, false);
    }

    private void OnSoftCurrencyChanged(int value)
    {
        // Any soft currency change, such as a purchase in the shop, gives the player the full
        // countdown again.
        currentTime = timer;
    }
    
	private void OnRewardVideoCompleted(bool success, UIProduct product)
	{
        // The completion event also fires for other products, so only this form's video button
        // counts.
        if (product != rewardVideoButton)
            return;

        if (success)
        {
            StopCoroutine("DoWaitTime");
			StartCoroutine("DoWaitForPurchase");

            hasUsedRewardVideo = true;
			rewardVideoRootObj.SetActive(false);
        }
	}

    private void OnLevelRestarted()
    {
        currentPriceTier = 0;
    }

	private void OnGameStateChanged(Game.EState previousState, Game.EState newState)
	{
		// Any change to a state other than the default one lets the reward video be offered again.
		if (newState != default(Game.EState))
		{
            hasUsedRewardVideo = false;
		}
	}

    #endregion

    #region Coroutines

    /// <summary>
    /// Input stays off for one second; then the game form replaces the base form, input returns,
    /// and play resumes from the current wave.
    /// </summary>
    private IEnumerator DoWaitForPurchase()
    {
        UIManager.Instance.SetInputEnabled(false);

        yield return new WaitForSeconds(1f);

        var uiGame = UIManager.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(true, false);

        var uiBase = UIManager.Instance.GetForm<UIFormBase>();
        uiBase.SetVisibility(false, false);

        UIManager.Instance.SetInputEnabled(true);

        Game.Instance.RestartFromCurrentWave();
        yield return null;
    }
    
    private IEnumerator DoWaitTime()
    {
        var iap = UIManager.Instance.GetForm<UIFormShopIAP>();
        
        // The countdown freezes while the IAP shop is open. With timer 5, two seconds of running
        // leave a fill of 0.6.
        while (currentTime > 0f)
        {
            if (!iap.IsVisible)
            {
                currentTime -= Time.deltaTime;
                timerFill.fillAmount = Mathf.Clamp01(currentTime / timer);
            }

            yield return null;
        }

        SetVisibility(false, false);
        Game.Instance.EndGame(false);
        yield return null;
    }

    #endregion

    #region Public Methods

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        if (visible == false)
            return;
        
		// Stops any countdown or purchase wait left over from an earlier showing before a new one
		// starts.
		StopAllCoroutines();
        currentTime = timer;

		// The price comes from the tier before it is incremented.
		currentPrice = DataStorage.Configuration.GetRevivePrice(currentPriceTier);
        currentPriceTier++;

		SetRevivePrice(currentPrice);
		timerFill.fillAmount = Mathf.Clamp01(currentTime / timer);

        if (Debug.isDebugBuild || Application.isEditor)
        {
            Debug.Log("Adsmanager instance is null: " + (AdsManager.Instance == null) + " - hasUsedRewardVideo: " + hasUsedRewardVideo);
        }

        // Reward Video
        if (AdsManager.Instance != null)
        {
            if (Debug.isDebugBuild || Application.isEditor)
            {
                Debug.Log("Is rewardVideo available: " + AdsManager.Instance.IsRewardVideoAvailable(rewardVideoButton.Placement));
            }

            // True only when the limit is not -1 and exceeds the already incremented tier. With a
            // limit of 2, the first showing (tier now 1) can offer the video, but the second (tier
            // 2) cannot; -1 never offers it.
            var hasReachedRewardLimit = DataStorage.Configuration.RewardVideoLimit > currentPriceTier && DataStorage.Configuration.RewardVideoLimit != -1;
            rewardVideoRootObj.SetActive(!hasUsedRewardVideo && hasReachedRewardLimit && AdsManager.Instance.IsRewardVideoAvailable(rewardVideoButton.Placement));
        }

		var uiGame = UIManager.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(false, false);

        var uiBase = UIManager.Instance.GetForm<UIFormBase>();
		uiBase.EnableIAPButton(true);
        uiBase.SetVisibility(true, false);

        // The countdown starts only after the price, video button and other forms are set up.
        StartCoroutine("DoWaitTime");
    }

    #endregion
}
