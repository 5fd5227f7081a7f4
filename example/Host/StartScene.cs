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
		changer.SetActive(false);
		changer.AddComponent<SceneChanger>();
		changer.SetActive(true);
		BuildLoadingScreen();
		new GameObject("WebBackendFileHistory").AddComponent<WebBackendFileHistory>();
		new GameObject("AdsManager").AddComponent<AdsManager>();
		new GameObject("Analytics").AddComponent<Analytics>();
		SocialScene.BuildServices();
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
		Loader.Set(effects, "_bubbles", Element("Bubbles", particles));
		Loader.Set(effects, "_flame", Element("Flame", particles));
		particles.SetActive(true);
		GameObject screen = Loader.Create("LoadingScreenStart", canvas);
		LoadingScreen = screen.AddComponent<LoadingScreenStart>();
		Loader.Set(LoadingScreen, "group", screen.AddComponent<CanvasGroup>());
		ProgressBar = Loader.Create("Progress", screen).AddComponent<Image>();
		ProgressBar.gameObject.SetActive(true);
		Loader.Set(LoadingScreen, "progress", ProgressBar);
		GameObject flame = Loader.Create("FlameBar", screen);
		UIRawImageFitter fitter = flame.AddComponent<UIRawImageFitter>();
		Loader.Set(fitter, "_image", flame.AddComponent<RawImage>());
		flame.SetActive(true);
		Loader.Set(LoadingScreen, "fitter", fitter);
		LoadingText = Loader.Text("Text", screen);
		Loader.Set(LoadingScreen, "text", LoadingText);
		Loader.Set(LoadingScreen, "textFitter", LoadingText.gameObject.AddComponent<ContentSizeFitter>());
		Loader.Set(LoadingScreen, "loadingTextKey", "LOADING");
		Loader.Set(LoadingScreen, "downloadingTextKey", "DOWNLOADING");
		screen.SetActive(true);
		canvas.SetActive(true);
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
