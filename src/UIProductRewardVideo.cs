/*
 * Offers a button that plays a rewarded video for one ad placement and grants the video's reward.
 * It starts locked; Update unlocks it once the AdsManager reports no cooldown left for the
 * placement and otherwise shows the remaining time, and availability events re-lock or unlock it.
 * A click pauses game time and requests the video, and the completion event restores time, reports
 * the transaction and, if the video was watched and belongs to this placement, adds its currency,
 * item and energy.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Data;

public class UIProductRewardVideo : UIProduct {

    [SerializeField][Header("Ad placements")]
    EAdPlacement placement;

    [SerializeField][Header("Lockable")]
    UILockable lockable;

    [Header("Text components")][SerializeField]
    Text cooldownText;
    [SerializeField]
    Text incentiveText;
    [PALocalization]
    [SerializeField]
    string incentiveKey;

    public EAdPlacement Placement {
        get { return placement; }
    }

    protected override void Awake()
    {
        base.Awake();
        Subscribe();
        // Stays locked until Update or an availability event finds a video ready.
        IsInteractable = false;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        Unsubscribe();
    }

    void Update()
    {
        if(!Application.isPlaying)
        {
            return;
        }

        // The lock mirrors IsInteractable every frame, which also undoes the forced lock set after
        // a reward.
        lockable.SetLock(!IsInteractable);

        if (IsInteractable)
        {
            return;
        }

        int cooldown = MonoSingleton<AdsManager>.Instance.GetRewardVideoCooldown(placement);
        if (cooldown <= 0)
        {
            cooldown = 0;
            IsInteractable = true;
            lockable.SetLock(!IsInteractable);
            return;
        }

        // The seconds left are split into h:mm:ss, so 3725 gives 1 hour, 2 minutes and 5 seconds,
        // shown as 1:02:05.
        int hours = cooldown / 3600;
        int minutes = cooldown % 3600 / 60;
        int seconds = cooldown % 60;

        if(cooldownText != null) {
            cooldownText.text = hours + ":" + minutes.ToString("00") + ":" + seconds.ToString("00");
        }
    }

    protected override void Subscribe()
    {
        base.Subscribe();
        if (MonoSingleton<AdsManager>.Instance != null)
        {
            MonoSingleton<AdsManager>.Instance.onRewardVideoCompleted += OnRewardVideoCompleted;
            MonoSingleton<AdsManager>.Instance.onRewardVideoAvailabilityChanged += OnRewardVideoAvailabilityChanged;
        }
        Localization.AddListener(OnLanguageUpdate);
    }

    protected override void Unsubscribe()
    {
        base.Unsubscribe();
        if (MonoSingleton<AdsManager>.Instance != null)
        {
            MonoSingleton<AdsManager>.Instance.onRewardVideoCompleted -= OnRewardVideoCompleted;
            MonoSingleton<AdsManager>.Instance.onRewardVideoAvailabilityChanged -= OnRewardVideoAvailabilityChanged;
        }
        Localization.RemoveListener(OnLanguageUpdate);
    }

    protected override void OnClicked()
    {
        if (!IsInteractable)
        {
            return;
        }

        // Game time stops while the video plays; OnRewardVideoCompleted sets it back to 1.
        Time.timeScale = 0f;
        MonoSingleton<AdsManager>.Instance.ShowRewardVideo(placement);
    }

    void OnRewardVideoCompleted(bool success, RewardVideo reward)
    {
        Time.timeScale = 1f;
        // Fires for every completed video, even one for another placement or with no reward, and
        // reports whether it was watched.
        if (onTransactionCompleted != null)
        {
            onTransactionCompleted(success, this);
        }

        // A video that was not watched to its end grants nothing.
        if(!success || reward == null)
        {
            return;
        }

        // Every button of this kind hears each completion, so only the one whose placement matches
        // the reward's grants it.
        if(reward.Placement.placement != placement)
        {
            return;
        }

        //The reward can be a consumable, soft currency or energy reward
        if (reward.softCurrencyReward > 0)
        {
            Prefs.AddSoftCurrency(reward.softCurrencyReward);
        }
        // An id of -1 means the reward carries no item.
        if (reward.consumableId != -1)
        {
            Prefs.AddInventoryItem(reward.consumableId, reward.consumableAmount);
        }
        if (MonoSingleton<Energy>.Instance != null && reward.energyAmount > 0)
        {
            MonoSingleton<Energy>.Instance.AddEnergy(reward.energyAmount);
        }

        //Log the reward video
        Analytics.LogRewardVideo();

        //Do not allow this button to click while we get a new reward
        if (MonoSingleton<AdsManager>.Instance != null)
        {
            // Availability is asked again but the lock is forced on here; Update aligns the lock
            // with IsInteractable on the next frame.
            IsInteractable = MonoSingleton<AdsManager>.Instance.IsRewardVideoAvailable(placement);
        }
        lockable.SetLock(true);
    }

    void OnRewardVideoAvailabilityChanged(EAdPlacement changedPlacement, bool availableState)
    {
        // IsInteractable is taken from the manager's current answer for this placement.
        if (changedPlacement != placement) return;

        if (MonoSingleton<AdsManager>.Instance != null)
        {
            IsInteractable = MonoSingleton<AdsManager>.Instance.IsRewardVideoAvailable(placement);
        }
        if (Debug.isDebugBuild || Application.isEditor)
        {
            Debug.Log("Reward video available: " + IsInteractable);
        }

        lockable.SetLock(!IsInteractable);
    }

    protected override void OnLanguageUpdate()
    {
        base.OnLanguageUpdate();

        RewardVideo rewardVideo = MonoSingleton<AdsManager>.Instance.GetRewardVideoByPlacement(placement);

        string text;
        if (!Localization.TryGet(incentiveKey, out text))
        {
            text = incentiveKey;
        }

        // $1 in the localized text, or in the key when no translation exists, becomes the reward's
        // energy amount, so "Watch for $1 energy" with 5 reads "Watch for 5 energy".
        if (text.Contains("$1"))
        {
            text = text.Replace("$1", rewardVideo.energyAmount.ToString());
        }

        if(incentiveText != null) {
            incentiveText.text = text;
        }
    }
}
