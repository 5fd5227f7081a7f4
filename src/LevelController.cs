using System;
using System.Collections;
using Data;
using UnityEngine;

/// <summary>
/// Runs the chosen level on the Game scene: loads its data, its waves and the player, reports the
/// progress of that, passes the play state on to the loaders and their pausable objects, and
/// updates the waves while play goes on.
/// </summary>
public class LevelController : MonoSingleton<LevelController>
{
	#region Fields
	public Action onLevelLoaded;
	public Action onLevelRestarted;
	public Action<int> onLevelRestartedFrom;
	public Action onLevelUnloaded;

	[SerializeField, Header("Loaders")]
	private WaveLoader _waveLoader;
	[SerializeField]
	private ObjectLoader[] _loaders = new ObjectLoader[0];

	/// <summary>
	/// The level to play on the next Game scene.
	/// </summary>
	private static LevelInfo chosen;

	private LevelInfo currentInfo;
	private Level currentLevel;
	private float progress;
	private EPlayState playState = EPlayState.Stop;
	#endregion


	#region Properties
	public LevelInfo CurrentInfo { get { return currentInfo; } }
	public Level CurrentLevel { get { return currentLevel; } }
	public WaveLoader WaveLoader { get { return _waveLoader; } }
	public EPlayState PlayState { get { return playState; } }

	/// <summary>
	/// Of the level's loading, from 0 to 1.
	/// </summary>
	public float Progress { get { return progress; } }

	/// <summary>
	/// The level played last in this run, or null.
	/// </summary>
	public static LevelInfo LastPlayed { get { return chosen; } }
	#endregion


	#region Methods
	/// <summary>
	/// Shows the level's loading screen and changes to the Game scene, which plays it.
	/// </summary>
	public static void Play(LevelInfo info)
	{
		chosen = info;
		LoadingScreenPlay.Instance.Show(info, DataStorage.GetLevel(info.LevelId));
		MonoSingleton<SceneChanger>.Instance.ChangeTo(EScene.Game);
	}

	private IEnumerator Start()
	{
		currentInfo = chosen;
		currentLevel = DataStorage.GetLevel(currentInfo.LevelId);
		currentInfo.LoadObjectives();
		SetPlayState(EPlayState.Paused);

		yield return StartCoroutine(_waveLoader.Prepare(currentInfo.Waves, currentLevel.WaveLayers));
		progress = 0.5F;
		yield return StartCoroutine(MonoSingleton<PostLoader>.Instance.Setup());
		progress = 0.9F;
		yield return StartCoroutine(_waveLoader.PostSetup());
		progress = 1F;

		SetPlayState(playState);
		if (onLevelLoaded != null)
		{
			onLevelLoaded();
		}
	}

	private void Update()
	{
		_waveLoader.DoUpdate(Time.deltaTime * GameTime.TimeScale);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (currentInfo != null)
		{
			if (onLevelUnloaded != null)
			{
				onLevelUnloaded();
			}
			currentInfo.UnloadObjectives(true);
		}
	}

	/// <summary>
	/// Passes the state on to the loaders and the objects under them; game time runs while the
	/// level plays.
	/// </summary>
	public void SetPlayState(EPlayState state)
	{
		playState = state;
		GameTime.PlayState = state == EPlayState.Playing ? EPlayState.Running : state;
		_waveLoader.SetPlayState(state);
		for (int i = 0; i < _loaders.Length; i++)
		{
			_loaders[i].SetPlayState(state);
		}
	}

	/// <summary>
	/// Starts the waves over from the first, and play goes on.
	/// </summary>
	public void Restart()
	{
		_waveLoader.RestartFrom(0, true);
		SetPlayState(EPlayState.Playing);
		if (onLevelRestarted != null)
		{
			onLevelRestarted();
		}
	}

	/// <summary>
	/// Starts the waves over from the first one that is not over, and play goes on.
	/// </summary>
	public void RestartFromCurrentWave()
	{
		int index = _waveLoader.GetFirstUnfinishedWave();
		_waveLoader.RestartFrom(index);
		SetPlayState(EPlayState.Playing);
		if (onLevelRestartedFrom != null)
		{
			onLevelRestartedFrom(index);
		}
	}
	#endregion
}
