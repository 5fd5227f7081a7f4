using System;
using Data;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the shipped achievements, lets the in-game ones hear each game and the equipment ones
/// count again after a sign-in, and tells when an achievement reaches a target.
/// </summary>
public class AchievementManager : MonoSingleton<AchievementManager>
{
	public Action<Achievement> onAchievementCompleted;

	private Achievement[] achievements = new Achievement[0];

	public Achievement[] Achievements { get { return achievements; } }

	protected override void Awake()
	{
		base.Awake();
		if (!KeepForRun())
		{
			return;
		}

		achievements = DataStorage.LoadFile<AchievementList>().Achievements;
		foreach (Achievement achievement in Achievements)
		{
			achievement.onTargetReached += OnTargetReached;
			achievement.Setup();
		}
		MonoSingleton<FacebookLoginHandler>.Instance.onLoginProcessCompleted += OnLoginProcessCompleted;
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		if (MonoSingleton<FacebookLoginHandler>.Instance != null)
		{
			MonoSingleton<FacebookLoginHandler>.Instance.onLoginProcessCompleted -= OnLoginProcessCompleted;
		}
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (scene.name == EScene.Game.ToString())
		{
			StartCoroutine(HearGame());
		}
	}

	/// <summary>
	/// Once the scene's level controller is there, the in-game achievements hear its games.
	/// </summary>
	private System.Collections.IEnumerator HearGame()
	{
		yield return null;
		LevelController levelController = MonoSingleton<LevelController>.Instance;
		levelController.onLevelLoaded += () => ForEachIngame(a => a.StartGame());
		levelController.onLevelRestarted += () => ForEachIngame(a => { a.EndGame(); a.StartGame(); });
		levelController.onLevelUnloaded += () => ForEachIngame(a => a.EndGame());
	}

	private void ForEachIngame(Action<AchievementIngame> action)
	{
		foreach (Achievement achievement in Achievements)
		{
			if (achievement is AchievementIngame)
			{
				action((AchievementIngame)achievement);
			}
		}
	}

	/// <summary>
	/// A sign-in unlocks the login reward, so the equipment achievements count again.
	/// </summary>
	private void OnLoginProcessCompleted(bool success)
	{
		foreach (Achievement achievement in Achievements)
		{
			if (achievement is AchievementEquipment)
			{
				achievement.Setup();
			}
		}
	}

	private void OnTargetReached(Achievement achievement)
	{
		if (onAchievementCompleted != null)
		{
			onAchievementCompleted(achievement);
		}
		if (GameServices.IsPlayerAuthenticated)
		{
			GameServices.GetAchievements();
		}
	}
}
