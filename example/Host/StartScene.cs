/*
 * Builds the Start scene's objects in code. Build makes the scene changer, the start loading
 * screen, the file history, ads, analytics and the social services, and ends with the level
 * loading screen. Each screen is put together from child objects made with Loader.Create, and
 * Loader.Set fills its components' named fields with them. The static properties hand the built
 * screens, the start screen's text and its progress bar to other code once their builder has run.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The Start scene: the scene changer, the start loading screen, the file history, and the services
/// that stay for the run: ads, analytics and the social ones.
/// </summary>
public static class StartScene
{
	public static LoadingScreenStart LoadingScreen { get; private set; }
	public static Text LoadingText { get; private set; }
	public static Image ProgressBar { get; private set; }

	public static void Build()
	{
		GameObject changer = new GameObject("SceneChanger");
		// The object stays inactive while SceneChanger is added, so the component's Awake waits
		// until the SetActive(true) below.
		changer.SetActive(false);
		changer.AddComponent<SceneChanger>();
		changer.SetActive(true);
		BuildLoadingScreen();
		new GameObject("WebBackendFileHistory").AddComponent<WebBackendFileHistory>();
		new GameObject("AdsManager").AddComponent<AdsManager>();
		new GameObject("Analytics").AddComponent<Analytics>();
		SocialScene.BuildServices();
		BuildPlayLoadingScreen();
	}

	/// <summary>
	/// The loading screen with its particles, on a canvas that the screen keeps across scenes.
	/// </summary>
	public static void BuildLoadingScreen()
	{
		GameObject canvas = Loader.Create("LoadingCanvas");
		canvas.AddComponent<Canvas>();
		GameObject particles = Loader.Create("UIParticles", canvas);
		UIParticles effects = particles.AddComponent<UIParticles>();
		// Element makes one child of particles for each effect, each with its own ParticleSystem,
		// and the two go into UIParticles' named fields.
		Loader.Set(effects, "_bubbles", Element("Bubbles", particles));
		Loader.Set(effects, "_flame", Element("Flame", particles));
		particles.SetActive(true);
		GameObject screen = Loader.Create("LoadingScreenStart", canvas);
		LoadingScreen = screen.AddComponent<LoadingScreenStart>();
		// The CanvasGroup sits on the screen object itself, so it covers the bar, flame and text
		// made under it below.
		Loader.Set(LoadingScreen, "group", screen.AddComponent<CanvasGroup>());
		ProgressBar = Loader.Create("Progress", screen).AddComponent<Image>();
		ProgressBar.gameObject.SetActive(true);
		Loader.Set(LoadingScreen, "progress", ProgressBar);
		GameObject flame = Loader.Create("FlameBar", screen);
		UIRawImageFitter fitter = flame.AddComponent<UIRawImageFitter>();
		Loader.Set(fitter, "_image", flame.AddComponent<RawImage>());
		flame.SetActive(true);
		Loader.Set(LoadingScreen, "fitter", fitter);
		// The text is kept in the static property as well as set on the screen; a
		// ContentSizeFitter on the same object sizes it to its text.
		LoadingText = Loader.Text("Text", screen);
		Loader.Set(LoadingScreen, "text", LoadingText);
		Loader.Set(LoadingScreen, "textFitter", LoadingText.gameObject.AddComponent<ContentSizeFitter>());
		Loader.Set(LoadingScreen, "loadingTextKey", "LOADING");
		Loader.Set(LoadingScreen, "downloadingTextKey", "DOWNLOADING");
		screen.SetActive(true);
		canvas.SetActive(true);
	}

	public static LoadingScreenPlay PlayLoadingScreen { get; private set; }

	/// <summary>
	/// The level loading screen, kept for the run on a canvas of its own: the level's world and
	/// number, its objectives, the icons of its units, its leaderboard, and the bars; or the plain
	/// loader.
	/// </summary>
	private static void BuildPlayLoadingScreen()
	{
		GameObject canvas = Loader.Create("PlayLoadingCanvas");
		canvas.AddComponent<Canvas>();
		GameObject go = Loader.Create("LoadingScreenPlay", canvas);
		LoadingScreenPlay screen = go.AddComponent<LoadingScreenPlay>();
		Loader.Set(screen, "group", go.AddComponent<CanvasGroup>());
		GameObject play = Loader.Create("Play", go);
		// Play and Simple are the two loaders the screen holds; only Play is switched on below,
		// and its number, world, objectives, units and leaderboard all go under it.
		Loader.Set(screen, "playLoader", play);
		Loader.Set(screen, "simpleLoader", Loader.Create("Simple", go));
		Loader.Set(screen, "levelNumber", Loader.Text("Number", play));
		Loader.Set(screen, "levelName", Loader.Text("World", play));
		GameObject background = Loader.Create("Background", go);
		Loader.Set(screen, "backgroundGroup", background.AddComponent<CanvasGroup>());
		// Three objective slots, built by HudScene.LargeObjective with the indices 0, 1 and 2
		// under the play panel.
		UILargeObjective[] objectives = new UILargeObjective[3];
		for (int i = 0; i < objectives.Length; i++) objectives[i] = HudScene.LargeObjective(play, i);
		Loader.Set(screen, "objectives", objectives);
		HudScene.Units(screen, play);
		Loader.Set(screen, "leaderboardContent", SocialScene.Leaderboard(play));
		Image bar = Loader.Create("Progress", go).AddComponent<Image>();
		bar.gameObject.SetActive(true);
		Loader.Set(screen, "progress", bar);
		// The simple loader gets its own bar and flame fitter, apart from the Image set as
		// progress above.
		Image simple = Loader.Create("SimpleProgress", go).AddComponent<Image>();
		simple.gameObject.SetActive(true);
		Loader.Set(screen, "simpleProgress", simple);
		GameObject flame = Loader.Create("Flame", go);
		UIRawImageFitter fitter = flame.AddComponent<UIRawImageFitter>();
		Loader.Set(fitter, "_image", flame.AddComponent<RawImage>());
		flame.SetActive(true);
		Loader.Set(screen, "simpleFitter", fitter);
		// Play, the screen and the canvas are switched on only after every field above is set.
		play.SetActive(true);
		go.SetActive(true);
		canvas.SetActive(true);
		// The property is set last, so it stays null until the whole screen is built.
		PlayLoadingScreen = screen;
	}

	private static UIParticles.Element Element(string name, GameObject parent)
	{
		GameObject go = Loader.Create(name, parent);
		UIParticles.Element element = new UIParticles.Element();
		Loader.Set(element, "_root", go);
		Loader.Set(element, "_particles", go.AddComponent<ParticleSystem>());
		return element;
	}
}
