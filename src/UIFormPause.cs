/*
 * Runs the in-level pause screen: level title, objective cards, icons of the level's unique units,
 * a leaderboard, and home, replay and resume buttons. Setup fills all of this while keeping the
 * form hidden and sets play to Paused. Each later showing through SetVisibility refreshes the
 * replay button's energy state and the leaderboard, and shows the base form. Replay spends energy
 * when the level needs it, waits for the energy animations, then restarts; with no energy it opens
 * the energy shop instead. Facebook login events are hooked only when the player is logged out at
 * wake, and they are dropped once login finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Data;

public class UIFormPause : UIForm
{
    #region Unity Callbacks
    protected override void Awake()
    {
        pauseHomeButton.onClicked += OnHomeButtonClicked;
        pauseReplayButton.onClicked += OnReplayButtonClicked;
        pauseResumeButton.onClicked += OnResumeButtonClicked;
        inviteButton.onClicked += OnInviteClicked;

        if (Energy.Instance != null)
            Energy.Instance.onEnergyCountChanged += OnEnergyCountChanged;

        if (Leaderboard.Instance != null)
            Leaderboard.Instance.onGetLeaderboardComplete += OnGetLeaderboardComplete;

        // Login events and the Facebook button are wired only when the player is logged out at
        // wake; if already logged in, the button gets no handler.
        if (WebBackendHandler.Instance != null && !WebBackendHandler.Instance.IsLoggedIn)
        {
            WebBackendHandler.Instance.onLoggedInChanged += OnLoggedInChanged;

			var facebookLoginHandler = FacebookLoginHandler.Instance;
			if (facebookLoginHandler != null)
			{
                facebookLoginHandler.onAchievementsRecieved += OnGetAllAchievementsCompleted;
                facebookLoginHandler.onLoginProcessCompleted += OnLoginProcessCompleted;
			}

			facebookButton.onClicked += OnFacebookButtonClicked;
        }

        base.Awake();
    }

	protected override void OnDestroy()
    {
        base.OnDestroy();

        if (Energy.Instance != null)
            Energy.Instance.onEnergyCountChanged -= OnEnergyCountChanged;

        if (Leaderboard.Instance != null)
            Leaderboard.Instance.onGetLeaderboardComplete -= OnGetLeaderboardComplete;

        // Removing a handler that was never added to a C# event does nothing, so these
        // unsubscriptions need no check that Awake subscribed.
        if (WebBackendHandler.Instance != null)
            WebBackendHandler.Instance.onLoggedInChanged -= OnLoggedInChanged;

		var facebookLoginHandler = FacebookLoginHandler.Instance;
		if (facebookLoginHandler != null)
        {
            facebookLoginHandler.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
            facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
        }
    }
    #endregion

    [Header("Title")]
    [SerializeField] private Text levelNumber;
    [SerializeField] private Text levelName;

    [Header("Pause screen")]
    [SerializeField] private UIButtonBehaviour pauseHomeButton;
    [SerializeField] private UIButtonEnergy pauseReplayButton;
    [SerializeField] private UIButtonBehaviour pauseResumeButton;


	#region Window

	public void Setup(Objective[] objectives)
    {
        currentLevelInfo = LevelController.Instance.CurrentInfo;
        World currentWorld = DataStorage.Worlds.Get(currentLevelInfo.WorldId);

        levelName.text = currentWorld.Title;
        levelNumber.text = currentLevelInfo.GetAbsoluteLevelNumber().ToString();

        // Objective slots past the level's objective count stay untouched, and a slot whose id has
        // no stored objective is hidden. Otherwise the stored objective is cloned, and the copy is
        // set up for this world, level and slot index before display.
        for (int i = 0; i < currentObjectives.Length; i++)
        {
            var objUI = currentObjectives[i];
            if (i < currentLevelInfo.ObjectiveInfo.Length)
            {
                var objectiveInfo = currentLevelInfo.ObjectiveInfo[i];
                var objective = DataStorage.Objectives.Get(objectiveInfo.Id);
				objUI.SetVisibility(objective != null);

                if (objective == null)
					continue;
                
				Objective copy = (Objective) objective.Clone();
				copy.Setup(currentLevelInfo.WorldId, currentLevelInfo.Id, i, objectiveInfo);
                objUI.Set(copy, objectiveInfo);
                objUI.SetVisibility(true);
            }
        }

        // Setup unit content
        var level = LevelController.Instance.CurrentInfo;
        var levelData = DataStorage.GetLevel(level.LevelId);
        int[] unitIDs = levelData.GetUniqueUnits(level.Waves);

        // Sorts unit ids by their icon sorting order, ascending; Array.Sort is not stable, so
        // units with equal orders may come out in either order.
        Array.Sort(unitIDs, (id0, id1) => DataStorage.Units.Get(id0).IconSortingOrder.CompareTo(DataStorage.Units.Get(id1).IconSortingOrder));

		// Units can share an icon, so only the first unit per icon name in sorted order is kept;
		// icons A, B, A yield A, B.
		ArrayList names = new ArrayList(unitIDs.Length);
        for (int i = 0; i < unitIDs.Length; i++)
        {
		    var unit = DataStorage.Units.Get(unitIDs[i]);
            if (!names.Contains(unit.IconName))
                names.Add(unit.IconName);
        }

        // Setup the spirtes used in the scroll view, in place of those of an earlier setup
        for (int i = 0; i < unitImages.Length; i++)
            Destroy(unitImages[i].gameObject);
        // The previous setup's icon objects were destroyed just above, so repeated Setup calls do
        // not pile up icons.
        unitImages = new Image[names.Count];
        for (int i = 0; i < unitImages.Length; i++)
        {
            var sprite = unitAtlas.GetSprite((string) names[i]);
            // A name missing from the atlas falls back to the "Unknown" sprite.
            if (sprite == null)
                sprite = unitAtlas.GetSprite("Unknown");

			var rectObj = Instantiate(unitPrefab);
			rectObj.SetParent(unitContentTransform);
			rectObj.localScale = Vector3.one;

			var image = rectObj.GetComponent<Image>();
            image.sprite = sprite;
            unitImages[i] = image;
        }

        // Width is gaps times unitSpacing plus icons times icon width, each clamped by
        // maxUnitCount, plus a frame on both sides. With 3 icons 64 wide and the defaults 4 and
        // 12, this is 4*2 + 64*3 + 24 = 224. With 7 icons it caps at 4*5 + 64*5 + 24 = 364.
        if (unitImages.Length > 0)
        {
            var layoutElement = unitImages[0].GetComponent<LayoutElement>();
            int count = Mathf.Clamp(unitImages.Length - 1, 0, maxUnitCount);
            float preferredWidth = unitSpacing * count + layoutElement.preferredWidth * Mathf.Clamp(unitImages.Length, 0, maxUnitCount);
            unitContent.sizeDelta = new Vector2(preferredWidth + frameSpacing * 2, unitContent.sizeDelta.y);
        }

		// Shows what the leaderboard already holds, then fetches; OnGetLeaderboardComplete redraws
		// when the fetch succeeds.
		leaderboardContent.RefreshLeaderboard(level, true);
        if (Leaderboard.Instance != null)
            Leaderboard.Instance.Fetch(level.WorldId, level.Id);

        // When there is no Energy instance, replay counts as affordable.
        bool canUseEnergy = (Energy.Instance == null || Energy.Instance.Value != 0);
        pauseReplayButton.Set(currentLevelInfo.RequiresEnergy, canUseEnergy);

        // Setup leaves the form hidden at once; the visible branch of SetVisibility runs only when
        // the form is later shown.
        SetVisibility(false, true);

        LevelController.Instance.SetPlayState(EPlayState.Paused);
    }
    
    /// <summary>
    /// Rebuilds the objective cards the same way Setup does; RestartGame calls it so the cards
    /// match the fresh run.
    /// </summary>
    public void UpdateObjectives()
    {
		var currentLevel = LevelController.Instance.CurrentInfo;
        for (int i = 0; i < currentObjectives.Length; i++)
        {
            var objUI = currentObjectives[i];
            if (i < currentLevel.ObjectiveInfo.Length)
            {
                var objectiveInfo = currentLevel.ObjectiveInfo[i];
                var objective = DataStorage.Objectives.Get(objectiveInfo.Id);
				objUI.SetVisibility(objective != null);

                if (objective == null)
					continue;
                
				Objective copy = (Objective) objective.Clone();
				copy.Setup(currentLevel.WorldId, currentLevel.Id, i, objectiveInfo);
                objUI.Set(copy, objectiveInfo);
                objUI.SetVisibility(true);
            }
        }
    }

	#endregion

	#region Coroutines

	/// <summary>
	/// Use plays the replay button's energy animation. The coroutine yields every frame until both
	/// it and the base form's energy animation finish, and only then restarts. The caller disabled
	/// input, and RestartGame enables it again.
	/// </summary>
	private IEnumerator DoAnimatePlay()
    {
		var ui = UIManager.Instance.GetForm<UIFormBase>();

        pauseReplayButton.Use();
        while (ui.IsEnergyIsAnimating() || pauseReplayButton.IsAnimating())
            yield return null;

		RestartGame();
    }

    #endregion

    #region Private Method

	/// <summary>
	/// Play is set back to Playing and the form is hidden before input is re-enabled and the game
	/// restarts.
	/// </summary>
	private void RestartGame()
	{
        LevelController.Instance.SetPlayState(EPlayState.Playing);

		UpdateObjectives();
        SetVisibility(false, false);

        UIManager.Instance.SetInputEnabled(true);
        Game.Instance.Restart();
	}

    /// <summary>
    /// Closing the pause screen brings back the game form and the countdown form.
    /// </summary>
    public override void Close()
    {
        base.Close();

        var uiGame = UIManager.Instance.GetForm<UIFormGame>();
        uiGame.SetVisibility(true, false);

        var uiCountdown  = UIManager.Instance.GetForm<UIFormCountdown>();
        uiCountdown.SetVisibility(true, false);
    }

    #endregion

    #region Events

    // Pause Buttons
    private void OnHomeButtonClicked(object[] obj)
    {
        // Input is disabled before the scene change, so no further clicks reach the forms during
        // the transition.
        UIManager.Instance.SetInputEnabled(false);
        SceneChanger.Instance.ChangeTo(EScene.Main, false);

        if (UIAudioController.Instance != null)
            UIAudioController.Instance.MultiStageMusicController.FadeOut();
    }

    private void OnReplayButtonClicked(object[] obj)
    {
        // Energy is charged only when the level requires it and an Energy instance exists;
        // otherwise the level restarts at once at no cost.
        if (LevelController.Instance.CurrentInfo.RequiresEnergy && Energy.Instance != null)
        {
            if (Energy.Instance.UseEnergy())
            {
                UIManager.Instance.SetInputEnabled(false);
				StartCoroutine(DoAnimatePlay());
            }
            else
            {
                // UseEnergy returned false, so the energy shop opens instead of a restart.
                var shopForm = UIManager.Instance.GetForm<UIFormShopEnergy>();
                shopForm.SetVisibility(true, false);
            }
        }
        else
        {
            RestartGame();
        }
    }

    private void OnResumeButtonClicked(object[] obj)
    {
        Close();
    }
    #endregion

    #region Leaderboards
    [Header("Leaderboards")]
    [SerializeField] private UILeaderboardContent leaderboardContent;
    /// <summary>
    /// Set by Setup and read by the leaderboard and login handlers; it stays null until Setup has
    /// run.
    /// </summary>
    private LevelInfo currentLevelInfo;

    private void OnEnergyCountChanged(int value)
    {
        // The replay button refills only while the form is visible and some energy is left.
        if (value != 0 && IsVisible)
        {
            pauseReplayButton.Refill();
        }
    }

    /// <summary>
    /// Any successful fetch redraws the board for currentLevelInfo, whatever world and level it
    /// reports; the second argument is true while the form is hidden.
    /// </summary>
    private void OnGetLeaderboardComplete(int world, int level, bool success)
    {
        if (success)
        {
            leaderboardContent.RefreshLeaderboard(currentLevelInfo, !IsVisible);
        }
    }
    #endregion

    #region Units
    [Header("Units")]
    [SerializeField] private float unitSpacing = 4f;
    [SerializeField] private float frameSpacing = 12f;
    [SerializeField] private int maxUnitCount = 5;
    [SerializeField] private UnityEngine.UI.ScrollRect unitScrollRect;
    [SerializeField] private RectTransform unitContentTransform;

    [SerializeField] private RectTransform unitPrefab;
    [SerializeField] private SpriteAtlas unitAtlas;
    [SerializeField] private RectTransform unitContent;

    /// <summary>
    /// Starts empty, so the destroy loop in the first Setup has nothing to remove.
    /// </summary>
    private Image[] unitImages = new Image[0];

    /// <summary>
    /// Only the first showing scrolls the unit strip back to the left; later showings keep the
    /// player's scroll position.
    /// </summary>
    private bool hasSetEnemyScrollPosition = false;
    #endregion

    #region Objectives
    [Header("Objectives")]
    [SerializeField] private UILargeObjective[] currentObjectives = new UILargeObjective[0];
    #endregion

    #region Facebook login
    [SerializeField] private UIButtonBehaviour facebookButton;
    [SerializeField] private UIButtonBehaviour inviteButton;

    private void OnFacebookButtonClicked(object[] objs)
    {
        if (FacebookLoginHandler.Instance != null)
        {
            FacebookLoginHandler.Instance.Login();
        }
    }

    private void OnLoggedInChanged(bool state)
    {
        // A login reported while the handler is still mid-login is ignored, so
        // OnLoginProcessCompleted stays hooked to finish the work.
        if (state)    // Logged in
        {
			var facebookLoginHandler = FacebookLoginHandler.Instance;
			if (facebookLoginHandler != null)
			{
                if (facebookLoginHandler.IsLoggingIn)
                    return;
				
				facebookLoginHandler.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
                facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;
			}
        }
    }

    /// <summary>
    /// When achievements arrive while the form is shown, the objective cards are rebuilt from
    /// stored objectives.
    /// </summary>
    private void OnGetAllAchievementsCompleted(bool success)
    {
        if (success)
        {
			if (IsVisible)
			{
				var currentLevel = LevelController.Instance.CurrentInfo;
				for (int i = 0; i < currentObjectives.Length; i++)
				{
					var objUI = currentObjectives[i];
					if (i < currentLevel.ObjectiveInfo.Length)
					{
						var objectiveInfo = currentLevel.ObjectiveInfo[i];
						var objective = DataStorage.Objectives.Get(objectiveInfo.Id);
						objUI.SetVisibility(objective != null);
        
						if (objective == null)
							continue;
						
						Objective copy = (Objective) objective.Clone();
						copy.Setup(currentLevel.WorldId, currentLevel.Id, i, objectiveInfo);
						objUI.Set(copy, objectiveInfo);
						objUI.SetVisibility(true);
					}
				}
			}
        }
    }

    /// <summary>
    /// After a successful login while visible, the leaderboard is redrawn and fetched, and the
    /// login events are dropped so later logins leave this form alone.
    /// </summary>
    private void OnLoginProcessCompleted(bool success)
    {
        if (!success || !IsVisible)
            return;

        leaderboardContent.RefreshLeaderboard(currentLevelInfo, false);
        if (Leaderboard.Instance != null)
            Leaderboard.Instance.Fetch(currentLevelInfo.WorldId, currentLevelInfo.Id);

		var facebookLoginHandler = FacebookLoginHandler.Instance;
		if (Leaderboard.Instance != null)
			Leaderboard.Instance.Fetch(currentLevelInfo.WorldId, currentLevelInfo.Id);
		if (facebookLoginHandler != null)
		{
			facebookLoginHandler.onAchievementsRecieved -= OnGetAllAchievementsCompleted;
			facebookLoginHandler.onLoginProcessCompleted -= OnLoginProcessCompleted;

			if (UnityEngine.Debug.isDebugBuild)
                UnityEngine.Debug.Log("Unsubscribing from login process completed");
		}
    }
    #endregion

    private void OnInviteClicked(object[] objs)
    {
        Facebook.ShowAppInviteDialog();
    }

    /// <summary>
    /// Each showing refreshes the replay button's energy state and the leaderboard. The base form
    /// follows this form's visibility, with its energy and IAP buttons enabled when shown.
    /// </summary>
    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);
        if (visible)
        {
            var currentLevel = LevelController.Instance.CurrentInfo;
            bool canUseEnergy = (Energy.Instance == null || Energy.Instance.Value != 0);
            pauseReplayButton.Set(currentLevel.RequiresEnergy, canUseEnergy);

            if (!hasSetEnemyScrollPosition)
            {
                unitScrollRect.horizontalNormalizedPosition = 0f;
            }
            hasSetEnemyScrollPosition = true;

			leaderboardContent.RefreshLeaderboard(currentLevel, true);
            if (Leaderboard.Instance != null)
                Leaderboard.Instance.Fetch(currentLevel.WorldId, currentLevel.Id);
        }

        var uiBase = UIManager.Instance.GetForm<UIFormBase>();
        uiBase.SetVisibility(visible, false);
        if (visible)
        {
            uiBase.EnableEnergyButton(true);
            uiBase.EnableIAPButton(true);
        }
    }
}
