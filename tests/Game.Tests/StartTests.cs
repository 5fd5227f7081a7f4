/*
 * Runs the whole start path through Program.Main and checks where it ends up, then builds the
 * Start scene by hand to watch the loading screen in 0.03 s frames until Main takes over. The
 * constructor clears Debug.isDebugBuild so that the developer unlock button stays hidden.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The start command loads the Start scene, shows the loading progress and downloads, and opens
/// Main with the title screen; tapping to start opens the map.
/// </summary>
public class StartTests
{
	public StartTests()
	{
		Scene.Clear();
		Debug.isDebugBuild = false;
	}

	[Fact]
	public void StartCommandLoadsAndShowsTheTitle()
	{
		// Zero is the exit code expected from a start that succeeds.
		Assert.Equal(0, Program.Main());

		Assert.Null(LoadingScreenStart.Instance);
		Assert.Equal(EScene.Main, SceneChanger.Instance.Current);
		Assert.True(MainScene.Title.IsVisible);
		Assert.Equal("Tap to start", MainScene.TapToStart.text);
		// Finishing the downloads leaves offers.txt in the download history folder.
		Assert.True(File.Exists(Path.Combine(WebBackendFileHistory.Folder, "offers.txt")));
		Assert.False(MainScene.DevUnlock.gameObject.activeSelf);
	}

	[Fact]
	public void LoadingScreenShowsDownloadsAndARisingBar()
	{
		StartScene.Build();
		EngineLoop.Run(1, 0.03F);
		LoadingScreenStart screen = StartScene.LoadingScreen;
		StartScene.BuildLoadingScreen();
		EngineLoop.Run(1, 0.03F);
		// Building the loading screen a second time keeps the first instance as the only one.
		Assert.Same(screen, LoadingScreenStart.Instance);
		Assert.Single(Object.FindObjectsOfType<LoadingScreenStart>());

		List<string> texts = new List<string>();
		float bar = 0F;
		bool flame = false;
		// Each frame records new texts in the order they first appear, requires the bar's width
		// never to shrink, and ORs in whether the flame was playing.
		while (SceneChanger.Instance.Current == EScene.Start)
		{
			if (!texts.Contains(screen.GetComponentInChildren<UnityEngine.UI.Text>().text)) texts.Add(screen.GetComponentInChildren<UnityEngine.UI.Text>().text);
			float width = screen.GetComponentInChildren<UnityEngine.UI.Image>().rectTransform.sizeDelta.x;
			Assert.True(width >= bar);
			bar = width;
			flame |= UIParticles.Instance.Flame.IsPlaying;
			EngineLoop.Run(1, 0.03F);
		}
		Assert.Equal(new[] { "Downloading (2 / 3)", "Downloading (3 / 3)", "Loading" }, texts);
		// The bar must pass half of 365 wide, and the download progress must reach 1.
		Assert.True(bar > 0.5F * 365F);
		Assert.Equal(1F, WebBackendFileHistory.Instance.Progress);
		Assert.True(flame);
		// After the scene change, the loading screen has 200 frames to remove itself.
		Assert.True(EngineLoop.RunUntil(() => LoadingScreenStart.Instance == null, 0.03F, 200));
	}
}
