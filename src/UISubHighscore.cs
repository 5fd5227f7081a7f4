using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

using Data;

// Highscore sub form in the end game form
public class UISubHighscore : MonoBehaviour 
{
    // Fields
    [SerializeField, Header("References")] private CanvasGroup group;		// Group that handles alpha

    [SerializeField, Header("Points")] private Text textPoints;				// Text that points the points
    [SerializeField] private GameObject textObj;							// Text object
    [SerializeField] private GameObject starsObj;							// Star object

    [SerializeField, Header("Leaderboard")] private UILeaderboardContent leaderboardContent;	// Leaderboard content

    [SerializeField, Header("Buttons")] private UIButtonBehaviour facebookLoginButton;			// Facebook login button
    [SerializeField] private UIButtonBehaviour facebookInviteButton;								// Facebook invite button

    [SerializeField] private GameObject buttonsSuccessObj;				// Success buttons
    [SerializeField] private GameObject buttonsFailureObj;				// Failure buttons
    [SerializeField] private UIButtonEnergy buttonSuccesReplay;			// Success replay button
    [SerializeField] private UIButtonBehaviour buttonSuccesNext;			// Success next button
    [SerializeField] private UIButtonBehaviour buttonFailureHome;			// Failure home button
    [SerializeField] private UIButtonEnergy buttonFailureReplay;			// Failure replay button

    [SerializeField, Header("Animation")] private float duration = 1f;					// Animation duration

    [Header("Stars"), SerializeField] private Image[] stars = new Image[0];				// Star images

    // Properties
    public bool IsVisible { get { return gameObject.activeSelf; } }

    // Methods
    private void Awake()
    {
        // Buttons
        buttonSuccesReplay.onClicked += OnButtonReplayClicked;
        buttonSuccesNext.onClicked += OnButtonNextClickedSuccess;

        buttonFailureHome.onClicked += OnButtonNextClickedFailure;
        buttonFailureReplay.onClicked += OnButtonReplayClicked;

        facebookLoginButton.onClicked += OnFacebookButtonClicked;
        facebookInviteButton.onClicked += OnInviteClicked;

        // Instance may be null when this screen exists without the energy system, so every
        // subscription below is guarded and OnDestroy unsubscribes under the same checks.
        Energy energy = Energy.Instance;
        if (energy != null)
            energy.onEnergyCountChanged += OnEnergyCountChanged;

        Leaderboard leaderboard = Leaderboard.Instance;
        if (leaderboard != null)
        {
            leaderboard.onGetLeaderboardComplete += OnGetLeaderboardComplete;
        }

        WebBackendHandler webBackend = WebBackendHandler.Instance;
        // Login listeners are only attached while logged out; a player already logged in gets no
        // login refresh from this screen.
        if(webBackend != null && !webBackend.IsLoggedIn)
        {
            webBackend.onLoggedInChanged += OnLoggedInChanged;

            FacebookLoginHandler facebookHandler = FacebookLoginHandler.Instance;
            if(facebookHandler != null)
            {
                // This handler refreshes the leaderboard once a login finishes, then unsubscribes
                // itself, so it fires at most once per successful login.
                facebookHandler.onLoginProcessCompleted += OnLoginProcessCompleted;
            }
        }
    }

    // Called when destoyed
    private void OnDestroy()
    {
        Energy energy = Energy.Instance;
        if (energy != null)
            energy.onEnergyCountChanged -= OnEnergyCountChanged;

        Leaderboard leaderboard = Leaderboard.Instance;
        if (leaderboard != null)
        {
            leaderboard.onGetLeaderboardComplete -= OnGetLeaderboardComplete;
        }

        WebBackendHandler webBackend = WebBackendHandler.Instance;
        if (webBackend != null)
        {
            webBackend.onLoggedInChanged -= OnLoggedInChanged;
        }

        FacebookLoginHandler facebookHandler = FacebookLoginHandler.Instance;
        if (facebookHandler != null)
        {
            facebookHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
        }
    }

    // Sets up the highscore page
    public void Setup (Objective[] objectives, int points, bool success)
	{
		// Stop all coroutines
		StopAllCoroutines ();

        // Star index: the stars earned, one for each objective fulfilled, less one
        int index = -1;
        for (int i = 0; i < objectives.Length && i < stars.Length; i++)
            if (objectives[i].IsFulfilled())
                index++;

        // Refresh leaderboard
        leaderboardContent.RefreshLeaderboard(LevelController.Instance.CurrentInfo, true);

        // Set star object
        starsObj.SetActive (success);
		
		// Loop throug stars
		for (int i = 0; i < stars.Length; i++)
			stars [i].gameObject.SetActive (i == index);

		// Set text object
		textObj.SetActive (true);

		// Set label
		textPoints.gameObject.SetActive (true);
		// Format "#,##0" groups thousands and always prints at least one digit, so 1234567 shows
		// as "1,234,567" and 0 shows as "0".
		textPoints.text = points.ToString ("#,##0");

		// Set action button
		buttonsSuccessObj.SetActive (success);
		buttonsFailureObj.SetActive (!success);
	}

    // Called when the leaderboard data is loaded
    private void OnGetLeaderboardComplete(int worldId, int levelId, bool success)
    {
        // A failed fetch leaves the leaderboard as last drawn rather than clearing it.
        if (!success)
            return;

        // Setup leaderboard
        LevelInfo levelInfo = LevelController.Instance.CurrentInfo;

        leaderboardContent.RefreshLeaderboard(levelInfo, true);
    }

    // Called when the replay button is clicked
    private void OnButtonReplayClicked(params object[] objs)
	{
        // Levels that cost nothing, or a scene with no energy system, restart at once with no
        // energy spent and no animation.
        if (!LevelController.Instance.CurrentInfo.RequiresEnergy || Energy.Instance == null)
        {
            RestartGame();
            return;
        }

		// Check if we have enough energy, then replay
		if (Energy.Instance.UseEnergy ())
		{
            UIManager uiManager = UIManager.Instance;
            // Input stays off until RestartGame turns it back on, after the replay animation ends;
            // this blocks double taps that would spend energy twice.
            uiManager.SetInputEnabled(false);

            // Animate
            StartCoroutine(DoAnimatePlay(Game.Instance.Current == Game.EState.Won));
		}
		// Not enough energy, show the shop
		else
		{
			// Show energy form
			UIFormShopEnergy formEnergy = UIManager.Instance.GetForm<UIFormShopEnergy> ();
			// UseEnergy returned false, so no energy was taken; the shop opens and the result
			// screen stays as it is.
			formEnergy.SetVisibility (true);
		}
	}

    // Called when the emergy count changes
    private void OnEnergyCountChanged(int value)
    {
        // Validate visibility and if we have any energy
        if (!IsVisible || value == 0)
            return;

        // Play buttons based on performance
        if (Game.Instance.Current == Game.EState.Won)
            buttonSuccesReplay.Refill();
        else
            buttonFailureReplay.Refill();
    }

    // Called when the next button is clicked
    private void OnButtonNextClickedFailure(params object[] objs)
	{
        // The failure path passes false to MarkShowOnLoad and the success path passes true; apart
        // from that the two next handlers are the same.
        UIAudioController soundManager = UIAudioController.Instance;
        if (soundManager != null)
            soundManager.MultiStageMusicController.FadeOut();

        UIManager.Instance.SetInputEnabled(false);

        if(AdsManager.Instance != null)
            AdsManager.Instance.MarkShowOnLoad(false);

        SceneChanger.Instance.ChangeTo(EScene.Main);
    }

    /// <summary>
    /// Success counterpart of OnButtonNextClickedFailure; it differs only in the flag passed to
    /// MarkShowOnLoad.
    /// </summary>
    private void OnButtonNextClickedSuccess(params object[] objs)
    {
        UIAudioController soundManager = UIAudioController.Instance;
        if (soundManager != null)
            soundManager.MultiStageMusicController.FadeOut();

        UIManager.Instance.SetInputEnabled(false);

        if (AdsManager.Instance != null)
            AdsManager.Instance.MarkShowOnLoad(true);

        SceneChanger.Instance.ChangeTo(EScene.Main);
    }

    // Generic animation
    private System.Collections.IEnumerator DoAnimation(bool isVisible, float delay)
    {
        // Wait for delay
        yield return new WaitForSeconds (delay);
		
		// Fade toward the visibility asked for
		// Time scale and speed
		float time = 0f;
		// Time runs from 0 to 1 at 1/duration per second, so duration 1 fades in over one
		// second; a zero duration gives an infinite speed and the fade completes in a single
		// frame.
		float speed = 1f / duration;

		// Set start and target values
		float from = group.alpha;
		float target = isVisible ? 1f : 0f;

		while (time < 1f)
		{
			// Clamp time
			time = Mathf.Clamp01 (time + Time.deltaTime * speed);

			// Animate alpha
			group.alpha = Mathf.Lerp (from, target, time);

			yield return null;
		}

		// A hidden page goes once it has faded out.
		if (!isVisible)
			gameObject.SetActive(false);
	}

    // Animate Play button
    private System.Collections.IEnumerator DoAnimatePlay(bool isSuccess)
    {
        // Components
        UIFormBase uiForm = UIManager.Instance.GetForm<UIFormBase>();
        // Picks the replay button on the page that is showing, the same split that
        // OnEnergyCountChanged uses.
        UIButtonEnergy button = isSuccess ? buttonSuccesReplay : buttonFailureReplay;

        // Play button
        button.Use();

        // Wait until is done animate
        while (uiForm.IsEnergyIsAnimating() || button.IsAnimating())
            yield return null;

        // Restart game
        RestartGame();
    }

    // Restarts the game
    private void RestartGame()
    {
        UIManager.Instance.SetInputEnabled(true);
        Game.Instance.Restart();
    }

    // Sets the visibility
    public void SetVisibility (float delay, bool visible, bool isForced = false)
	{
        // Set active always, to get Awake
        gameObject.SetActive(true);

        // Stop all coroutines
        StopAllCoroutines ();

        // Set visibility of buttons
        if (visible)
        {
            // Replay buttons are primed before any fade starts, so they already show the right
            // energy state when they appear.
            bool canFill = Energy.Instance != null && Energy.Instance.Value > 0;

            buttonFailureReplay.Set(LevelController.Instance.CurrentInfo.RequiresEnergy, canFill);
            buttonSuccesReplay.Set(LevelController.Instance.CurrentInfo.RequiresEnergy, canFill);
        }

        // Force visibility
        if (isForced)
        {
            // Set active
            gameObject.SetActive(visible);

            // Set alpha
            group.alpha = visible ? 1f : 0f;
        }
        // Start animation
        else
        {
            StartCoroutine(DoAnimation(visible, delay));
        }

        // If it is shown, also set the buttons visibility
        if (visible)
        {
            // Get UIForm
            UIFormBase form = UIManager.Instance.GetForm<UIFormBase>();
            form.SetInputEnabled(true, false);
        }
    }

    // Called when the invite button is clicked
    private void OnInviteClicked(params object[] objs)
    {
        Facebook.ShowAppInviteDialog();
    }

    // Called when the facebook button is clicked
    private void OnFacebookButtonClicked(params object[] objs)
    {
        if (FacebookLoginHandler.Instance != null)
        {
            FacebookLoginHandler.Instance.Login();
        }
    }

    // Called when the logged in state changes
    private void OnLoggedInChanged(bool state)
    {
        if (!state)
            return;

        FacebookLoginHandler facebookLoginHandler = FacebookLoginHandler.Instance;
        if (facebookLoginHandler != null)
        {
            if (facebookLoginHandler.IsLoggingIn)
                return;

            // Already logged in and no Facebook login in progress means the login came from
            // elsewhere, so the completion hook is dropped.
            facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
        }
    }

    // Called when the login process has completed
    private void OnLoginProcessCompleted(bool success)
    {
        if (!success)
            return;

        // Update leaderboard
        LevelInfo levelInfo = LevelController.Instance.CurrentInfo;
        // First redraws right away with the data already held, using false where Setup passes
        // true; Fetch then loads fresh scores and OnGetLeaderboardComplete redraws again.
        leaderboardContent.RefreshLeaderboard(levelInfo, false);

        Leaderboard leaderboard = Leaderboard.Instance;
        if (leaderboard != null)
            leaderboard.Fetch(levelInfo.WorldId, levelInfo.Id);

        FacebookLoginHandler facebookHandler = FacebookLoginHandler.Instance;
        if (facebookHandler != null)
            facebookHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
    }
}
