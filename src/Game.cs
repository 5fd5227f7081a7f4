using System;
using Data;

/// <summary>
/// One game of a level: it counts the points and kills, offers a revive when the player dies, and
/// ends won when the last wave is cleared with the player alive, or lost when the revive is
/// declined. A won level saves its stars and points and unlocks the next level, and the next world
/// after a world's last level.
/// </summary>
public class Game : MonoSingleton<Game>
{
	public enum EState : byte
	{
		Playing = 0,
		Won = 1,
		Lost = 2
	}

	#region Fields
	/// <summary>
	/// The state before and after each change.
	/// </summary>
	public Action<EState, EState> onGameStateChanged;

	private readonly GameSessionStatistics statistics = new GameSessionStatistics();
	private EState current;
	private UnitController player;
	#endregion


	#region Properties
	public EState Current { get { return current; } }
	public GameSessionStatistics Statistics { get { return statistics; } }
	public UnitController Player { get { return player; } }
	#endregion


	#region Methods
	private void Start()
	{
		LevelController levelController = MonoSingleton<LevelController>.Instance;
		levelController.onLevelLoaded += OnLevelLoaded;
		levelController.WaveLoader.onWavesDepleted += OnWavesDepleted;
	}

	public void AddPlayer(UnitController player)
	{
		this.player = player;
	}

	/// <summary>
	/// A kill, worth the points; it is a sample for the waves' item drops.
	/// </summary>
	public void AddKill(int points)
	{
		statistics.Kills.Add(1);
		statistics.Points.Add(points);
		WaveLoader waves = MonoSingleton<LevelController>.Instance.WaveLoader;
		WaveOptionDrop drop = waves.GetOption<WaveOptionDrop>();
		if (drop != null)
		{
			drop.AddKill(waves.CurrentWaveIndex == waves.WaveCount - 1);
		}
	}

	/// <summary>
	/// The player dies: play pauses and the revive is offered.
	/// </summary>
	public void KillPlayer()
	{
		LevelController levelController = MonoSingleton<LevelController>.Instance;
		if (current != EState.Playing || levelController.PlayState != EPlayState.Playing)
		{
			return;
		}

		levelController.SetPlayState(EPlayState.Paused);
		MonoSingleton<UIManager>.Instance.GetForm<UIFormRevive>().SetVisibility(true);
	}

	/// <summary>
	/// Ends the game, won or lost, and shows the end form. An endless level ends only when the
	/// player is lost: it keeps its points and stars, and counts as won once its first goal is met.
	/// </summary>
	public void EndGame(bool success)
	{
		LevelController levelController = MonoSingleton<LevelController>.Instance;
		LevelInfo info = levelController.CurrentInfo;
		int points = statistics.Points.Value;
		bool isEndless = info.GameMode is GMEndless;
		if (isEndless)
		{
			success = info.Objectives[0].IsFulfilled();
		}
		levelController.SetPlayState(EPlayState.Stop);
		SetState(success ? EState.Won : EState.Lost);
		Prefs.SetHasPlayed(info.WorldId, info.Id);
		if (success || isEndless)
		{
			Save(info, points, success);
		}

		MonoSingleton<UIManager>.Instance.GetForm<UIFormGame>().SetVisibility(false);
		MonoSingleton<UIManager>.Instance.GetForm<UIFormEndGame>().Setup(info.Objectives, points, success);
	}

	/// <summary>
	/// Plays the level again from its first wave.
	/// </summary>
	public void Restart()
	{
		statistics.Reset();
		Objective[] objectives = MonoSingleton<LevelController>.Instance.CurrentInfo.Objectives;
		for (int i = 0; i < objectives.Length; i++)
		{
			objectives[i].ResetProgress();
		}

		SetState(EState.Playing);
		UIManager manager = MonoSingleton<UIManager>.Instance;
		manager.GetForm<UIFormEndGame>().SetVisibility(false, true);
		manager.GetForm<UIFormGame>().SetVisibility(true);
		MonoSingleton<LevelController>.Instance.Restart();
	}

	/// <summary>
	/// Plays on from the first wave that is not over, as after a revive: the offer goes.
	/// </summary>
	public void RestartFromCurrentWave()
	{
		MonoSingleton<UIManager>.Instance.GetForm<UIFormRevive>().SetVisibility(false);
		MonoSingleton<LevelController>.Instance.RestartFromCurrentWave();
	}

	private void OnLevelLoaded()
	{
		Objective[] objectives = MonoSingleton<LevelController>.Instance.CurrentInfo.Objectives;
		for (int i = 0; i < objectives.Length; i++)
		{
			objectives[i].Track(statistics);
		}
	}

	/// <summary>
	/// The last wave cleared wins the level; an endless level goes on with new waves.
	/// </summary>
	private void OnWavesDepleted()
	{
		LevelInfo info = MonoSingleton<LevelController>.Instance.CurrentInfo;
		if (current == EState.Playing && !(info.GameMode is GMEndless))
		{
			EndGame(true);
		}
	}

	private void SetState(EState state)
	{
		EState previous = current;
		current = state;
		if (onGameStateChanged != null)
		{
			onGameStateChanged(previous, state);
		}
	}

	/// <summary>
	/// Keeps the best stars (the star goals fulfilled) and points, and unlocks what comes next
	/// when the level is won.
	/// </summary>
	private static void Save(LevelInfo info, int points, bool isWon)
	{
		int stars = 0;
		for (int i = 0; i < info.Objectives.Length && i < DataStorage.Configuration.MaxStars; i++)
		{
			if (info.Objectives[i].IsFulfilled())
			{
				stars++;
			}
		}
		Prefs.SetLevelStars(info.WorldId, info.Id, Math.Max(stars, info.Stars));
		Prefs.SetLevelPoints(info.WorldId, info.Id, Math.Max(points, info.Points));
		if (isWon)
		{
			UnlockNext(info);
		}
		DataStorage.Worlds.LoadPrefsData();

		if (MonoSingleton<Leaderboard>.Instance != null)
		{
			MonoSingleton<Leaderboard>.Instance.MarkAsDirty(info.WorldId, info.Id, Math.Max(points, info.Points));
		}
		MonoSingleton<WebBackendHandler>.Instance.SetLevelPoints(info.WorldId, info.Id, Math.Max(points, info.Points));
	}

	/// <summary>
	/// Unlocks the next level, or the next world after a world's last level.
	/// </summary>
	private static void UnlockNext(LevelInfo info)
	{
		World world = DataStorage.Worlds.Get(info.WorldId);
		LevelInfo next = null;
		for (int i = 0; i + 1 < world.Count; i++)
		{
			if (world.GetAt(i) == info)
			{
				next = world.GetAt(i + 1);
			}
		}

		if (next != null)
		{
			Prefs.SetLevelUnlocked(info.WorldId, next.Id, true);
		}
		else
		{
			for (int i = 0; i + 1 < DataStorage.Worlds.Count; i++)
			{
				if (DataStorage.Worlds.GetAt(i) == world)
				{
					World nextWorld = DataStorage.Worlds.GetAt(i + 1);
					Prefs.SetWorldUnlocked(nextWorld.Id, true);
					Prefs.SetLevelUnlocked(nextWorld.Id, nextWorld.GetAt(0).Id, true);
				}
			}
		}
	}
	#endregion
}
