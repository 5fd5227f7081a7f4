/// <summary>
/// The player's saved progress and settings, kept through CPlayerPrefs.
/// </summary>
public static class Prefs
{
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
	#endregion
}
