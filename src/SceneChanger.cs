using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the game's scenes and reports the progress. In the Start scene it loads the language,
/// waits for the file history, then opens Main; when a load is done the loading screen hides.
/// </summary>
public class SceneChanger : MonoSingleton<SceneChanger>
{
	#region Properties
	public EScene Current { get; private set; }
	public EScene PreviousScene { get; private set; }
	public bool IsLoading { get; private set; }

	/// <summary>
	/// Of the current load, from 0 to 1; 1 when no load runs.
	/// </summary>
	public float Progress { get; private set; }
	#endregion


	#region Methods
	protected override void Awake()
	{
		base.Awake();
		if (!KeepForRun())
		{
			return;
		}

		Current = EScene.Start;
		PreviousScene = EScene.Start;
		Progress = 1F;

		// The Start scene loads the language (see Localization's static constructor).
		Localization.Load();
	}

	private IEnumerator Start()
	{
		WebBackendFileHistory history = MonoSingleton<WebBackendFileHistory>.Instance;
		while (history != null && history.Progress < 1F)
		{
			yield return null;
		}

		ChangeTo(EScene.Main);
	}

	public void ChangeTo(EScene scene)
	{
		ChangeTo(scene, true);
	}

	/// <summary>
	/// Ignored while a load runs. Back from a level the level loading screen shows its plain
	/// loader, when asked; a level shows it with its details before it changes here.
	/// </summary>
	public void ChangeTo(EScene scene, bool showLoadingScreen)
	{
		if (IsLoading)
		{
			return;
		}

		if (showLoadingScreen && Current == EScene.Game && LoadingScreenPlay.Instance != null)
		{
			LoadingScreenPlay.Instance.Show();
		}
		StartCoroutine(Load(scene));
	}

	private IEnumerator Load(EScene scene)
	{
		IsLoading = true;
		PreviousScene = Current;
		Current = scene;
		Progress = 0F;

		AsyncOperation operation = SceneManager.LoadSceneAsync(scene.ToString());
		while (!operation.isDone)
		{
			Progress = operation.progress;
			yield return null;
		}

		// The title screen loads its start world before the loading screen goes.
		UIFormMain main = MonoSingleton<UIManager>.Instance != null ? MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>() : null;
		if (main != null)
		{
			yield return StartCoroutine(main.Setup());
		}

		Progress = 1F;
		IsLoading = false;

		if (LoadingScreenStart.Instance != null)
		{
			LoadingScreenStart.Instance.Hide();
		}
		if (LoadingScreenPlay.Instance != null)
		{
			LoadingScreenPlay.Instance.Hide();
		}
	}
	#endregion
}
