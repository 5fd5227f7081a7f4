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
	[SerializeField, Header("Endless")]
	private LevelGenerator _levelGenerator;

	/// <summary>
	/// The level to play on the next Game scene.
	/// </summary>
	private static LevelInfo chosen;

	private LevelInfo currentInfo;
	private Level currentLevel;
	private float progress;
	private EPlayState playState = EPlayState.Stop;
	private int generatedWaves;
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
		if (currentInfo.GameMode is GMEndless && _levelGenerator != null)
		{
			Generate();
		}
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
	/// An endless level's waves are built by the level generator from the patterns of the levels
	/// that its collections name; a selection of units that could not all be killed is fixed with
	/// an exploding unit when the generator may, and otherwise refused. Each time its waves run
	/// out, harder ones follow.
	/// </summary>
	private void Generate()
	{
		GMEndless mode = (GMEndless)currentInfo.GameMode;
		_levelGenerator.Patterns = mode.Patterns;
		_levelGenerator.UseLayerTypes = mode.UseLayerTypes;
		if (!_levelGenerator.VerifyUnitSelection())
		{
			if (!_levelGenerator.AutoFixInvulnerableUnits)
			{
				Debug.LogWarning("The level generator's units cannot all be killed; the level is not generated.");
				return;
			}
			int[] selected = _levelGenerator.SelectedUnits;
			ArrayUtility.Add(ref selected, GetExplodingUnitId() + 1);
			_levelGenerator.SelectedUnits = selected;
		}

		_levelGenerator.GetPatternsFromSettings();
		_levelGenerator.GenerateLevel(currentLevel, currentInfo, 0F);
		_waveLoader.onWavesDepleted += () =>
		{
			generatedWaves += _levelGenerator.WaveCount;
			_levelGenerator.GenerateLevel(currentLevel, currentInfo, Mathf.Clamp01(generatedWaves / (float)mode.WavesUntilHardestDifficulty));
			StartCoroutine(_waveLoader.Prepare(currentLevel.WaveLayers));
		};
	}

	private static int GetExplodingUnitId()
	{
		for (int id = 0; id < DataStorage.Units.Count; id++)
		{
			if (Array.Exists(DataStorage.Units.Get(id).Behaviour.Abilities, ability => ability is AbilityExplode))
			{
				return id;
			}
		}
		return -1;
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
