/*
 * Steps the engine without a player: it builds each scene's objects as the scene loads, loads
 * Start, then runs up to 1800 frames of 1/30 s, printing loading text, progress in tens of percent
 * and the visibility of Main's four forms. It returns 0 once the loading screen is gone and the
 * title takes input, or 1 if the frames run out.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Does Unity's part: loads the Start scene, builds each scene's objects when it loads, runs
/// frames, and prints what the player sees change until the title screen shows; then the
/// application quits, which the scripts hear.
/// </summary>
public static class Program
{
	private const float FrameTime = 1F / 30F;

	public static int Main()
	{
		// Removing the handler before adding it keeps a second call from registering it twice.
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.LoadScene("Start");

		string text = null;
		int shownProgress = -1;
		bool[] shown = new bool[4];
		for (int frame = 0; frame < 30 * 60; frame++)
		{
			EngineLoop.Run(1, FrameTime);

			if (StartScene.LoadingScreen != null)
			{
				if (StartScene.LoadingText.text != text)
				{
					text = StartScene.LoadingText.text;
					Console.WriteLine("Loading screen: " + text);
				}
				// Width 365 counts as full; a bar 200 wide gives 200 / 365 * 10 = 5.48, which
				// floors to 5 and prints 50 %.
				int progress = Mathf.FloorToInt(StartScene.ProgressBar.rectTransform.sizeDelta.x / 365F * 10F) * 10;
				if (progress != shownProgress)
				{
					shownProgress = progress;
					Console.WriteLine("  progress " + progress + " %");
				}
			}
			else if (text != null)
			{
				text = null;
				Console.WriteLine("Loading screen hidden");
			}

			if (MainScene.Forms == null)
				continue;
			// shown has four entries, one for each form MainScene puts in Forms.
			for (int i = 0; i < shown.Length; i++)
			{
				UIForm form = MainScene.Forms[i];
				bool visible = form != null && form.gameObject.activeSelf;
				if (visible != shown[i])
				{
					shown[i] = visible;
					Console.WriteLine(form.GetType().Name + (visible ? " shows" : " hides"));
				}
			}
			// text is null only once the loading screen is gone, so the title is reported only
			// after loading.
			if (text == null && MainScene.Title.IsInputEnabled)
			{
				Console.WriteLine("Title screen: " + MainScene.TapToStart.text);
				Application.Quit();
				return 0;
			}
		}

		Console.WriteLine("The title screen did not show.");
		return 1;
	}

	private static void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		Console.WriteLine("Scene " + scene.name + " loaded");
		if (scene.name == "Start") StartScene.Build();
		else if (scene.name == "Main") MainScene.Build();
		else if (scene.name == "Game") GameScene.Build();
	}
}
