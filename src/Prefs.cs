/*
 * Keeps each saved value of the player behind a get and set pair over CPlayerPrefs, with string
 * keys built from a fixed name plus the ids passed in. Flags are written as 1 or 0 and read back
 * as true only when the stored int is exactly 1. Values for one level share the key pattern from
 * LevelKey, so the stars of world 2, level 5 sit under "Stars2_5". Soft currency and ads changes
 * raise their events only after the write, so listeners that read Prefs see the new value. Times
 * are kept as strings of UTC ticks.
 */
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
	/// <summary>
	/// Raised by SetAdsEnabled, after the write, with the value just saved.
	/// </summary>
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

	/// <summary>
	/// Reads the current amount, which is the configuration's start amount when nothing is saved,
	/// adds to it and writes the sum. With a start of 100, adding 25 stores 125. The amount may be
	/// negative; RemoveSoftCurrency passes its amount negated.
	/// </summary>
	public static void AddSoftCurrency(int amount)
	{
		CPlayerPrefs.SetInt("SoftCurrency", GetSoftCurrency() + amount, CPlayerPrefs.EPriority.Important);
		// The event gets the amount read back after the write, not the amount added.
		if (onSoftCurrencyChanged != null)
		{
			onSoftCurrencyChanged(GetSoftCurrency());
		}
	}

	/// <summary>
	/// Goes through AddSoftCurrency, so a removal also raises onSoftCurrencyChanged.
	/// </summary>
	public static void RemoveSoftCurrency(int amount)
	{
		AddSoftCurrency(-amount);
	}

	/// <summary>
	/// Unlike soft currency, a change here raises no event.
	/// </summary>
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
		// Key is "Inventory" followed by the id, so consumable 3 is kept under "Inventory3".
		return CPlayerPrefs.GetInt("Inventory" + consumableId);
	}

	public static void AddInventoryItem(int consumableId, int amount)
	{
		// Read, add, write. A negative amount takes items away.
		CPlayerPrefs.SetInt("Inventory" + consumableId, GetInventoryItem(consumableId) + amount, CPlayerPrefs.EPriority.Important);
	}

	public static bool GetHasBoughtProduct(string productId)
	{
		// True only when exactly 1 is stored for the product id.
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
		// The default is 1, so ads read as on until SetAdsEnabled(false) stores 0.
		return CPlayerPrefs.GetInt("AdsEnabled", 1) == 1;
	}

	public static void SetAdsEnabled(bool enabled)
	{
		CPlayerPrefs.SetInt("AdsEnabled", enabled ? 1 : 0, CPlayerPrefs.EPriority.Important);
		// Listeners hear of the change only after it is saved.
		if (onAdsEnabled != null)
		{
			onAdsEnabled(enabled);
		}
	}
	#endregion


	#region Equipment
	public static bool GetEquipmentUnlocked(int equipmentId, bool defaultValue)
	{
		// defaultValue is used only when nothing is saved under "Equipment" plus the id. A saved 0
		// still reads false, even with a true default.
		return CPlayerPrefs.GetInt("Equipment" + equipmentId, defaultValue ? 1 : 0) == 1;
	}

	public static void SetEquipmentUnlocked(int equipmentId, bool unlocked)
	{
		CPlayerPrefs.SetInt("Equipment" + equipmentId, unlocked ? 1 : 0);
	}
	#endregion


	#region Player
	/// <summary>
	/// The unit the player plays as, or the default until one is saved.
	/// </summary>
	public static int GetPlayerModel(int playerId, int defaultUnitId)
	{
		return CPlayerPrefs.GetInt("PlayerModel" + playerId, defaultUnitId);
	}

	/// <summary>
	/// The item of the type that the player wears, or the configuration's default one.
	/// </summary>
	public static int GetPlayerEquipment(int playerId, EEquipmentType type)
	{
		Data.Configuration configuration = DataStorage.Configuration;
		int defaultId = type == EEquipmentType.Weapon ? configuration.DefaultWeaponId : configuration.DefaultOutfitId;
		// Key joins the player id and the enum name of the type, so player 0's weapon is kept
		// under "PlayerEquipment0_Weapon".
		return CPlayerPrefs.GetInt("PlayerEquipment" + playerId + "_" + type, defaultId);
	}

	/// <summary>
	/// The social account's id, or 0 before the player has signed in.
	/// </summary>
	public static long GetFacebookId()
	{
		// The long is kept as an invariant-culture string. The default "0" parses to 0, and
		// long.Parse throws on a saved string that is not a number.
		return long.Parse(CPlayerPrefs.GetString("FacebookId", "0"), CultureInfo.InvariantCulture);
	}

	public static void SetFacebookId(long id)
	{
		// Written with the invariant culture so GetFacebookId can parse it back in any locale.
		CPlayerPrefs.SetString("FacebookId", id.ToString(CultureInfo.InvariantCulture), CPlayerPrefs.EPriority.Important);
	}

	public static string GetFacebookName()
	{
		return CPlayerPrefs.GetString("FacebookName");
	}

	public static void SetFacebookName(string name)
	{
		CPlayerPrefs.SetString("FacebookName", name);
	}

	/// <summary>
	/// The address of the player's picture; none is kept.
	/// </summary>
	public static string GetFacebookImage()
	{
		return CPlayerPrefs.GetString("FacebookImage");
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
		// With no saved value, the caller's default decides whether the level reads as unlocked.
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

	public static void SetHasPlayed(int worldId, int levelId)
	{
		CPlayerPrefs.SetInt(LevelKey("Played", worldId, levelId), 1);
	}

	public static bool GetObjectiveCollected(int worldId, int levelId, int index)
	{
		// The objective's index goes after the level key, so objective 0 of world 2, level 5 is
		// "Objective2_5_0".
		return CPlayerPrefs.GetInt(LevelKey("Objective", worldId, levelId) + "_" + index) == 1;
	}

	public static void SetObjectiveCollected(int worldId, int levelId, int index, bool collected)
	{
		CPlayerPrefs.SetInt(LevelKey("Objective", worldId, levelId) + "_" + index, collected ? 1 : 0, CPlayerPrefs.EPriority.Important);
	}

	/// <summary>
	/// Whether the drop element at the index of the level (its final drop, or its others) was
	/// given once.
	/// </summary>
	public static bool GetDropOnce(int worldId, int levelId, int index, bool isFinal)
	{
		// A final drop adds an "F", so "Drop2_5_0F" and "Drop2_5_0" are kept apart for the same
		// index.
		return CPlayerPrefs.GetInt(LevelKey("Drop", worldId, levelId) + "_" + index + (isFinal ? "F" : string.Empty)) == 1;
	}

	public static void SetDropOnce(int worldId, int levelId, int index, bool isFinal)
	{
		CPlayerPrefs.SetInt(LevelKey("Drop", worldId, levelId) + "_" + index + (isFinal ? "F" : string.Empty), 1, CPlayerPrefs.EPriority.Important);
	}

	public static bool HasLeaderboardEntry(int worldId, int levelId)
	{
		// An entry counts as present when the saved JSON string has any characters.
		return CPlayerPrefs.GetString(LevelKey("Leaderboard", worldId, levelId)).Length > 0;
	}

	public static bool TryGetLeaderboardEntry(int worldId, int levelId, out WebDataLevelGet.Entry[] entries)
	{
		string json = CPlayerPrefs.GetString(LevelKey("Leaderboard", worldId, levelId));
		// With nothing saved, callers get an empty array rather than null. The return value alone
		// tells whether JSON was found.
		entries = json.Length > 0 ? FFJson.Json.Deserialize<WebDataLevelGet.Entry[]>(json) : new WebDataLevelGet.Entry[0];
		return json.Length > 0;
	}

	public static void SetLeaderboardEntry(int worldId, int levelId, WebDataLevelGet.Entry[] entries)
	{
		// The whole array is kept as one JSON string under the level's leaderboard key.
		CPlayerPrefs.SetString(LevelKey("Leaderboard", worldId, levelId), FFJson.Json.Serialize(entries));
	}

	private static string LevelKey(string name, int worldId, int levelId)
	{
		// There is no separator between the name and the world id, so ("Points", 12, 3) gives
		// "Points12_3".
		return name + worldId + "_" + levelId;
	}
	#endregion


	#region Settings
	/// <summary>
	/// The language the player chose, or Unknown before a choice.
	/// </summary>
	public static ELanguage GetLanguage()
	{
		// Unknown is the default, so callers can tell that no language was chosen yet.
		return (ELanguage)CPlayerPrefs.GetInt("Language", (int)ELanguage.Unknown);
	}

	public static void SetLanguage(ELanguage language)
	{
		CPlayerPrefs.SetInt("Language", (int)language);
	}

	public static bool GetNotificationsEnabled()
	{
		// Reads as enabled until a 0 is saved under the key.
		return CPlayerPrefs.GetInt("NotificationsEnabled", 1) == 1;
	}

	public static bool GetHasAskedForNotificationPermission()
	{
		return CPlayerPrefs.GetInt("AskedForNotifications") == 1;
	}

	public static void SetHasAskedForNotificationPermission(bool asked)
	{
		CPlayerPrefs.SetInt("AskedForNotifications", asked ? 1 : 0);
	}

	public static bool GetIsLoggedInToGameService()
	{
		return CPlayerPrefs.GetInt("LoggedInToGameService") == 1;
	}

	public static void SetIsLoggedInToGameService(bool loggedIn)
	{
		CPlayerPrefs.SetInt("LoggedInToGameService", loggedIn ? 1 : 0);
	}

	public static bool GetHasAskedForGsLogin()
	{
		return CPlayerPrefs.GetInt("AskedForGsLogin") == 1;
	}

	public static void SetHasAskedForGsLogin(bool asked)
	{
		CPlayerPrefs.SetInt("AskedForGsLogin", asked ? 1 : 0);
	}

	public static bool GetMapChestCollected(string contentId)
	{
		return CPlayerPrefs.GetInt("MapChest" + contentId) == 1;
	}

	public static void SetMapChestCollected(string contentId, bool collected)
	{
		CPlayerPrefs.SetInt("MapChest" + contentId, collected ? 1 : 0, CPlayerPrefs.EPriority.Important);
	}

	public static bool GetMapDailyHasShownFirstTime()
	{
		return CPlayerPrefs.GetInt("MapDailyShownFirstTime") == 1;
	}

	public static void SetMapDailyHasShownFirstTime(bool shown)
	{
		CPlayerPrefs.SetInt("MapDailyShownFirstTime", shown ? 1 : 0);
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
		// If the string does not parse, because nothing is saved or the text is not a number, the
		// result is MinValue. Parsed ticks are marked Utc to match how SetDateTime writes them.
		return long.TryParse(CPlayerPrefs.GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out ticks) ? new DateTime(ticks, DateTimeKind.Utc) : DateTime.MinValue;
	}

	public static void SetDateTime(string key, DateTime time, CPlayerPrefs.EPriority priority = CPlayerPrefs.EPriority.Normal)
	{
		// The time is turned into UTC before its ticks are taken, so a local time reads back as
		// the same moment in UTC. The priority defaults to Normal.
		CPlayerPrefs.SetString(key, time.ToUniversalTime().Ticks.ToString(CultureInfo.InvariantCulture), priority);
	}
	#endregion
}
