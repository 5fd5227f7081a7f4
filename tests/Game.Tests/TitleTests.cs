/*
 * Starts the game through Program.Main, in a release or a debug build, then drives the title
 * screen by clicking its buttons and stepping frames. The map test taps once before the intro has
 * played and once after it, and checks the forms, the camera and the sound that follow. The debug
 * test unlocks and then clears progress with the developer buttons.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Tapping to start after the intro opens the map and the currency bar; the
/// developer buttons work in a debug build only.
/// </summary>
public class TitleTests
{
	public TitleTests()
	{
		Scene.Clear();
	}

	private static void Start(bool debugBuild)
	{
		// The flag is set before Main runs, so the title sees it when it decides whether to show
		// the developer buttons.
		Debug.isDebugBuild = debugBuild;
		Assert.Equal(0, Program.Main());
	}

	[Fact]
	public void TapToStartAfterTheIntroOpensTheMap()
	{
		Start(false);
		UIForm overlay = MainScene.Forms[1], map = MainScene.Forms[2], bar = MainScene.Forms[3];
		UIStartWorld world = Object.FindObjectOfType<UIStartWorld>();

		MainScene.TapToStart.Click();
		Assert.True(MainScene.Title.IsInputEnabled);
		// A tap before the intro has played hides the overlay but leaves the title taking input
		// and the map hidden.
		Assert.False(overlay.gameObject.activeSelf);

		// Waits up to 100 frames for the intro, then shows the title again so that a second tap
		// can act.
		Assert.True(EngineLoop.RunUntil(() => world.HasIntroPlayed, 0.05F, 100));
		MainScene.Title.SetVisibility(true);
		EngineLoop.Run(20, 0.05F);
		Assert.True(MainScene.Title.IsInputEnabled && !map.gameObject.activeSelf);
		MainScene.TapToStart.Click();
		Assert.True(overlay.IsVisible);
		Assert.False(MainScene.TapToStart.GetComponentInChildren<UnityEngine.UI.Text>().enabled);
		// The accepted tap shows the overlay, hides the tap text and starts the title's animation.
		Assert.True(MainScene.Title.IsAnimating());

		EngineLoop.Run(40, 0.05F);
		Assert.False(MainScene.Title.gameObject.activeSelf);
		Assert.False(overlay.gameObject.activeSelf);
		Assert.True(map.IsInputEnabled && map.gameObject.activeSelf);
		Assert.True(bar.IsInputEnabled);
		Assert.Equal("500", bar.transform.Find("Coins").GetComponent<UnityEngine.UI.Text>().text);
		Assert.True(world == null);
		// Once on the map, the camera renders layer 5 only; 1 << 5 is 32.
		Assert.Equal(1 << 5, Camera.main.cullingMask);
		Assert.Contains("UIButton", MainScene.Sfx.Played);
	}

	[Fact]
	public void DeveloperButtonsUnlockAndClearInADebugBuild()
	{
		Start(true);
		Assert.True(MainScene.DevUnlock.gameObject.activeSelf);
		// World 2 starts locked; DevUnlock opens it, its first level and equipment 11.
		Assert.False(DataStorage.Worlds.Get(2).IsUnlocked);

		MainScene.DevUnlock.Click();
		Assert.True(DataStorage.Worlds.Get(2).IsUnlocked);
		Assert.True(DataStorage.Worlds.Get(2).GetAt(1).IsUnlocked);
		Assert.True(Prefs.GetEquipmentUnlocked(11, false));

		MainScene.DevClear.Click();
		Assert.False(DataStorage.Worlds.Get(2).IsUnlocked);
		Assert.False(Prefs.GetEquipmentUnlocked(11, false));
		// DevClear relocks them and resets the saved language to Unknown.
		Assert.Equal(ELanguage.Unknown, Prefs.GetLanguage());
	}
}
