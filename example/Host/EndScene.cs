using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene's pause menu, revive offer and end of level, with their buttons.
/// </summary>
public static class EndScene
{
	/// <summary>
	/// Adds the button before switching the object on.
	/// </summary>
	private static UIButtonBehaviour Behaviour(string name, GameObject parent)
	{
		GameObject go = Loader.Create(name, parent);
		UIButtonBehaviour button = go.AddComponent<UIButtonBehaviour>();
		go.SetActive(true);
		return button;
	}

	/// <summary>
	/// A replay button with the energy it costs.
	/// </summary>
	private static UIButtonEnergy Replay(string name, GameObject parent)
	{
		// Only the button object is switched on here; both energy icons are left as Loader.Create
		// returns them.
		GameObject go = Loader.Create(name, parent);
		UIButtonEnergy button = go.AddComponent<UIButtonEnergy>();
		Loader.Set(button, "_energyIcon", Loader.Create("EnergyIcon", go));
		Loader.Set(button, "_emptyIcon", Loader.Create("EmptyIcon", go));
		UIScaleModifier use = go.AddComponent<UIScaleModifier>();
		// The use animation runs 0.3 s.
		Loader.Set(use, "_duration", 0.3F);
		Loader.Set(button, "_useModifier", use);
		go.SetActive(true);
		return button;
	}

	/// <summary>
	/// The pause menu: the level's world and number, its goals, its units and its leaderboard,
	/// and the home, replay, resume, sign-in and invite buttons.
	/// </summary>
	public static UIFormPause BuildPause(GameObject canvas)
	{
		UIFormPause pause = Loader.Form<UIFormPause>(canvas, false, 0.2F);
		GameObject go = pause.gameObject;
		Loader.Set(pause, "levelNumber", Loader.Text("Number", go));
		Loader.Set(pause, "levelName", Loader.Text("World", go));
		Loader.Set(pause, "pauseHomeButton", Behaviour("Home", go));
		Loader.Set(pause, "pauseReplayButton", Replay("Replay", go));
		Loader.Set(pause, "pauseResumeButton", Behaviour("Resume", go));
		Loader.Set(pause, "leaderboardContent", SocialScene.Leaderboard(go));
		// Units fills the unit fields of whatever component it is given, here the pause form.
		HudScene.Units(pause, go);
		// Three large goals, named Objective1 to Objective3; the end of a level has four goal
		// rows.
		UILargeObjective[] objectives = new UILargeObjective[3];
		for (int i = 0; i < objectives.Length; i++) objectives[i] = HudScene.LargeObjective(go, i);
		Loader.Set(pause, "currentObjectives", objectives);
		Loader.Set(pause, "facebookButton", Behaviour("Login", go));
		Loader.Set(pause, "inviteButton", Behaviour("Invite", go));
		return pause;
	}

	/// <summary>
	/// The revive offer: its price and timer, pay and close, and the reward video that revives
	/// once.
	/// </summary>
	public static UIFormRevive BuildRevive(GameObject canvas)
	{
		UIFormRevive revive = Loader.Form<UIFormRevive>(canvas, false, 0.2F);
		GameObject go = revive.gameObject;
		Loader.Set(revive, "textPrice", Loader.Text("Price", go));
		Loader.Set(revive, "buttonOk", Behaviour("Pay", go));
		Loader.Set(revive, "buttonClose", Loader.Button("Close", go, "CLOSE"));
		// The video button sits under Video. Both are switched on, the button first.
		GameObject videoRoot = Loader.Create("Video", go);
		UIProductRewardVideo video = ShopScene.Product<UIProductRewardVideo>(videoRoot, "RewardVideo");
		// Marks this video as the revive placement.
		Loader.Set(video, "placement", Data.EAdPlacement.revive);
		Loader.Set(video, "lockable", ShopScene.Lockable(video.gameObject));
		Loader.Set(video, "incentiveKey", "REWARD_VIDEO_REVIVE");
		video.gameObject.SetActive(true);
		videoRoot.SetActive(true);
		Loader.Set(revive, "rewardVideoRootObj", videoRoot);
		Loader.Set(revive, "rewardVideoButton", video);
		GameObject timer = Loader.Create("Timer", go);
		Loader.Set(revive, "timerFill", timer.AddComponent<Image>());
		timer.SetActive(true);
		return revive;
	}

	/// <summary>
	/// The end of a level: the banner, the reward page with the goals to claim, and the
	/// highscore page with the points, the leaderboard and the buttons of a won or a lost level.
	/// </summary>
	public static UIFormEndGame BuildEndGame(GameObject canvas)
	{
		UIFormEndGame end = Loader.Form<UIFormEndGame>(canvas, false, 0.2F);
		GameObject go = end.gameObject;
		GameObject banner = Loader.Create("Banner", go);
		UIBanner bannerComponent = banner.AddComponent<UIBanner>();
		Loader.Set(bannerComponent, "_text", Loader.Text("Text", banner));
		// Index 0 is the success banner and index 1 the failure banner.
		Loader.Set(bannerComponent, "_banners", new[] { Loader.Create("Success", banner), Loader.Create("Failure", banner) });
		banner.SetActive(true);
		Loader.Set(end, "banner", bannerComponent);
		Loader.Set(end, "bannerSuccess", "END_SUCCESS");
		Loader.Set(end, "bannerFailure", "END_FAILURE");
		Loader.Set(end, "pageChangeDelay", 1F);

		GameObject rewards = Loader.Create("Rewards", go);
		UISubClaimReward claim = rewards.AddComponent<UISubClaimReward>();
		Loader.Set(claim, "_group", rewards.AddComponent<CanvasGroup>());
		// Four goal rows, Objective1 to Objective4, each with a text, a background and both icons.
		UIEndGameObjective[] objectives = new UIEndGameObjective[4];
		for (int i = 0; i < objectives.Length; i++)
		{
			GameObject objective = Loader.Create("Objective" + (i + 1), rewards);
			objectives[i] = objective.AddComponent<UIEndGameObjective>();
			Loader.Set(objectives[i], "text", Loader.Text("Text", objective));
			Loader.Set(objectives[i], "background", objective.AddComponent<Image>());
			Loader.Set(objectives[i], "successIcon", Icon("Success", objective));
			Loader.Set(objectives[i], "unsuccessfulIcon", Icon("Unsuccessful", objective));
			Loader.Set(objectives[i], "_button", objective.GetComponent<UIButton>());
			objective.SetActive(true);
		}
		Loader.Set(claim, "_objectives", objectives);
		Loader.Set(end, "subClaimReward", claim);
		rewards.SetActive(true);

		GameObject highscore = Loader.Create("Highscore", go);
		UISubHighscore sub = highscore.AddComponent<UISubHighscore>();
		Loader.Set(sub, "group", highscore.AddComponent<CanvasGroup>());
		Loader.Set(sub, "textPoints", Loader.Text("Points", highscore));
		Loader.Set(sub, "textObj", Loader.Create("PointsLabel", highscore));
		GameObject stars = Loader.Create("Stars", highscore);
		Loader.Set(sub, "starsObj", stars);
		// One icon per star, three in all.
		Loader.Set(sub, "stars", new[] { Icon("Stars1", stars), Icon("Stars2", stars), Icon("Stars3", stars) });
		Loader.Set(sub, "leaderboardContent", SocialScene.Leaderboard(highscore));
		Loader.Set(sub, "facebookLoginButton", Behaviour("Login", highscore));
		Loader.Set(sub, "facebookInviteButton", Behaviour("Invite", highscore));
		// Won and lost levels each get their own button group; both groups hold a replay button,
		// each under its own parent.
		GameObject success = Loader.Create("Success", highscore);
		GameObject failure = Loader.Create("Failure", highscore);
		Loader.Set(sub, "buttonsSuccessObj", success);
		Loader.Set(sub, "buttonsFailureObj", failure);
		Loader.Set(sub, "buttonSuccesReplay", Replay("Replay", success));
		Loader.Set(sub, "buttonSuccesNext", Behaviour("Next", success));
		Loader.Set(sub, "buttonFailureHome", Behaviour("Home", failure));
		Loader.Set(sub, "buttonFailureReplay", Replay("Replay", failure));
		highscore.SetActive(true);
		Loader.Set(end, "subHighscore", sub);
		return end;
	}

	/// <summary>
	/// Creates the object, adds the image and only then switches the object on.
	/// </summary>
	private static Image Icon(string name, GameObject parent)
	{
		Image image = Loader.Create(name, parent).AddComponent<Image>();
		image.gameObject.SetActive(true);
		return image;
	}
}
