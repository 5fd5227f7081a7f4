/*
 * Checks game data loaded through DataStorage and Storage against the shipped values, covering
 * worlds and levels, units, equipment, consumables, objectives, assets and their look-ups. Some
 * tests build small objects from JSON with FFJson, or set fields with Loader.Set, to reach edge
 * cases: layer order and activity, missing stats and unsorted asset lists. Saved progress is
 * written to Prefs and read back through LoadPrefsData.
 */
using Data;
using Xunit;

/// <summary>
/// The game data loads from the shipped files and its look-ups answer.
/// </summary>
public class GameDataTests
{
	/// <summary>
	/// Runs before every test, since xUnit creates a fresh instance per test.
	/// </summary>
	public GameDataTests()
	{
		Scene.Clear();
		Localization.Load();
	}

	[Fact]
	public void ShippedDataLoadsThroughDataStorage()
	{
		Assert.Equal(6, DataStorage.Configuration.LaneCount);
		Assert.Equal(2, DataStorage.Worlds.Count);
		Assert.Equal("Frozen Peaks", DataStorage.Worlds.Get(2).Title);
		Assert.Equal(4, DataStorage.Worlds.Get(2).GetAt(0).LevelId);
		Assert.Equal(8, DataStorage.Worlds.GetLevelCount());
		Assert.IsType<ControlBehaviourAi>(DataStorage.Units.Get(2).Behaviour);
		Assert.IsType<EquipmentThrowableWeapon>(DataStorage.Equipment.Get(1));
		Assert.Equal("CONSUMABLE_FREEZE", DataStorage.Consumables.Get(2).Name);
		Assert.IsType<ObjectiveKills>(DataStorage.Objectives.Get(2));
		Assert.Equal("Textures/Blank.png", DataStorage.Assets.Get(1).Path);

		LevelInfo info = DataStorage.Worlds.Get(1).Get(1);
		Level level = DataStorage.GetLevel(info.LevelId);
		Assert.Equal(1, info.WorldId);
		Assert.Equal(75F, info.ObjectiveInfo[1].Value);
		Assert.NotNull(DataStorage.Objectives.Get(info.ObjectiveInfo[2].Id));
		// With this level's wave layers level 1 counts 5 units, one fewer than the 6 it counts
		// with every layer on.
		Assert.Equal(5, level.GetUnitCount(info.Waves));
		Assert.Null(DataStorage.GetLevel(99));
	}

	[Fact]
	public void LevelCountsOnlyActiveLayers()
	{
		Level level = DataStorage.GetLevel(1);
		WaveLayerInformation allOn = DataStorage.Worlds.Get(2).Get(2).Waves;
		WaveLayerInformation extraOff = DataStorage.Worlds.Get(1).Get(1).Waves;

		Assert.Equal(6, level.GetUnitCount(allOn));
		Assert.Equal(5, level.GetUnitCount(extraOff));
		// Unit 3 is the one unit that lives only in the layer extraOff turns off, so it drops out
		// of HasUnit and GetUniqueUnits and the total falls from 6 to 5.
		Assert.Equal(3, level.GetUnitCountFrom(extraOff, 1));
		Assert.Equal(3, level.GetUnitCount(allOn, 1));
		Assert.True(level.HasUnit(allOn, 3));
		Assert.False(level.HasUnit(extraOff, 3));
		Assert.Equal(new[] { 1, 2, 3 }, level.GetUniqueUnits());
		Assert.Equal(new[] { 1, 2 }, level.GetUniqueUnits(extraOff));
	}

	[Fact]
	public void LayerUtilityFollowsTheInformationOrder()
	{
		WaveObjectLayer first = new WaveObjectLayer(new[] { new WaveObject(0, 1, 0) });
		WaveObjectLayer second = new WaveObjectLayer(new[] { new WaveObject(1, 2, 0) });
		Loader.Set(first, "_id", 1);
		Loader.Set(second, "_id", 2);
		LayerInformation information = new LayerInformation();
		LayerInformation.Information on2 = Loader.Set(new LayerInformation.Information(), "_id", 2);
		LayerInformation.Information on1 = Loader.Set(new LayerInformation.Information(), "_id", 1);
		on2.IsActive = true;
		on1.IsActive = true;
		information.SetLayers(new[] { on2, on1 });

		// Active objects come out in the order the information lists its layers (2, then 1), not
		// in the order of the layer array, so the unit ids read 2, 1.
		Assert.Equal(new[] { 2, 1 }, System.Array.ConvertAll(LayerUtility.GetActiveObjects(new[] { first, second }, information), o => o.UnitId));
		Assert.Equal(2, LayerUtility.GetAvailableLayers(new[] { first, second }, information)[1].Id);
		on1.IsActive = false;
		// Turning off layer 1 leaves a single available layer.
		Assert.Single(LayerUtility.GetAvailableLayers(new[] { first, second }, information));
		// Exists is false for id 3, which no layer has.
		Assert.False(LayerUtility.Exists(new[] { first, second }, 3));
	}

	[Fact]
	public void LevelLaneOptionsFallBackToTheConfiguration()
	{
		// Level 1 takes 6 lanes and time scale 1, the same lane count the configuration gives;
		// level 4 uses 5 lanes and 1.2 instead.
		Assert.Equal(6, DataStorage.GetLevel(1).LaneCount);
		Assert.Equal(1F, DataStorage.GetLevel(1).TimeScale);
		Assert.Equal(5, DataStorage.GetLevel(4).LaneCount);
		Assert.Equal(1.2F, DataStorage.GetLevel(4).TimeScale);
	}

	[Fact]
	public void EquipmentListsBySortingOrderAndBuyability()
	{
		EquipmentList list = DataStorage.Equipment;

		// With the flag set there are 2 weapons, against 3 in all.
		Assert.Equal(2, list.GetArray(EEquipmentType.Weapon, true).Length);
		Assert.Equal(3, list.GetArray(EEquipmentType.Weapon).Length);
		Assert.Equal(0, list.GetSortedIndex(EEquipmentType.Weapon, 3));
		Assert.Equal(2, list.GetSortedIndex(EEquipmentType.Weapon, 1));
		// Weapon 1 sorts to index 2 in the full list but to index 1 in the flagged list, and a
		// look-up under Outfit gives -1.
		Assert.Equal(1, list.GetSortedIndex(EEquipmentType.Weapon, 1, true));
		Assert.Equal(-1, list.GetSortedIndex(EEquipmentType.Outfit, 1));
	}

	[Fact]
	public void EquipmentUnlockIsKeptAcrossAReload()
	{
		EquipmentList list = Storage.Get<EquipmentList>();
		list.LoadPrefsData();
		Assert.False(list.Get(3).IsUnlocked);
		list.Get(3).Unlock();

		EquipmentList reloaded = Storage.Get<EquipmentList>();
		// A list newly taken from Storage starts locked until LoadPrefsData reads the saved
		// unlock.
		Assert.False(reloaded.Get(3).IsUnlocked);
		reloaded.LoadPrefsData();
		Assert.True(reloaded.Get(3).IsUnlocked);
		// After the unlock, the flagged weapon list grows from 2 to 3.
		Assert.Equal(3, reloaded.GetArray(EEquipmentType.Weapon, true).Length);
	}

	[Fact]
	public void ConfigurationLookUps()
	{
		Configuration configuration = DataStorage.Configuration;
		ProductContent content;

		Assert.True(configuration.TryGetProductAmount("starter_pack", out content));
		Assert.Equal(3, content.consumables[0].consumableAmount);
		// Product ids match case-sensitively, so the upper-case id misses.
		Assert.False(configuration.TryGetProductAmount("STARTER_PACK", out content));
		Assert.Equal(string.Empty, content.id);
		Assert.Equal(4, configuration.GetProductIds().Length);
		// Revive counts outside the usual range still give a price: -3 gives 100 and 7 gives 1600.
		Assert.Equal(100, configuration.GetRevivePrice(-3).Soft);
		Assert.Equal(1600, configuration.GetRevivePrice(7).Soft);
		Assert.NotNull(configuration.GetGift(1));
		Assert.Null(configuration.GetGift(2));
	}

	[Fact]
	public void AssetListStopsAtALargerId()
	{
		AssetList assets = DataStorage.Assets;

		Assert.Equal(EAssetLocation.StreamingAssets, assets.Get(4).Location);
		Assert.Null(assets.Get(99));
		Assert.Null(assets.GetAt(-1));

		AssetList unsorted = FFJson.Json.Deserialize<AssetList>("{ \"assets\": [ { \"_id\": 5 }, { \"_id\": 2 } ] }");
		// Look-up stops at the first larger id, so with ids 5 then 2, a search for 2 ends at 5 and
		// misses.
		Assert.Null(unsorted.Get(2));
	}

	[Fact]
	public void BaseStatsFallBackToTheConfiguration()
	{
		BaseStats stats = FFJson.Json.Deserialize<BaseStats>("{ \"_values\": [ { \"_value\": 7 } ] }");

		Assert.Equal(7F, stats.GetValue(0));
		// The JSON gives slot 0 only; slot 1 falls back to 1.5 from the configuration, and slot 5
		// gives 0.
		Assert.Equal(1.5F, stats.GetValue(1));
		Assert.Equal(0F, stats.GetValue(5));
	}

	[Fact]
	public void UnitAbilitiesKeepTheirSubclassAndElements()
	{
		AbilityElemental elemental = (AbilityElemental)DataStorage.Units.Get(2).Behaviour.Abilities[0];

		Assert.Equal("AbilityControlElemental", elemental.ComponentName);
		// HasValue is true for the combined Fire | Ice flags but false for Ice alone and for None.
		Assert.True(elemental.HasValue(EElementType.Fire | EElementType.Ice));
		Assert.False(elemental.HasValue(EElementType.Ice));
		Assert.False(elemental.HasValue(EElementType.None));
		Assert.Equal(-1.2F, DataStorage.Units.Get(2).Behaviour.MoveDirection.x);
	}

	[Fact]
	public void LastUnlockedLevelFollowsTheSavedProgress()
	{
		WorldList worlds = Storage.Get<WorldList>();
		worlds.LoadPrefsData();
		// With no saved progress, the last unlocked level is id 1.
		Assert.Equal(1, worlds.GetLastUnlocked().Id);

		Prefs.SetLevelUnlocked(1, 3, true);
		Prefs.SetLevelUnlocked(2, 1, true);
		worlds.LoadPrefsData();
		// Unlocking level 2-1 counts for nothing while world 2 is locked, so the result is level 3
		// of world 1.
		Assert.Equal(3, worlds.GetLastUnlocked().Id);

		Prefs.SetWorldUnlocked(2, true);
		worlds.LoadPrefsData();
		// Once world 2 is unlocked, the last unlocked level moves to world 2.
		Assert.Equal(2, worlds.GetLastUnlocked().WorldId);
	}
}
