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
		foreach (System.Reflection.FieldInfo data in typeof(DataStorage).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
			data.SetValue(null, null);
		Application.systemLanguage = SystemLanguage.English;
		Services.AppStore.Paid = false;
		Services.SignIn.Logout();
		Backend.GameBackend.Reset();
		Services.GameServicesPlatform.Reset();
		Prime31.EtceteraAndroid.cancelAllNotifications();
		ResetStatic(typeof(MapRoot), "setupWorldId", 0);
		ResetStatic(typeof(MapDailyTreasure), "hasAppeared", false);
	}

	/// <summary>
	/// The game keeps its data and a few things for the run in static fields; a new test starts a
	/// new run.
	/// </summary>
	private static void ResetStatic(System.Type type, string field, object value)
	{
		type.GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, value);
	}

	/// <summary>
	/// Runs the start command, then taps to start once the intro has played and waits for the map;
	/// the daily reward that shows over it is closed unless it is kept.
	/// </summary>
	public static void OpenMap(bool keepDailyReward = false)
	{
		Assert.Equal(0, Program.Main());
		TapToStart();
		if (!keepDailyReward && RewardsScene.DailyReward.IsVisible)
		{
			EngineLoop.RunUntil(() => RewardsScene.DailyReward.IsInputEnabled, 0.05F, 40);
			RewardsScene.DailyReward.transform.Find("Close").GetComponent<UIButton>().Click();
			EngineLoop.Run(20, 0.05F);
		}
	}

	/// <summary>
	/// Taps to start once the title's intro has played, and waits for the map.
	/// </summary>
	public static void TapToStart()
	{
		UIStartWorld world = Object.FindObjectOfType<UIStartWorld>();
		Assert.True(EngineLoop.RunUntil(() => world.HasIntroPlayed, 0.05F, 100));
		MainScene.TapToStart.Click();
		Assert.True(EngineLoop.RunUntil(() => MainScene.Forms[2].IsInputEnabled, 0.05F, 100));
	}

	/// <summary>
	/// Opens the map, unless it is open, and taps the level's marker, then waits for the level to
	/// load and its countdown to set play going.
	/// </summary>
	public static void PlayLevel(int worldId, int levelId, bool mapIsOpen = false)
	{
		if (!mapIsOpen) OpenMap();
		Tap(MapScene.Root.GetLevel(worldId, levelId).transform.position);
		Assert.True(EngineLoop.RunUntil(() => GameTime.PlayState == EPlayState.Running && LevelController.Instance != null, 0.05F, 400));
	}

	/// <summary>
	/// Drags the player to the height and lets go, which throws the weapon.
	/// </summary>
	public static void ThrowAt(float y)
	{
		float pixelsPerUnit = Screen.height / (Camera.main.orthographicSize * 2F);
		Input.SetPointer(true, new Vector3(Screen.width / 2F, y * pixelsPerUnit + Screen.height / 2F));
		EngineLoop.Run(1, 0.02F);
		Input.SetPointer(false, Input.mousePosition);
		EngineLoop.Run(1, 0.02F);
	}

	/// <summary>
	/// Once the weapon is back, throws it at the height and waits for the kill.
	/// </summary>
	public static void Kill(float y)
	{
		int points = Game.Instance.Statistics.Points.Value;
		Assert.True(EngineLoop.RunUntil(() => !((PlayerControls)Game.Instance.Player.Controls).IsThrowing, 0.05F, 60));
		ThrowAt(y);
		Assert.True(EngineLoop.RunUntil(() => Game.Instance.Statistics.Points.Value > points, 0.05F, 60));
	}

	/// <summary>
	/// Plays world 1's second level, unlocked here unless the map is open, and wins it: the wave to
	/// survive runs out of time, so the wave after it repeats; all are killed, then the last wave's
	/// unit.
	/// </summary>
	public static void WinSecondLevel(bool mapIsOpen = false)
	{
		if (!mapIsOpen)
		{
			Prefs.SetLevelUnlocked(1, 2, true);
			foreach (System.Reflection.FieldInfo data in typeof(DataStorage).GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static))
				data.SetValue(null, null);
		}
		PlayLevel(1, 2, mapIsOpen);
		WaveLoader waves = GameScene.Waves;
		Assert.True(EngineLoop.RunUntil(() => waves.GetWave(1).State == WaveLoaded.EState.Running, 0.05F, 120));
		Assert.Equal(WaveLoaded.EState.PartiallyEnded, waves.GetWave(0).State);
		Assert.True(EngineLoop.RunUntil(() => Object.FindObjectsOfType<AiControls>().Length == 4, 0.05F, 60));
		foreach (float lane in new[] { -5.5F, -3.3F, -1.1F, -1.1F }) Kill(lane);
		Assert.True(EngineLoop.RunUntil(() => waves.GetWave(2).State == WaveLoaded.EState.Running, 0.05F, 100));
		Kill(1.1F);
		Assert.True(EngineLoop.RunUntil(() => Game.Instance.Current == Game.EState.Won, 0.05F, 100));
	}

	/// <summary>
	/// At the end of a won level: claims the goals' rewards, goes on to the map and taps to start.
	/// </summary>
	public static void ClaimAndGoOn()
	{
		UIFormEndGame end = GameScene.EndGame;
		Assert.True(EngineLoop.RunUntil(() => end.IsInputEnabled, 0.05F, 40));
		end.Close();
		Transform highscore = end.transform.Find("Highscore");
		Assert.True(EngineLoop.RunUntil(() => highscore.gameObject.activeSelf, 0.05F, 100));
		highscore.Find("Success").Find("Next").GetComponent<UIButtonBehaviour>().onClick.Invoke();
		Assert.True(EngineLoop.RunUntil(() => SceneChanger.Instance.Current == EScene.Main && !SceneChanger.Instance.IsLoading, 0.05F, 100));
		TapToStart();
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

	public static string TextOf(Component parent, string child)
	{
		return parent.transform.Find(child).GetComponent<UnityEngine.UI.Text>().text;
	}
}
