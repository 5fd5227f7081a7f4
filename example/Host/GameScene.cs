using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Game scene: the camera, the managers, the level controller with the wave loader, the
/// player's loader and the level generator, the game, the weapon and outfit prefabs, and the
/// level's forms: the HUD, the countdown, the objective notifications, the blink, the consumables,
/// the game-mode panels, pause, revive and the end of the level, the currency bar and the shops.
/// </summary>
public static class GameScene
{
	public static WaveLoader Waves { get; private set; }
	public static PostPlayerObject Player { get; private set; }
	public static LevelGenerator Generator { get; private set; }
	public static UIFormGame Hud { get; private set; }
	public static UIFormPause Pause { get; private set; }
	public static UIFormRevive Revive { get; private set; }
	public static UIFormEndGame EndGame { get; private set; }

	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0F, 0F, -10F);
		camera.AddComponent<Camera>().orthographicSize = 7F;
		new GameObject("UIManager").AddComponent<UIManager>();
		MainScene.BuildAudio();
		ShopScene.BuildManagers();
		new GameObject("PostLoader").AddComponent<PostLoader>();
		Resources.Add("Weapons/Axe", new GameObject("Axe"));
		Resources.Add("Outfits/Viking", Outfit("Viking"));
		Resources.Add("Outfits/Pirate", Outfit("Pirate"));

		GameObject level = new GameObject("LevelController");
		level.SetActive(false);
		LevelController controller = level.AddComponent<LevelController>();
		Waves = BuildWaveLoader();
		GameObject playerLoader = new GameObject("PlayerLoader");
		ObjectLoader loader = playerLoader.AddComponent<ObjectLoader>();
		GameObject player = new GameObject("Player");
		player.transform.SetParent(playerLoader.transform, false);
		player.transform.position = new Vector3(-7F, 0F, 0F);
		Player = player.AddComponent<PostPlayerObject>();
		Loader.Set(Player, "_defaultUnitId", 0);
		Loader.Set(controller, "_waveLoader", Waves);
		Loader.Set(controller, "_loaders", new[] { loader });
		GameObject generator = new GameObject("LevelGenerator");
		generator.SetActive(false);
		Generator = generator.AddComponent<LevelGenerator>();
		Generator.WaveCount = 3;
		Generator.SelectedUnits = new[] { 2, 3, 4 };
		Generator.AutoFixInvulnerableUnits = true;
		Loader.Set(controller, "_levelGenerator", Generator);
		level.SetActive(true);
		generator.SetActive(true);
		new GameObject("Game").AddComponent<Game>();

		GameObject canvas = Loader.Create("Canvas");
		canvas.AddComponent<Canvas>();
		UIForm[] forms = HudScene.BuildForms(canvas);
		Hud = (UIFormGame)forms[0];
		UIFormBase bar = MainScene.BuildBar(canvas);
		foreach (UIForm form in ShopScene.BuildForms(canvas)) form.gameObject.SetActive(true);
		Pause = EndScene.BuildPause(canvas);
		Revive = EndScene.BuildRevive(canvas);
		EndGame = EndScene.BuildEndGame(canvas);
		foreach (UIForm form in forms) form.gameObject.SetActive(true);
		UIForm notification = AchievementScene.BuildNotification(canvas);
		foreach (UIForm form in new UIForm[] { bar, Pause, Revive, EndGame, notification }) form.gameObject.SetActive(true);
		canvas.SetActive(true);
	}

	/// <summary>
	/// The wave loader, with the spawn point and the start triggers at the right of the lanes.
	/// </summary>
	private static WaveLoader BuildWaveLoader()
	{
		GameObject go = new GameObject("WaveLoader");
		go.SetActive(false);
		WaveLoader waves = go.AddComponent<WaveLoader>();
		Loader.Set(waves, "spawnTransform", Point("Spawn", go, 10F));
		Loader.Set(waves, "startTriggerTransform", Point("StartTrigger", go, 9F));
		Transform late = Point("LateStartTrigger", go, 9F);
		late.gameObject.AddComponent<Collider2D>();
		Loader.Set(waves, "lateStartTriggerTransform", late);
		go.SetActive(true);
		return waves;
	}

	private static Transform Point(string name, GameObject parent, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.transform.position = new Vector3(x, 0F, 0F);
		return go.transform;
	}

	private static GameObject Outfit(string skin)
	{
		GameObject go = new GameObject(skin);
		go.SetActive(false);
		Loader.Set(go.AddComponent<EIOutfit>(), "_skin", skin);
		return go;
	}
}
