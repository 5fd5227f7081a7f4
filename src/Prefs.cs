using System;
using System.Globalization;

/// <summary>
/// The player's saved progress and settings, kept through CPlayerPrefs.
/// </summary>
public static class Prefs
{
	#region Events
	/// <summary>
	/// The new soft currency amount, after each change.
	/// </summary>
	public static Action<int> onSoftCurrencyChanged;
	public static Action<bool> onAdsEnabled;
	#endregion


	#region Currency
	/// <summary>
	/// The configuration's start currency until the player has any saved.
	/// </summary>
	public static int GetSoftCurrency()
	{
		return CPlayerPrefs.GetInt("SoftCurrency", DataStorage.Configuration.DefaultStartCurrency.Soft);
	}

	public static int GetHardCurrency()
	{
		return CPlayerPrefs.GetInt("HardCurrency", DataStorage.Configuration.DefaultStartCurrency.Hard);
	}

	public static void AddSoftCurrency(int amount)
	{
		CPlayerPrefs.SetInt("SoftCurrency", GetSoftCurrency() + amount, CPlayerPrefs.EPriority.Important);
		if (onSoftCurrencyChanged != null)
		{
			onSoftCurrencyChanged(GetSoftCurrency());
		}
	}

	public static void RemoveSoftCurrency(int amount)
	{
		AddSoftCurrency(-amount);
	}

	public static void AddHardCurrency(int amount)
	{
		CPlayerPrefs.SetInt("HardCurrency", GetHardCurrency() + amount, CPlayerPrefs.EPriority.Important);
	}

	public static void RemoveHardCurrency(int amount)
	{
		AddHardCurrency(-amount);
	}
	#endregion


	#region Inventory and purchases
	public static int GetInventoryItem(int consumableId)
	{
		return CPlayerPrefs.GetInt("Inventory" + consumableId);
	}

	public static void AddInventoryItem(int consumableId, int amount)
	{
		CPlayerPrefs.SetInt("Inventory" + consumableId, GetInventoryItem(consumableId) + amount, CPlayerPrefs.EPriority.Important);
	}

	public static bool GetHasBoughtProduct(string productId)
	{
		return CPlayerPrefs.GetInt("Bought" + productId) == 1;
	}

	public static void SetHasBoughtProduct(string productId, bool bought)
	{
		CPlayerPrefs.SetInt("Bought" + productId, bought ? 1 : 0, CPlayerPrefs.EPriority.Important);
	}

	/// <summary>
	/// How many energy refills the player has had, the free ones first.
	/// </summary>
	public static int GetFreeEnergyCount()
	{
		return CPlayerPrefs.GetInt("FreeEnergyCount");
	}

	public static void SetFreeEnergyCount(int count)
	{
		CPlayerPrefs.SetInt("FreeEnergyCount", count);
	}

	public static bool GetAdsEnabled()
	{
		return CPlayerPrefs.GetInt("AdsEnabled", 1) == 1;
	}

	public static void SetAdsEnabled(bool enabled)
	{
		CPlayerPrefs.SetInt("AdsEnabled", enabled ? 1 : 0, CPlayerPrefs.EPriority.Important);
		if (onAdsEnabled != null)
		{
			onAdsEnabled(enabled);
		}
	}
	#endregion


	#region Equipment
	public static bool GetEquipmentUnlocked(int equipmentId, bool defaultValue)
	{
		return CPlayerPrefs.GetInt("Equipment" + equipmentId, defaultValue ? 1 : 0) == 1;
	}

	public static void SetEquipmentUnlocked(int equipmentId, bool unlocked)
	{
		CPlayerPrefs.SetInt("Equipment" + equipmentId, unlocked ? 1 : 0);
	}
	#endregion


	#region Worlds and levels
	public static bool GetWorldUnlocked(int worldId, bool defaultValue)
	{
		return CPlayerPrefs.GetInt("World" + worldId, defaultValue ? 1 : 0) == 1;
	}

	public static void SetWorldUnlocked(int worldId, bool unlocked)
	{
		CPlayerPrefs.SetInt("World" + worldId, unlocked ? 1 : 0);
	}

	public static bool GetLevelUnlocked(int worldId, int levelId, bool defaultValue)
	{
		return CPlayerPrefs.GetInt(LevelKey("Level", worldId, levelId), defaultValue ? 1 : 0) == 1;
	}

	public static void SetLevelUnlocked(int worldId, int levelId, bool unlocked)
	{
		CPlayerPrefs.SetInt(LevelKey("Level", worldId, levelId), unlocked ? 1 : 0);
	}

	public static int GetLevelStars(int worldId, int levelId)
	{
		return CPlayerPrefs.GetInt(LevelKey("Stars", worldId, levelId));
	}

	public static void SetLevelStars(int worldId, int levelId, int stars)
	{
		CPlayerPrefs.SetInt(LevelKey("Stars", worldId, levelId), stars);
	}

	public static int GetLevelPoints(int worldId, int levelId)
	{
		return CPlayerPrefs.GetInt(LevelKey("Points", worldId, levelId));
	}

	public static void SetLevelPoints(int worldId, int levelId, int points)
	{
		CPlayerPrefs.SetInt(LevelKey("Points", worldId, levelId), points);
	}

	public static bool GetHasPlayed(int worldId, int levelId)
	{
		return CPlayerPrefs.GetInt(LevelKey("Played", worldId, levelId)) == 1;
	}

	private static string LevelKey(string name, int worldId, int levelId)
	{
		return name + worldId + "_" + levelId;
	}
	#endregion


	#region Settings
	/// <summary>
	/// The language the player chose, or Unknown before a choice.
	/// </summary>
	public static ELanguage GetLanguage()
	{
		return (ELanguage)CPlayerPrefs.GetInt("Language", (int)ELanguage.Unknown);
	}

	public static void SetLanguage(ELanguage language)
	{
		CPlayerPrefs.SetInt("Language", (int)language);
	}

	public static bool GetHasShownShopCharacter()
	{
		return CPlayerPrefs.GetInt("HasShownShopCharacter") == 1;
	}

	public static void SetHasShownShopCharacter(bool shown)
	{
		CPlayerPrefs.SetInt("HasShownShopCharacter", shown ? 1 : 0, CPlayerPrefs.EPriority.Important);
	}
	#endregion


	#region Times
	/// <summary>
	/// A saved moment, or DateTime.MinValue when none is saved under the key.
	/// </summary>
	public static DateTime GetDateTime(string key)
	{
		long ticks;
		return long.TryParse(CPlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue;
	}

	public static void SetDateTime(string key, DateTime time, CPlayerPrefs.EPriority priority = CPlayerPrefs.EPriority.Normal)
	{
		CPlayerPrefs.SetString(key, time.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture), priority);
	}
	#endregion
}
