using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Main scene: the camera, the UI manager and audio, the character, the map, the title,
/// overlay, map and currency forms, the shop, the rewards, the social forms, the achievements and
/// notifications, and the start world prefab that the title loads.
/// </summary>
public static class MainScene
{
	public const int StartWorldAssetId = 5;

	public static UIFormMain Title { get; private set; }
	public static UIButton TapToStart { get; private set; }
	public static UIButton DevUnlock { get; private set; }
	public static UIButton DevClear { get; private set; }
	public static UIForm[] Forms { get; private set; }
	public static AudioSource Sfx { get; private set; }

	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		new GameObject("UIManager").AddComponent<UIManager>();
		BuildAudio();
		BuildCharacter();
		Resources.Add("UI/StartWorld", StartWorld());
		AchievementScene.BuildManagers();
		MapScene.Build();
		ShopScene.BuildManagers();

		GameObject canvas = Loader.Create("Canvas");
		canvas.AddComponent<Canvas>();
		Title = Loader.Form<UIFormMain>(canvas, true, 0.5F);
		TapToStart = Loader.Button("TapToStart", Title.gameObject, "TAP_TO_START");
		DevUnlock = Loader.Button("DevUnlock", Title.gameObject, "UNLOCK");
		DevClear = Loader.Button("DevClear", Title.gameObject, "CLEAR");
		Loader.Set(Title, "buttonTapToStart", TapToStart);
		Loader.Set(Title, "devButtonUnlock", DevUnlock);
		Loader.Set(Title, "devButtonClear", DevClear);
		Loader.Set(Title, "assetWorldId", StartWorldAssetId);

		UIFormMainOverlay overlay = Loader.Form<UIFormMainOverlay>(canvas, false, 0F);
		UIFormMap map = Loader.Form<UIFormMap>(canvas, false, 0.3F);
		Loader.Set(map, "_playerIcon", MapScene.PlayerIcon);
		UIFormBase bar = BuildBar(canvas);
		// On Main the bar also opens the achievements and the social gifts: the scene sets each
		// button's click to show its form.
		Loader.Button("Achievements", bar.gameObject, "GS_ACHIEVEMENTS").GetComponent<Button>().onClick.AddListener(() => AchievementScene.Achievements.SetVisibility(true));
		Loader.Button("Gifts", bar.gameObject, "GIFTS").GetComponent<Button>().onClick.AddListener(() => SocialScene.Gifts.SetVisibility(true));
		Forms = new UIForm[] { Title, overlay, map, bar };
		foreach (UIForm form in Forms) form.gameObject.SetActive(true);
		foreach (UIForm form in ShopScene.BuildForms(canvas)) form.gameObject.SetActive(true);
		ShopScene.BuildShopKeeper(canvas).gameObject.SetActive(true);
		foreach (UIForm form in RewardsScene.BuildForms(canvas)) form.gameObject.SetActive(true);
		foreach (UIForm form in SocialScene.BuildForms(canvas)) form.gameObject.SetActive(true);
		foreach (UIForm form in AchievementScene.BuildForms(canvas)) form.gameObject.SetActive(true);
		canvas.SetActive(true);
	}

	/// <summary>
	/// The currency bar: coins, gems and energy, and the shop and energy buttons.
	/// </summary>
	public static UIFormBase BuildBar(GameObject canvas)
	{
		UIFormBase bar = Loader.Form<UIFormBase>(canvas, false, 0.3F);
		Loader.Set(bar, "_softCurrencyText", Loader.Text("Coins", bar.gameObject));
		Loader.Set(bar, "_hardCurrencyText", Loader.Text("Gems", bar.gameObject));
		Loader.Set(bar, "_energyText", Loader.Text("EnergyCount", bar.gameObject));
		Loader.Set(bar, "_iapButton", Loader.Button("Shop", bar.gameObject, "SHOP"));
		Loader.Set(bar, "_energyButton", Loader.Button("Energy", bar.gameObject, "ENERGY"));
		Loader.Set(bar, "_ignoreOrderLookup", true);
		return bar;
	}

	/// <summary>
	/// The audio controller, with a clip for each sound, and the level music.
	/// </summary>
	public static UIAudioController BuildAudio()
	{
		GameObject go = Loader.Create("UIAudioController");
		UIAudioController controller = go.AddComponent<UIAudioController>();
		Sfx = go.AddComponent<AudioSource>();
		Loader.Set(controller, "_sfxSource", Sfx);
		Loader.Set(controller, "_ambienceSource", go.AddComponent<AudioSource>());
		AudioClip[] clips = new AudioClip[System.Enum.GetValues(typeof(EAudioClip)).Length];
		for (int i = 1; i < clips.Length; i++) clips[i] = AudioClip.Create(((EAudioClip)i).ToString(), 44100, 1, 44100, false);
		Loader.Set(controller, "_clips", clips);
		MultiStageMusicController music = go.AddComponent<MultiStageMusicController>();
		Loader.Set(music, "_musicSource", go.AddComponent<AudioSource>());
		Loader.Set(music, "_winClip", AudioClip.Create("Win", 44100, 1, 44100, false));
		Loader.Set(music, "_loseClip", AudioClip.Create("Lose", 44100, 1, 44100, false));
		Loader.Set(controller, "_multiStageMusicController", music);
		go.SetActive(true);
		return controller;
	}

	private static void BuildCharacter()
	{
		GameObject character = Loader.Create("Redbeard");
		character.AddComponent<UICharacter>();
		GameObject body = Loader.Create("Body", character);
		body.AddComponent<SpineAnimationController>();
		SpriteAttacher attacher = body.AddComponent<SpriteAttacher>();
		Loader.Set(attacher, "_target", body.AddComponent<SpriteRenderer>());
		body.SetActive(true);
		character.SetActive(true);
	}

	/// <summary>
	/// The prefab behind the title: the logo animation, which the character joins, and its sound.
	/// </summary>
	private static GameObject StartWorld()
	{
		GameObject world = Loader.Create("StartWorld");
		UIStartWorld startWorld = world.AddComponent<UIStartWorld>();
		GameObject logo = Loader.Create("Logo", world);
		Loader.Set(logo.AddComponent<SpineAnimationController>(), "_clipLength", 1.5F);
		Loader.Set(startWorld, "logoAnimation", logo.GetComponent<SpineAnimationController>());
		Loader.Set(startWorld, "audioController", world.AddComponent<AudioController>());
		Loader.Set(startWorld, "hideModifiers", new UIModifier[] { Loader.Fade(logo, 0.5F) });
		Loader.Set(startWorld, "redbeardClips", new[] { "wave", "laugh" });
		Loader.Set(startWorld, "redbeardStartTime", 0.5F);
		logo.SetActive(true);
		return world;
	}
}
