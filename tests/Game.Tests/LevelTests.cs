/*
 * Drives the level flow through the engine loop, one frame step at a time. Tapping a map marker
 * spends energy and raises the loading screen, which stays up until the game scene is in. A
 * level's waves are cleared by throws at lane heights. A unit that is never hit pauses play for a
 * revive. Winning world 1's second level brings up its chest's gift back on the map. Each test
 * starts from Scene.Clear, which wipes PlayerPrefs and nulls DataStorage's static fields.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A tap on a level's marker takes an energy and loads the level behind its loading screen; the
/// level's waves and the player play until it is won or lost; back on the map after a chest's
/// level, the chest opens.
/// </summary>
public class LevelTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so this Clear runs before every test and no saved
	/// progress leaks from one to the next.
	/// </summary>
	public LevelTests()
	{
		Scene.Clear();
	}

	[Fact]
	public void TapOnALevelLoadsItBehindItsLoadingScreen()
	{
		// The unlock goes into prefs, then the worlds' data is reloaded from them before the map
		// is built, so the map shows level 2 open.
		Prefs.SetLevelUnlocked(1, 2, true);
		DataStorage.Worlds.LoadPrefsData();
		Scene.OpenMap();
		Energy energy = Energy.Instance;
		// Five uses empty the bar. The tap then opens the energy shop instead of loading, as the
		// next two asserts check.
		for (int i = 0; i < 5; i++) energy.UseEnergy();
		Scene.Tap(MapScene.Root.GetLevel(1, 2).transform.position);
		Assert.True(ShopScene.ShopEnergy.IsVisible);
		Assert.False(SceneChanger.Instance.IsLoading);
		// The energy form is hidden so the next tap reaches the map. Level 3 is still locked, so
		// that tap loads nothing either.
		ShopScene.ShopEnergy.SetVisibility(false, true);
		Scene.Tap(MapScene.Root.GetLevel(1, 3).transform.position);
		Assert.False(SceneChanger.Instance.IsLoading);

		// Refilled, a tap that starts loading spends one energy: 5 becomes 4.
		energy.FillEnergy();
		Scene.Tap(MapScene.Root.GetLevel(1, 2).transform.position);
		Assert.Equal(4, energy.Value);
		// The loading screen shows the tapped level's world name and number, its first objective,
		// its unit sprites in order and a one-entry leaderboard.
		LoadingScreenPlay screen = StartScene.PlayLoadingScreen;
		Assert.True(screen.gameObject.activeSelf);
		Transform play = screen.transform.Find("Play");
		Assert.Equal("Viking Shores", Scene.TextOf(play, "World"));
		Assert.Equal("2", Scene.TextOf(play, "Number"));
		Assert.Equal("Score 25 points", Scene.TextOf(play.Find("Objective1"), "Text"));
		Assert.Equal(new[] { "Goblin", "FireImp" }, play.Find("Units").Find("Content").GetComponentsInChildren<Image>().Select(i => i.sprite.name));
		Assert.Single(play.Find("Leaderboard").GetComponentsInChildren<UILeaderboardPlayer>());

		float bar = 0F;
		bool late = false;
		// Steps 0.05 s frames until the screen hides, checking that the progress bar's width never
		// shrinks.
		while (screen.gameObject.activeSelf)
		{
			// The first frame progress reads exactly 0.5, a PostLoadObject is created. The late
			// flag keeps it to one, and the load must still finish with it present.
			if (!late && LevelController.Instance != null && LevelController.Instance.Progress == 0.5F)
			{
				late = true;
				new GameObject("Late").AddComponent<PostLoadObject>();
			}
			float width = screen.transform.Find("SimpleProgress").GetComponent<Image>().rectTransform.sizeDelta.x;
			Assert.True(width >= bar);
			bar = width;
			EngineLoop.Run(1, 0.05F);
			// Guards against a stuck load. The message carries the progress, or -1 while no
			// LevelController exists.
			Assert.True(Time.frameCount < 100000, "progress " + (LevelController.Instance != null ? LevelController.Instance.Progress : -1));
		}
		Assert.True(bar > 300F);
		Assert.Equal(EScene.Game, SceneChanger.Instance.Current);
		Assert.Equal(1F, LevelController.Instance.Progress);
		// Same, not Equal: the controller holds the very info object from the worlds' data.
		Assert.Same(DataStorage.Worlds.Get(1).Get(2), LevelController.Instance.CurrentInfo);
	}

	[Fact]
	public void WavesSpawnThrowsKillAndTheLastWaveWins()
	{
		Scene.PlayLevel(1, 1);
		UnitController player = Game.Instance.Player;
		Assert.Equal("Viking", player.GetComponentInChildren<SkeletonAnimation>().initialSkinName);
		Assert.Equal("Axe", player.WeaponPrefab.name);
		WaveLoader waves = GameScene.Waves;
		// Level 1-1 has two waves. Pausing and unpausing during preloading leaves the loader
		// preloading.
		Assert.Equal(2, waves.WaveCount);
		Assert.Equal(WaveLoader.State.Preloading, waves.Current);
		waves.Pause();
		waves.Unpause();
		Assert.Equal(WaveLoader.State.Preloading, waves.Current);
		Assert.True(EngineLoop.RunUntil(() => waves.GetWave(0).State == WaveLoaded.EState.Running, 0.05F, 100));
		AiControls[] units = Object.FindObjectsOfType<AiControls>();
		// The first wave spawns two units, at heights -5.5 and -1.1. Rounding to one decimal
		// absorbs float drift.
		Assert.Equal(new[] { -5.5F, -1.1F }, units.Select(u => u.transform.position.y).OrderBy(y => y).Select(y => (float)System.Math.Round(y, 1)));

		// One kill gives 25 points, and the player stays at the height it was dragged to.
		Scene.Kill(-5.5F);
		Assert.Equal(25, Game.Instance.Statistics.Points.Value);
		Assert.Equal(-5.5F, player.transform.position.y, 3);
		Scene.Kill(-1.1F);
		Assert.True(EngineLoop.RunUntil(() => waves.GetWave(1).State == WaveLoaded.EState.Running, 0.05F, 100));
		// The second wave's three units stand at -3.3, 1.1 and 5.5.
		foreach (float lane in new[] { -3.3F, 1.1F, 5.5F }) Scene.Kill(lane);
		Assert.True(EngineLoop.RunUntil(() => Game.Instance.Current == Game.EState.Won, 0.05F, 100));
		// Five kills at 25 each: 5 × 25 = 125. The stars and points are saved, and level 1-2
		// unlocks.
		Assert.Equal(125, Game.Instance.Statistics.Points.Value);
		Assert.Equal(3, Prefs.GetLevelStars(1, 1));
		Assert.Equal(125, Prefs.GetLevelPoints(1, 1));
		Assert.True(DataStorage.Worlds.Get(1).Get(2).IsUnlocked);
		Assert.True(GameScene.EndGame.IsVisible);

		// Back on the map, the markers show the new unlock and the three stars.
		Scene.ClaimAndGoOn();
		Assert.True(MapScene.Root.GetLevel(1, 2).transform.Find("Target").Find("Unlocked").gameObject.activeSelf);
		Assert.True(MapScene.Root.GetLevel(1, 1).transform.Find("Target").Find("Stars3").gameObject.activeSelf);
	}

	[Fact]
	public void AUnitReachingThePlayerOffersARevive()
	{
		// No throw is made in this test, so the units keep going until one reaches the player.
		Prefs.SetWorldUnlocked(2, true);
		Prefs.SetLevelUnlocked(2, 1, true);
		Scene.PlayLevel(2, 1);
		// Waits up to 400 frames of 0.05 s. While the revive form shows, play is paused.
		Assert.True(EngineLoop.RunUntil(() => GameScene.Revive.IsVisible, 0.05F, 400));
		Assert.Equal(EPlayState.Paused, LevelController.Instance.PlayState);
		Assert.All(Object.FindObjectsOfType<AiControls>(), u => Assert.InRange(u.transform.position.y, -5.5F, 5.5F));
		// Ten more frames leave the first unit where it was, so paused units do not move.
		Vector3 position = Object.FindObjectsOfType<AiControls>()[0].transform.position;
		EngineLoop.Run(10, 0.05F);
		Assert.Equal(position, Object.FindObjectsOfType<AiControls>()[0].transform.position);

		// Closing the revive form loses the game. After 40 frames the end form shows the failure,
		// with 0 stars saved but the level marked as played.
		GameScene.Revive.transform.Find("Close").GetComponent<UIButton>().Click();
		Assert.Equal(Game.EState.Lost, Game.Instance.Current);
		EngineLoop.Run(40, 0.05F);
		Assert.True(GameScene.EndGame.transform.Find("Highscore").Find("Failure").gameObject.activeSelf);
		Assert.Equal("You failed me!", GameScene.EndGame.transform.Find("Banner").Find("Text").GetComponent<Text>().text);
		Assert.Equal(0, Prefs.GetLevelStars(2, 1));
		Assert.True(Prefs.GetHasPlayed(2, 1));
	}

	[Fact]
	public void SurviveWaveRepeatsItsFollowerAndTheChestOpensAfterTheLevel()
	{
		// WinSecondLevel lets the survive wave time out, kills the repeated follower wave's four
		// units, then the last wave's single unit.
		Scene.WinSecondLevel();

		Scene.ClaimAndGoOn();
		// Back on the map the gift form comes up, while the level chest object stays inactive.
		Assert.True(EngineLoop.RunUntil(() => RewardsScene.Gift.IsVisible, 0.05F, 60));
		Assert.False(RewardsScene.LevelChest.gameObject.activeSelf);
		// One click on the chest adds 100 coins and one of inventory item 2, and records the chest
		// named "chest" as collected.
		int coins = Prefs.GetSoftCurrency(), freezes = Prefs.GetInventoryItem(2);
		EngineLoop.Run(10, 0.05F);
		RewardsScene.Gift.transform.Find("Chest").GetComponent<UIButton>().Click();
		Assert.Equal(coins + 100, Prefs.GetSoftCurrency());
		Assert.Equal(freezes + 1, Prefs.GetInventoryItem(2));
		Assert.True(Prefs.GetMapChestCollected("chest"));

		// Reloading the main scene does not bring the collected chest back.
		SceneChanger.Instance.ChangeTo(EScene.Main);
		EngineLoop.Run(2, 0.05F);
		Assert.False(RewardsScene.LevelChest.gameObject.activeSelf);
	}
}
