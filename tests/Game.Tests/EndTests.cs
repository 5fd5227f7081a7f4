/*
 * Drives whole levels through the game loop to check the pause form, the revive offer and the
 * end-of-level form. Each test starts a level and steps EngineLoop in 0.05 second ticks until a
 * form or play-state condition holds. It then presses buttons found by their transform paths and
 * checks currency, energy, play state and which forms are visible. Press waits for a form to
 * accept input before it invokes a button.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The pause menu, the revive offer and the end of a level.
/// </summary>
public class EndTests
{
	/// <summary>
	/// Runs before every test, since xUnit creates a fresh instance per test.
	/// </summary>
	public EndTests()
	{
		Scene.Clear();
	}

	private static void Press(UIForm form, string button)
	{
		// RunUntil's result is asserted, so a form that does not accept input within 40 ticks
		// fails the test instead of the click going to a form that is not ready.
		Assert.True(EngineLoop.RunUntil(() => form.IsInputEnabled, 0.05F, 40));
		form.transform.Find(button).GetComponent<UIButtonBehaviour>().onClick.Invoke();
	}

	private static AiControls[] Moving()
	{
		// Only units in the Moving state are kept; tests use the count and the first entry to
		// watch movement.
		return Object.FindObjectsOfType<AiControls>().Where(u => u.State == AiControls.EState.Moving).ToArray();
	}

	[Fact]
	public void PauseHoldsPlayAndResumesRestartsSignsInShopsAndGoesHome()
	{
		Scene.PlayLevel(1, 1);
		Assert.True(EngineLoop.RunUntil(() => Moving().Length == 2, 0.05F, 100));
		GameScene.Hud.transform.Find("Pause").GetComponent<UIButton>().Click();
		UIFormPause pause = GameScene.Pause;
		Assert.True(pause.IsVisible);
		Assert.Equal(EPlayState.Paused, LevelController.Instance.PlayState);
		Vector3 position = Moving()[0].transform.position;
		float waveTime = GameScene.Waves.GetWave(0).Time;
		// While paused, 20 ticks must leave the first unit's position and wave 0's time unchanged,
		// so the pause stops both unit movement and wave timing.
		EngineLoop.Run(20, 0.05F);
		Assert.Equal(position, Moving()[0].transform.position);
		Assert.Equal(waveTime, GameScene.Waves.GetWave(0).Time);
		Assert.Equal("Score 50 points", Scene.TextOf(pause.transform.Find("Objective1"), "Text"));
		Assert.Equal("1", Scene.TextOf(pause, "Number"));
		Transform leaderboard = pause.transform.Find("Leaderboard");
		Assert.Single(leaderboard.GetComponentsInChildren<UILeaderboardPlayer>());

		Press(pause, "Login");
		EngineLoop.Run(10, 0.05F);
		// After login the leaderboard, which held one row, must also list a player named Bjorn.
		Assert.Contains("Bjorn", leaderboard.GetComponentsInChildren<UILeaderboardPlayer>().Select(r => Scene.TextOf(r, "Name")));

		Object.FindObjectOfType<UIFormBase>().transform.Find("Shop").GetComponent<UIButton>().Click();
		Assert.True(Object.FindObjectOfType<UIFormShopIAP>().IsVisible);
		// The shop opened from the base form is hidden directly before Resume is pressed on the
		// pause form.
		Object.FindObjectOfType<UIFormShopIAP>().SetVisibility(false, true);

		Press(pause, "Resume");
		Assert.True(GameScene.Hud.IsVisible);
		Assert.True(Object.FindObjectOfType<UIFormCountdown>().IsVisible);
		// Resume shows the HUD and a countdown, and play state returns to Playing only after the
		// countdown; five more ticks must move the unit away from where it stood at the pause.
		Assert.True(EngineLoop.RunUntil(() => LevelController.Instance.PlayState == EPlayState.Playing, 0.05F, 100));
		EngineLoop.Run(5, 0.05F);
		Assert.NotEqual(position, Moving()[0].transform.position);

		// A kill scores points, so the Replay check that points are back to 0 tells something.
		Scene.Kill(Moving()[0].transform.position.y);
		GameScene.Hud.transform.Find("Pause").GetComponent<UIButton>().Click();
		Press(pause, "Replay");
		Assert.Equal(0, Game.Instance.Statistics.Points.Value);
		Assert.Equal(EPlayState.Playing, LevelController.Instance.PlayState);
		Assert.True(EngineLoop.RunUntil(() => Moving().Length == 2, 0.05F, 100));

		GameScene.Hud.transform.Find("Pause").GetComponent<UIButton>().Click();
		Press(pause, "Home");
		// Going home counts as finished only once Main is the current scene and no load is
		// running.
		Assert.True(EngineLoop.RunUntil(() => SceneChanger.Instance.Current == EScene.Main && !SceneChanger.Instance.IsLoading, 0.05F, 100));
		Assert.False(StartScene.PlayLoadingScreen.gameObject.activeSelf);
	}

	/// <summary>
	/// Lets a unit reach the player, and waits for the revive offer.
	/// </summary>
	private static UIFormRevive Die()
	{
		// 600 ticks of 0.05 seconds allow up to 30 seconds of game time before the revive offer
		// must show.
		Assert.True(EngineLoop.RunUntil(() => GameScene.Revive.IsVisible, 0.05F, 600));
		return GameScene.Revive;
	}

	[Fact]
	public void ReviveForCoinsOrAVideoAndDeclineToLose()
	{
		Scene.PlayLevel(1, 1);
		UIFormRevive revive = Die();
		Assert.Equal("100", Scene.TextOf(revive, "Price"));
		Assert.True(revive.transform.Find("Video").gameObject.activeSelf);
		// The first unfinished wave is noted before paying, so the test can check that reviving
		// resumes that same wave.
		int wave = GameScene.Waves.GetFirstUnfinishedWave();
		Press(revive, "Pay");
		// Paying the price of 100 must leave 400 soft currency.
		Assert.Equal(400, Prefs.GetSoftCurrency());
		Assert.True(EngineLoop.RunUntil(() => LevelController.Instance.PlayState == EPlayState.Playing, 0.05F, 40));
		Assert.True(Object.FindObjectOfType<UIFormBlink>().IsVisible);
		Assert.True(EngineLoop.RunUntil(() => !revive.IsVisible, 0.05F, 40));
		Assert.Equal(Game.EState.Playing, Game.Instance.Current);
		Assert.Equal(wave, GameScene.Waves.CurrentWaveIndex);
		Assert.True(EngineLoop.RunUntil(() => Moving().Length > 0, 0.05F, 100));

		Die();
		// The price rises with each revive in one level, from 100 to 200 to 400.
		Assert.Equal("200", Scene.TextOf(revive, "Price"));
		revive.transform.Find("Video").Find("RewardVideo").GetComponent<Button>().onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => LevelController.Instance.PlayState == EPlayState.Playing && !revive.IsVisible, 0.05F, 40));
		// The video revive leaves the currency at 400, so it costs nothing.
		Assert.Equal(400, Prefs.GetSoftCurrency());

		Die();
		Assert.Equal("400", Scene.TextOf(revive, "Price"));
		// By the third death the video offer is no longer shown.
		Assert.False(revive.transform.Find("Video").gameObject.activeSelf);
		Prefs.RemoveSoftCurrency(Prefs.GetSoftCurrency());
		// With the currency emptied, Pay opens the IAP shop instead of reviving.
		Press(revive, "Pay");
		Assert.True(Object.FindObjectOfType<UIFormShopIAP>().IsVisible);
		Assert.True(revive.IsVisible);
		EngineLoop.Run(200, 0.05F);
		// The offer stays up for 200 ticks while the shop is open; only after the shop is closed
		// does it lapse into a loss and the end-game form.
		Assert.True(revive.IsVisible);
		Object.FindObjectOfType<UIFormShopIAP>().SetVisibility(false, true);
		Assert.True(EngineLoop.RunUntil(() => !revive.IsVisible, 0.05F, 200));
		Assert.Equal(Game.EState.Lost, Game.Instance.Current);
		Assert.True(GameScene.EndGame.IsVisible);
	}

	[Fact]
	public void WonLevelClaimsItsGoalsOnceThenReplaysForEnergy()
	{
		Scene.WinSecondLevel();
		UIFormEndGame end = GameScene.EndGame;
		Assert.Equal("You did it!", Scene.TextOf(end.transform.Find("Banner"), "Text"));
		Transform rewards = end.transform.Find("Rewards");
		Transform highscore = end.transform.Find("Highscore");
		Assert.True(rewards.gameObject.activeSelf);
		// On a win the rewards panel shows first and the highscore panel is hidden.
		Assert.False(highscore.gameObject.activeSelf);
		Assert.Equal("125", Scene.TextOf(highscore, "Points"));
		UIEndGameObjective first = rewards.Find("Objective1").GetComponent<UIEndGameObjective>();
		Assert.Equal("Score 25 points", Scene.TextOf(first, "Text"));
		Assert.True(first.transform.Find("Success").gameObject.activeSelf);
		Assert.False(rewards.Find("Objective4").gameObject.activeSelf);

		int coins = Prefs.GetSoftCurrency();
		EngineLoop.Run(10, 0.05F);
		first.Button.Click();
		first.Button.Click();
		// Clicking the first goal twice pays 50 only once.
		Assert.Equal(coins + 50, Prefs.GetSoftCurrency());
		end.Close();
		// Closing the form adds 100 more, for 150 over the coins before claiming.
		Assert.Equal(coins + 150, Prefs.GetSoftCurrency());
		Assert.True(EngineLoop.RunUntil(() => highscore.gameObject.activeSelf && !rewards.gameObject.activeSelf, 0.05F, 100));
		Assert.True(highscore.Find("Success").gameObject.activeSelf);
		// For this score of 125 only the third star object is active.
		Assert.Equal(new[] { false, false, true }, new[] { "Stars1", "Stars2", "Stars3" }.Select(s => highscore.Find("Stars").Find(s).gameObject.activeSelf));
		Assert.Equal("125", Scene.TextOf(highscore.Find("Leaderboard").GetComponentInChildren<UILeaderboardPlayer>(), "Points"));

		Press(end, "Highscore/Invite");
		Assert.Equal(1, Services.SignIn.InvitesSent);
		// The invite is counted by the sign-in service, and energy stands at 4 before the replay.
		Assert.Equal(4, Energy.Instance.Value);
		Press(end, "Highscore/Success/Replay");
		Assert.True(EngineLoop.RunUntil(() => !end.IsVisible, 0.05F, 100));
		// Replay costs one energy, from 4 to 3, and starts a fresh game with zero points.
		Assert.Equal(3, Energy.Instance.Value);
		Assert.Equal(Game.EState.Playing, Game.Instance.Current);
		Assert.Equal(0, Game.Instance.Statistics.Points.Value);

		Game.Instance.EndGame(true);
		// UseEnergy is called until it returns false, which leaves no energy for a replay.
		while (Energy.Instance.UseEnergy()) { }
		Assert.True(EngineLoop.RunUntil(() => highscore.gameObject.activeSelf, 0.05F, 100));
		// On this second win the rewards panel stays hidden.
		Assert.False(rewards.gameObject.activeSelf);
		Press(end, "Highscore/Success/Replay");
		// Replay without energy opens the energy shop, and the game state stays Won.
		Assert.True(Object.FindObjectOfType<UIFormShopEnergy>().IsVisible);
		Assert.Equal(Game.EState.Won, Game.Instance.Current);
	}
}
