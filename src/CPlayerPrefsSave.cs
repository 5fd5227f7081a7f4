using UnityEngine;

/// <summary>
/// Turns the writing of each saved change on and off; turning it back on writes what was held.
/// </summary>
public static class CPlayerPrefsSave
{
	public static bool IsAutoSave { get; private set; } = true;

	public static void SetAutoSave(bool autoSave)
	{
		IsAutoSave = autoSave;
		if (autoSave)
		{
			PlayerPrefs.Save();
		}
	}
}
