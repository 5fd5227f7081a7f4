using UnityEngine;

/// <summary>
/// Turns the writing of each saved change on and off; turning it back on writes what was held.
/// </summary>
public static class CPlayerPrefsSave
{
	private static bool isAutoSave = true;

	public static bool IsAutoSave { get { return isAutoSave; } }

	public static void SetAutoSave(bool autoSave)
	{
		isAutoSave = autoSave;
		if (autoSave)
		{
			PlayerPrefs.Save();
		}
	}
}
