/*
 * Plays world 2's level 3 and compares the generated waves with level 3's wave layers by the lane
 * and position pairs of each layer's first object group. The unit-selection test hooks
 * SceneManager.sceneLoaded, so the selection and the auto-fix flag are set as soon as the game
 * scene loads. The drop test plays level 1, kills units at fixed heights and checks the inventory,
 * the coins and a drop range over 200 random draws.
 */
using System.Linq;
using Data;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The endless level's waves come from the patterns of the levels its collections name, harder as
/// the waves go on; a selection of units that cannot all be killed is fixed or refused. Kills drop
/// items: every Nth kill, within a range of kills, at random, and once in the entire game.
/// </summary>
public class GeneratorTests
{
	/// <summary>
	/// Unlocks world 2 and its first three levels, then reloads the world data so that level 2-3
	/// can be played.
	/// </summary>
	public GeneratorTests()
	{
		Scene.Clear();
		Prefs.SetWorldUnlocked(2, true);
		for (int i = 1; i <= 3; i++) Prefs.SetLevelUnlocked(2, i, true);
		DataStorage.Worlds.LoadPrefsData();
	}

	private static int[] SpawnableUnitIds()
	{
		// Distinct sorted ids, so the checks depend neither on spawn order nor on duplicates.
		return GameScene.Waves.GetAllSpawnableUnits().Select(o => o.UnitId).Distinct().OrderBy(id => id).ToArray();
	}

	[Fact]
	public void EndlessLevelBuildsItsWavesFromPatternsAndGetsHarderUntilThePlayerIsLost()
	{
		Prefs.AddInventoryItem(1, 1);
		Scene.PlayLevel(2, 3);
		Level level3 = DataStorage.GetLevel(3);
		WaveLoader waves = GameScene.Waves;
		Assert.Equal(3, waves.WaveCount);
		Assert.Equal(new[] { 1 }, SpawnableUnitIds());
		for (int i = 0; i < waves.WaveCount; i++)
		{
			var lanes = waves.GetWave(i).GetSpawnableUnits().Select(o => (o.Lane, o.Position));
			// Each starting wave must match the lanes and positions of some layer of level 3.
			Assert.Contains(level3.WaveLayers, layer => Lanes(layer).SequenceEqual(lanes));
		}

		// Every unit is killed each tick for up to 400 ticks until unit 2 becomes spawnable, which
		// shows later waves widen the unit pool.
		for (int i = 0; i < 400 && !SpawnableUnitIds().Contains(2); i++)
		{
			foreach (AiControls unit in Object.FindObjectsOfType<AiControls>()) unit.Hit(int.MaxValue);
			EngineLoop.Run(1, 0.1F);
		}
		Assert.Contains(2, SpawnableUnitIds());
		// Only one Goblin controller exists, inactive ones included.
		Assert.Single(GameScene.Waves.GetComponentsInChildren<UnitController>(true), u => u.name == "Goblin");
		Assert.True(EngineLoop.RunUntil(() => !waves.IsLoading, 0.05F, 20));
		Assert.Equal(WaveLoaded.EState.Running, waves.GetWave(0).State);
		Assert.Equal(Game.EState.Playing, Game.Instance.Current);

		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<AiControls>().Length > 0, 0.05F, 100));
		GameScene.Hud.transform.Find("Orb1").GetComponent<UIOrb>().Press();
		int points = Game.Instance.Statistics.Points.Value;
		// Pressing Orb1 uses the item added at the start, and its kills must bring the points to
		// at least 200.
		Assert.True(points >= 200);
		Assert.True(EngineLoop.RunUntil(() => GameScene.Revive.IsInputEnabled, 0.05F, 600));
		GameScene.Revive.transform.Find("Close").GetComponent<UIButton>().Click();
		// In this level, closing the revive offer ends the game as Won, not Lost.
		Assert.Equal(Game.EState.Won, Game.Instance.Current);
		Assert.Equal("You did it!", Scene.TextOf(GameScene.EndGame.transform.Find("Banner"), "Text"));
		Assert.Equal(points, Prefs.GetLevelPoints(2, 3));
		// Worked case: 300 points or more give 3 stars; 200 to 299 give 2.
		Assert.Equal(points >= 300 ? 3 : 2, Prefs.GetLevelStars(2, 3));
		Assert.True(DataStorage.Worlds.Get(2).Get(4).IsUnlocked);

		int[] drawn = new int[level3.WaveLayers.Length];
		for (int n = 0; n < 20; n++)
		{
			Level generated = LevelController.Instance.CurrentLevel;
			GameScene.Generator.GenerateLevel(generated, LevelController.Instance.CurrentInfo, 0F);
			foreach (WaveLayer layer in generated.WaveLayers)
				drawn[System.Array.FindIndex(level3.WaveLayers, l => Lanes(l).SequenceEqual(Lanes(layer)))]++;
		}
		// Over 20 regenerations every layer of level 3 must be drawn at least once.
		Assert.DoesNotContain(0, drawn);

		Level generatedAgain = LevelController.Instance.CurrentLevel;
		GameScene.Generator.WaveCount = level3.WaveLayers.Length;
		System.Threading.Thread generating = new System.Threading.Thread(() => GameScene.Generator.GenerateLevel(generatedAgain, LevelController.Instance.CurrentInfo, 0F)) { IsBackground = true };
		generating.Start();
		// With WaveCount equal to the number of level 3 layers, generation runs on a background
		// thread; Join(5000) fails the test if it has not finished after five seconds, where a
		// direct call would hang.
		Assert.True(generating.Join(5000));
		Assert.All(generatedAgain.WaveLayers, layer => Assert.Contains(level3.WaveLayers, l => Lanes(l).SequenceEqual(Lanes(layer))));
		GameScene.Generator.GenerateWave(generatedAgain, 0, true);
		// After GenerateWave with true, wave 0 must match a layer of level 3 or of level 4.
		Assert.Contains(level3.WaveLayers.Concat(DataStorage.GetLevel(4).WaveLayers), l => Lanes(l).SequenceEqual(Lanes(generatedAgain.WaveLayers[0])));

		GameScene.Generator.Patterns = FFJson.Json.Deserialize<PatternCollection[]>("[ { \"_interval\": { \"_fromWorldId\": 1, \"_fromLevelId\": 3, \"_toWorldId\": 2, \"_toLevelId\": 1 } }, { \"_interval\": { \"_fromWorldId\": 2, \"_fromLevelId\": 2, \"_toWorldId\": 2, \"_toLevelId\": 2 } } ]");
		GameScene.Generator.GetPatternsFromSettings();
		Assert.Equal(8, GameScene.Generator.Patterns[0].Patterns.Count);
		// The interval from level 1-3 to level 2-1 collects 8 patterns, and the interval holding
		// only level 2-2 collects none.
		Assert.Empty(GameScene.Generator.Patterns[1].Patterns);
	}

	private static System.Collections.Generic.IEnumerable<(int, float)> Lanes(WaveLayer layer)
	{
		return layer.Objects[0].Objects.Select(o => (o.Lane, o.Position));
	}

	[Fact]
	public void UnitsThatCannotAllBeKilledAreFixedOrRefused()
	{
		// Captured by the local Select handler, so changing it before the second load changes what
		// the handler sets.
		bool autoFix = true;
		Scene.OpenMap();
		SceneManager.sceneLoaded += Select;
		try
		{
			Scene.Tap(MapScene.Root.GetLevel(2, 3).transform.position);
			Assert.True(EngineLoop.RunUntil(() => LevelController.Instance != null && LevelController.Instance.Progress == 1F, 0.05F, 400));
			// With auto-fix on, the selection of unit 5 alone becomes 5 and 6 and passes
			// verification.
			Assert.Equal(new[] { 5, 6 }, GameScene.Generator.SelectedUnits);
			Assert.True(GameScene.Generator.VerifyUnitSelection());

			autoFix = false;
			Game.Instance.EndGame(false);
			SceneChanger.Instance.ChangeTo(EScene.Main);
			EngineLoop.Run(2, 0.05F);
			Scene.TapToStart();
			Energy.Instance.FillEnergy();
			Scene.Tap(MapScene.Root.GetLevel(2, 3).transform.position);
			Assert.True(EngineLoop.RunUntil(() => LevelController.Instance != null && LevelController.Instance.Progress == 1F, 0.05F, 400));
			Assert.False(GameScene.Generator.VerifyUnitSelection());
			// With auto-fix off, verification fails and only one wave is loaded.
			Assert.Equal(1, GameScene.Waves.WaveCount);
		}
		finally
		{
			// Removed in finally, so the handler cannot act on later tests even when an assertion
			// fails.
			SceneManager.sceneLoaded -= Select;
		}

		void Select(UnityEngine.SceneManagement.Scene scene, LoadSceneMode mode)
		{
			// Other scenes loading, such as the main scene, are left alone.
			if (scene.name != "Game") return;
			GameScene.Generator.SelectedUnits = new[] { 5 };
			GameScene.Generator.AutoFixInvulnerableUnits = autoFix;
		}
	}

	[Fact]
	public void KillsDropItemsEveryNthAtRandomAndOnceInTheGame()
	{
		Prefs.SetLevelUnlocked(1, 2, true);
		DataStorage.Worlds.LoadPrefsData();
		Scene.PlayLevel(1, 1);
		int coins = Prefs.GetSoftCurrency();
		Scene.Kill(-5.5F);
		Scene.Kill(-1.1F);
		Assert.True(EngineLoop.RunUntil(() => GameScene.Waves.GetWave(1).State == WaveLoaded.EState.Running, 0.05F, 100));
		Scene.Kill(-3.3F);
		// By the third kill, one item of each of the first two kinds has dropped and the
		// once-per-game drop is recorded.
		Assert.Equal(1, Prefs.GetInventoryItem(1));
		int freezes = Prefs.GetInventoryItem(2);
		Assert.Equal(1, freezes);
		Assert.True(Prefs.GetDropOnce(1, 1, 0, true));
		int coinDrops = Prefs.GetSoftCurrency() - coins;
		// Coin drops are random: either none or between 5 and 30.
		Assert.True(coinDrops == 0 || (coinDrops >= 5 && coinDrops <= 30));
		Scene.Kill(1.1F);
		// A further kill adds no freeze item.
		Assert.Equal(freezes, Prefs.GetInventoryItem(2));

		WODElement random = FFJson.Json.Deserialize<WODElement>("{ \"_distributionType\": 1, \"_rValue\": 0.5, \"_minimumDrop\": 5, \"_maximumDrop\": 10 }");
		int[] counts = Enumerable.Range(0, 200).Select(i => random.GetDropCount()).ToArray();
		Assert.Equal(5, counts.Min());
		// Over 200 draws the random count reaches both ends of the 5 to 10 range.
		Assert.Equal(10, counts.Max());

		Game.Instance.Restart();
		Assert.True(EngineLoop.RunUntil(() => GameScene.Waves.GetWave(1).State == WaveLoaded.EState.Running, 0.05F, 200));
		Scene.Kill(-3.3F);
		// After Restart the same kill again drops no freeze, so the once-in-the-game drop holds
		// across a restart.
		Assert.Equal(freezes, Prefs.GetInventoryItem(2));
	}
}
