using UnityEngine;

/// <summary>
/// Helpers for the waves: where the lanes start, and the options a level's waves run with.
/// </summary>
public static class WaveUtility
{
	/// <summary>
	/// The spawn point of the first lane: at the start position from the bottom, or lower by half
	/// the lanes' height when the lanes are centred.
	/// </summary>
	public static Vector3 GetSpawnPosition(Vector3 spawnPosition, float yStart, float yDistance, ELaneSpawnPosition lanePosition, int laneCount)
	{
		float y = lanePosition == ELaneSpawnPosition.Center ? yStart - (laneCount - 1) * yDistance * 0.5F : yStart;
		return new Vector3(spawnPosition.x, y, spawnPosition.z);
	}

	/// <summary>
	/// The first option of the type, if any.
	/// </summary>
	public static bool TryGetWaveOption<T>(Data.WaveOption[] options, out T option) where T : Data.WaveOption
	{
		for (int i = 0; i < options.Length; i++)
		{
			if (options[i] is T)
			{
				option = (T)options[i];
				return true;
			}
		}
		option = null;
		return false;
	}
}
