/*
 * Drives one achievement row: it shows an achievement's stars, title, reward, progress and
 * completed state, and plays the claim sequence when its reward is collected. Set stores the data
 * and calls Refresh, which first calls Reset to stop any running claim and rewind every animation,
 * then redraws everything from the achievement's current state. A claim click collects the reward,
 * lights the star just earned and starts DoClaimAnimation. That coroutine spawns flying coins
 * while DoClaimReward counts the reward text down, waits for a set of modifiers to finish, redraws
 * for the next level and raises onClaimRewardCompleted. A language change calls Refresh again,
 * which also cuts short any claim in progress.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIAchievement : MonoBehaviour {
    [Header("Stars")]
    [SerializeField]
    private Image[] starImagesGrayscale = new Image[0];
    [SerializeField]
    private Image[] starImages = new Image[0];
    [SerializeField]
    private UIScaleModifier[] starAnimations = new UIScaleModifier[0];
    [SerializeField]
    private UIScaleModifier[] starGrayscaleAnimations = new UIScaleModifier[0];
    [SerializeField]
    private ParticleSystem[] starParticles = new ParticleSystem[0];
    [SerializeField]
    [Header("Description")]
    private Text titleText;
    [SerializeField]
    private Text descriptionText;
    [SerializeField]
    private Text rewardText;
    [SerializeField]
    private GameObject rewardObj;
    [SerializeField]
    private GameObject buttonsObj;
    [SerializeField]
    [Header("Progress")]
    private GameObject progressObj;
    [SerializeField]
    private Image progressImage;
    [SerializeField]
    private string progressSeparator = "/";
    [SerializeField]
    private Text progressText;
    [SerializeField]
    [Header("Claim")]
    private GameObject claimObj;
    [SerializeField]
    private UIButtonBehaviour claimButton;
    [SerializeField]
    private GameObject claimButtonTextObj;
    [SerializeField]
    private GameObject claimButtonTextGrayscaleObj;
    [SerializeField]
    [Header("Completed")]
    private GameObject completedObj;
    [SerializeField]
    private UIImageFillModifier completedAnimation;
    [SerializeField]
    private GameObject completedBackgroundObj;
    [SerializeField]
    [Header("Coins")]
    private UICoin coinPrefab;
    [SerializeField]
    private int coinPer = 10;
    [SerializeField]
    private RectTransform coinDepartureTransform;
    [SerializeField]
    private float timeBetweenCoins = .5f;
    [SerializeField]
    [Header("Animations - Other")]
    private UIModifier borderAnimation;
    [SerializeField]
    private UIModifier buttonBackgroundAnimation;
    [Header("Animations - Claim (Not complete)")]
    [SerializeField]
    private float claimAfterDelay = 2f;
    [SerializeField]
    private UIModifier[] claimAfterAnimations = new UIModifier[0];
    [SerializeField]
    private UIModifier[] claimAfterPostAnimations = new UIModifier[0];
    [SerializeField]
    [Header("Animations - Claim (Complete)")]
    private UIModifier[] claimAfterCompleteAnimations = new UIModifier[0];
    [SerializeField]
    private UIModifier[] claimAfterCompletePostAnimations = new UIModifier[0];

    /// <summary>
    /// Gives -1 until Set has supplied an achievement; IsCompleted and IsClaimable likewise give
    /// false.
    /// </summary>
    public int Id {
        get {
            return achievement != null ? achievement.Id : -1;
        }
    }

    public bool IsCompleted {
        get {
            return achievement != null ? achievement.IsCompleted : false;
        }
    }

    public bool IsClaimable {
        get {
            return achievement != null ? achievement.HasRewardWaiting : false;
        }
    }

    /// <summary>
    /// True from the start of DoClaimAnimation until just before onClaimRewardCompleted is raised;
    /// Reset clears it when a claim is cut short.
    /// </summary>
    public bool IsAnimating { get; private set; }

    private Data.Achievement achievement;
    /// <summary>
    /// Number of claim modifiers started but not yet finished; DoClaimAnimation waits for it to
    /// reach zero.
    /// </summary>
    private int claimAnimationCount;
    public Action<UIAchievement> onClaimRewardCompleted;

    private void Awake() {
        claimButton.onClicked += OnClaimButtonClicked;
        for (int i = 0; i < starAnimations.Length; i++) {
            // Every star animation reports to one handler, which finds its star by index in
            // starAnimations.
            starAnimations[i].onComplete += OnStarAnimationCompleted;
        }

        Localization.AddListener(OnLanguageUpdated);
    }

    private void OnDestroy() {
        achievement = null;

        Localization.RemoveListener(OnLanguageUpdated);
    }

    /// <summary>
    /// Refresh reads the achievement without a null check, so it has to be set before Refresh can
    /// run.
    /// </summary>
    public void Set(Data.Achievement achievement) {
        this.achievement = achievement;

        Refresh();
    }

    private void SetButtonTextColor(bool isGrayscale) {
        claimButtonTextObj.SetActive(!isGrayscale);
        claimButtonTextGrayscaleObj.SetActive(isGrayscale);
    }

    public void Refresh() {
        Reset();

        // Stars below CurrentLevel show in color and the rest in grayscale: with CurrentLevel 2
        // and three stars, stars 0 and 1 are colored and star 2 is gray. starImagesGrayscale is
        // indexed by the same i, so it needs at least as many entries as starImages.
        for (int i = 0; i < starImages.Length; i++)
        {
            starImages[i].enabled = i < achievement.CurrentLevel;
            starImagesGrayscale[i].enabled = i >= achievement.CurrentLevel;
        }

        string title;
        // A name with no localization entry is shown as it is.
        if (!Localization.TryGet(achievement.Name, out title)) {
            title = achievement.Name;
        }
        titleText.text = title;

        rewardText.text = achievement.GetReward().ToString("#,##0");
        rewardObj.SetActive(!achievement.IsCompleted);

        descriptionText.text = achievement.GetDescription();
        descriptionText.gameObject.SetActive(!achievement.IsCompleted);

        // The progress bar shows only while the achievement is still running and has no reward
        // waiting to be claimed.
        progressObj.SetActive(!achievement.IsCompleted && !achievement.HasRewardWaiting);

        completedObj.SetActive(achievement.IsCompleted);
        completedBackgroundObj.SetActive(achievement.IsCompleted);
        if (achievement.IsCompleted) {
            completedAnimation.Reset(true);
        }

        borderAnimation.Go(!achievement.IsCompleted, true);

        claimObj.SetActive(achievement.HasRewardWaiting);
        buttonBackgroundAnimation.Go(achievement.HasRewardWaiting, true);

        buttonsObj.SetActive(!achievement.IsCompleted);

        // A waiting reward makes the claim button usable again, after a claim click had disabled
        // it and grayed its text.
        if (achievement.HasRewardWaiting) {
            claimButton.interactable = true;
            SetButtonTextColor(false);

        } else if (!achievement.IsCompleted) {
            progressImage.fillAmount = achievement.GetNormalizedValue();
            // Builds text such as "1,250/5,000" with the default separator.
            progressText.text = achievement.CurrentValue.ToString("#,##0") + progressSeparator + achievement.GetTarget().ToString("#,##0");
        }
    }

    /// <summary>
    /// Stops any claim coroutine and puts every star, claim and border animation back at its start,
    /// so Refresh always draws from a still state.
    /// </summary>
    private void Reset() {
        StopAllCoroutines();
        IsAnimating = false;

        claimAnimationCount = 0;

        for (int i = 0; i < starGrayscaleAnimations.Length; i++) {
            starGrayscaleAnimations[i].Reset();
        }

        for (int i = 0; i < claimAfterAnimations.Length; i++) {
            // Drops any OnClaimAnimationComplete left attached by a claim that was stopped before
            // its modifiers finished.
            claimAfterAnimations[i].onComplete = null;
            claimAfterAnimations[i].Reset();
        }
        for (int i = 0; i < claimAfterPostAnimations.Length; i++) {
            claimAfterPostAnimations[i].Reset();
        }

        for (int i = 0; i < claimAfterCompleteAnimations.Length; i++) {
            claimAfterCompleteAnimations[i].onComplete = null;
            claimAfterCompleteAnimations[i].Reset();
        }
        for (int i = 0; i < claimAfterCompletePostAnimations.Length; i++) {
            claimAfterCompletePostAnimations[i].Reset();
        }

        completedAnimation.Reset();
        borderAnimation.Reset();
        buttonBackgroundAnimation.Reset();

        for (int i = 0; i < starParticles.Length; i++) {
            starParticles[i].Stop();
        }
    }

    /// <summary>
    /// level is the achievement's level after Collect, which is also the index of the next
    /// grayscale star. Coins number reward / coinPer, using integer division: a reward of 25 with
    /// coinPer 10 gives 2 coins. With timeBetweenCoins 0.5, the reward text counts down over 1
    /// second.
    /// </summary>
    private IEnumerator DoClaimAnimation(int level, int reward) {
        IsAnimating = true;

        UIFormBase ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormBase>();

        var coinTarget = ui.GetCoinTarget();

        var count = reward / coinPer;

        float duration = count * timeBetweenCoins;
        // Runs in parallel with the coin loop, so the text reaches zero about when the last coin
        // leaves.
        StartCoroutine(DoClaimReward(reward, duration));

        for (int i = 0; i < count; i++) {
            var coin = Instantiate(coinPrefab);
            var rt = coin.GetComponent<RectTransform>();
            // Each coin is placed under this row's canvas and drawn last, starting at
            // coinDepartureTransform and flying to the form's coin target.
            rt.SetParent(GetComponentInParent<Canvas>().GetComponent<RectTransform>());
            rt.SetAsLastSibling();
            rt.position = coinDepartureTransform.position;
            rt.localScale = Vector3.one;
            coin.SetTarget(coinTarget);

            coin.Go();

            yield return new WaitForSeconds(timeBetweenCoins);
        }

        yield return new WaitForSeconds(claimAfterDelay);

        // Whether the claim finished the achievement decides which set of claim modifiers plays.
        var modifiers = achievement.IsCompleted ? claimAfterCompleteAnimations : claimAfterAnimations;
        for (int i = 0; i < modifiers.Length; i++) {
            // Counted up before Go, and counted down by OnClaimAnimationComplete. An empty set
            // leaves the count at zero, so the wait below ends at once.
            claimAnimationCount++;
            var modifier = modifiers[i];
            modifier.onComplete += OnClaimAnimationComplete;
            modifier.Go();
        }

        if (level < starGrayscaleAnimations.Length) {
            starGrayscaleAnimations[level].Go();
        }

        while (claimAnimationCount != 0) {
            yield return null;
        }

        // Redraws the reward, description and progress for the level that follows. The fill starts
        // from zero instead of the normalized value.
        rewardText.text = achievement.GetReward().ToString("#,##0");
        rewardObj.SetActive(!achievement.IsCompleted);

        descriptionText.text = achievement.GetDescription();
        descriptionText.gameObject.SetActive(!achievement.IsCompleted);

        claimObj.SetActive(false);

        progressObj.SetActive(!achievement.IsCompleted);
        progressText.text = achievement.CurrentValue.ToString("#,##0") + progressSeparator + achievement.GetTarget().ToString("#,##0");
        progressImage.fillAmount = 0f;

        completedObj.SetActive(achievement.IsCompleted);

        buttonsObj.SetActive(!achievement.IsCompleted);

        modifiers = achievement.IsCompleted ? claimAfterCompletePostAnimations : claimAfterPostAnimations;
        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].Go(true);
        }

        // Asks for a silent Game Services login at most once, tracked by a stored flag, and only
        // while the player is not signed in.
        if (!GameServices.IsPlayerAuthenticated && !Prefs.GetHasAskedForGsLogin()) {
            GameServices.LoginSilently();
            Prefs.SetHasAskedForGsLogin(true);
        }

        IsAnimating = false;

        if (onClaimRewardCompleted != null) {
            onClaimRewardCompleted(this);
        }
    }

    /// <summary>
    /// Counts the reward text down from reward to 0 over duration seconds. With reward 100, a
    /// quarter of the way through it shows 75. A zero duration, when the reward is smaller than
    /// coinPer, shows "0" at once.
    /// </summary>
    private IEnumerator DoClaimReward(int reward, float duration) {
        if (duration > 0f) {
            float time = 0f;
            float speed = 1f / duration;

            int shown = reward;
            while (time < 1f) {
                time += Time.deltaTime * speed;

                shown = Mathf.RoundToInt(Mathf.Lerp(reward, 0, time));
                rewardText.text = shown.ToString("#,##0");

                yield return null;
            }

        } else {
            rewardText.text = "0";

            yield return null;
        }
    }

    private void OnClaimButtonClicked(params object[] objs) {
        // The reward is read before Collect, so the amount credited and counted down belongs to
        // the level just claimed. The reward shown later is read again after Collect.
        var reward = achievement.GetReward();

        if (achievement.Collect()) {
            Prefs.AddSoftCurrency(reward);

            // The button stays disabled, with grayed text, until a later Refresh finds another
            // reward waiting.
            claimButton.interactable = false;
            SetButtonTextColor(true);

            // After Collect the newest star is at CurrentLevel - 1. If CurrentLevel becomes 3,
            // star 2 lights up and animates.
            int level = (int)achievement.CurrentLevel - 1;

            starImages[level].enabled = true;
            starAnimations[level].Go();

            completedBackgroundObj.SetActive(achievement.IsCompleted);
            completedAnimation.Go();

            StartCoroutine(DoClaimAnimation((int)achievement.CurrentLevel, reward));
        }
    }

    private void OnStarAnimationCompleted(UIModifier modifier) {
        // Once a star's grow animation ends, its gray copy is hidden and its particles play. A
        // modifier that is not in starAnimations is ignored.
        int index = Array.IndexOf(starAnimations, modifier);
        if (index != -1) {
            starImagesGrayscale[index].enabled = false;
            starParticles[index].Play();
        }
    }

    private void OnClaimAnimationComplete(UIModifier modifier) {
        claimAnimationCount--;
        // Each subscription is removed after its first completion, so every Go counts down exactly
        // once.
        modifier.onComplete -= OnClaimAnimationComplete;
    }

    private void OnLanguageUpdated() {
        // The language can change before Set has been called, and Refresh needs an achievement.
        if (achievement == null) {
            return;
        }
        Refresh();
    }
}
