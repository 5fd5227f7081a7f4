using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a clean scene and saved settings.
/// </summary>
public static class Scene
{
	public static void Clear()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
	}
}
