using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a clean scene and saved settings, the way to the map, and taps on it.
/// </summary>
public static class Scene
{
	public static void Clear()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
		DataStorage.Worlds.LoadPrefsData();
		Services.AppStore.Paid = false;
		typeof(MapRoot).GetField("setupWorldId", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
	}

	/// <summary>
	/// Runs the start command, then taps to start once the intro has played and waits for the map.
	/// </summary>
	public static void OpenMap()
	{
		Assert.Equal(0, Program.Main());
		UIStartWorld world = Object.FindObjectOfType<UIStartWorld>();
		Assert.True(EngineLoop.RunUntil(() => world.HasIntroPlayed, 0.05F, 100));
		MainScene.TapToStart.Click();
		Assert.True(EngineLoop.RunUntil(() => MainScene.Forms[2].IsInputEnabled, 0.05F, 100));
	}

	/// <summary>
	/// The screen position of a point of the map, as the map camera sees it.
	/// </summary>
	public static Vector3 OnScreen(Vector3 point)
	{
		Transform camera = MapScene.Camera.transform;
		float pixelsPerUnit = Screen.height / (MapScene.Camera.GetComponent<Camera>().orthographicSize * 2F);
		return new Vector3((point.x - camera.position.x) * pixelsPerUnit + Screen.width / 2F, (point.y - camera.position.y) * pixelsPerUnit + Screen.height / 2F);
	}

	/// <summary>
	/// Presses the pointer at a point of the map, and releases it the next frame.
	/// </summary>
	public static void Tap(Vector3 point)
	{
		Input.SetPointer(true, OnScreen(point));
		EngineLoop.Run(1, 0.02F);
		Input.SetPointer(false, Input.mousePosition);
		EngineLoop.Run(1, 0.02F);
	}
}
