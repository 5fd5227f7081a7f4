using UnityEngine;

/// <summary>
/// The game's saved settings over PlayerPrefs: a change is written at once when it is important
/// or while auto save is on (see CPlayerPrefsSave), else with the next save.
/// </summary>
public static class CPlayerPrefs
{
	public enum EPriority : byte
	{
		Normal = 0,
		Important = 1
	}

	public static int GetInt(string key, int defaultValue = 0)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	public static void SetInt(string key, int value, EPriority priority = EPriority.Normal)
	{
		PlayerPrefs.SetInt(key, value);
		Saved(priority);
	}

	public static string GetString(string key, string defaultValue = "")
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public static void SetString(string key, string value, EPriority priority = EPriority.Normal)
	{
		PlayerPrefs.SetString(key, value);
		Saved(priority);
	}

	public static void DeleteAll()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.Save();
	}

	private static void Saved(EPriority priority)
	{
		if (priority == EPriority.Important || CPlayerPrefsSave.IsAutoSave)
		{
			PlayerPrefs.Save();
		}
	}
}
