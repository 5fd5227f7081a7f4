using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using Data;

// level complete form
public class UIFormEndGame : UIForm 
{
    // Pages
    private enum EPage : byte
    {
        Reward,
        Highscore,
    }

    // Fields
    [SerializeField, Header("Pages")] private UISubClaimReward subClaimReward;  // Sub for reward
    [SerializeField] private UISubHighscore subHighscore;                       // Sub for highscore

    [Header("Banner"), SerializeField] private UIBanner banner;
    [SerializeField, PALocalization] private string bannerSuccess = "You did it!";
    [SerializeField, PALocalization] private string bannerFailure = "You failed me!";

    [SerializeField, Header("Animation")] private float pageChangeDelay = 2;	// Delay before changing page

    // Called on initialize
    protected override void Awake()
    {
        base.Awake();

        subClaimReward.onCompleted += OnClaimRewardCompleted;
    }

    // Setup end game form
    public void Setup(Objective[] objectives, int points, bool success)
	{
        // Enable form
        SetVisibility(true);

        // Only objectives that are fulfilled, unlocked and not yet collected count; they decide
        // whether a reward page is shown.
        int objectiveCount = 0;

        for (int i = 0; i < objectives.Length; i++)
        {
            // Quickhand
            Objective objective = objectives[i];

            // Check the objective state
            if (objective.IsFulfilled() && !objective.IsCollected && objective.IsUnlocked)
                objectiveCount++;
        }

        string bannerText = string.Empty;
        string bannerKey = success ? bannerSuccess : bannerFailure;

        if(!Localization.TryGet(bannerKey, out bannerText))
        {
            bannerText = bannerKey;
        }

        // Banner
        if (success)
            banner.Set(bannerText, 0);
        else
            banner.Set(bannerText, 1);

        // Animate reward
        subClaimReward.SetVisibility (0f, success && objectiveCount > 0, true);

        // Animate highscore
        subHighscore.SetVisibility (0f, !subClaimReward.IsVisible, true);

        // Setup need claim
        if (subClaimReward.IsVisible)
        {
            subClaimReward.Setup(objectives, points, success);

            // Animate
            subClaimReward.SetVisibility(0f, true);

            // Get UIForm
            UIFormBase uiForm = UIManager.Instance.GetForm<UIFormBase>();
            // Base input stays off while rewards are claimed; the highscore page turns it back on
            // when it appears.
            uiForm.SetInputEnabled(false, false);
        }

        // Setup highscore
        subHighscore.Setup(objectives, points, success);

        // With no reward page the end sound plays now; otherwise OnClaimRewardCompleted plays it
        // after claiming.
        if(!subClaimReward.IsVisible && UIAudioController.Instance != null)
        {
            UIAudioController.Instance.MultiStageMusicController.PlayEndSound(true);
        }
	}

	/// <summary>
	/// Back clicked
	/// </summary>
	public override void Close()
	{
        // Reward claim
        if (subClaimReward.IsVisible)
        {
            // While rewards are on screen, back claims them all instead of leaving; this path ends
            // in onCompleted and the switch to the highscore page.
            subClaimReward.ClaimAll();
        }
        // Highscore
        else if (subHighscore.IsVisible)
        {
            // Disable input to avoid clicks while changing scene
            UIManager.Instance.SetInputEnabled(false);
            if (AdsManager.Instance != null)
                AdsManager.Instance.MarkShowOnLoad(Game.Instance.Current == Game.EState.Won);

            SceneChanger.Instance.ChangeTo(EScene.Main);
        }
	}

    // Called when the claim reward has completed
    private void OnClaimRewardCompleted()
    {
        // The highscore page appears pageChangeDelay seconds later, 2 by default, so the claim
        // animation has time to finish.
        StartCoroutine(DoChangeFromRewardToHighscore());

        if (UIAudioController.Instance != null)
        {
            UIAudioController.Instance.MultiStageMusicController.PlayEndSound(true);
        }
    }

    // Changes from reward to highscore
    private System.Collections.IEnumerator DoChangeFromRewardToHighscore()
    {
        // Wait delay
        yield return new WaitForSeconds(pageChangeDelay);

        // Animate reward
        subClaimReward.SetVisibility (0f, false);

        // Animate highscore
        subHighscore.SetVisibility (0f, true);
    }
	
	/// <summary>
	/// Overriden to enable input down
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public override void SetVisibility(bool visible, bool immediately = false)
	{
        // Default
        base.SetVisibility(visible, immediately);

        // Overriden
        if (!visible)
        {
            // Get UIForm
            UIFormBase uiForm = UIManager.Instance.GetForm<UIFormBase>();
            uiForm.SetInputEnabled(true, false);
        }
	}
}
