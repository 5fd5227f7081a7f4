using System;
using Services;

/// <summary>
/// The platform's game services: the player signs in, and the achievements' progress is reported
/// to them and shown on their screen.
/// </summary>
public static class GameServices
{
	/// <summary>
	/// Whether a sign-in succeeded, and a message when it did not.
	/// </summary>
	public static event Action<bool, string> onAuthenticated;

	public static bool IsPlayerAuthenticated { get { return GameServicesPlatform.IsAuthenticated; } }

	public static void Login()
	{
		Authenticate(false);
	}

	/// <summary>
	/// Signs in without asking the player, which only a remembered sign-in allows.
	/// </summary>
	public static void LoginSilently()
	{
		Authenticate(true);
	}

	public static void ShowAchievements()
	{
		GameServicesPlatform.ShowAchievements();
	}

	/// <summary>
	/// Reports each achievement's progress to the services.
	/// </summary>
	public static void GetAchievements()
	{
		AchievementManager manager = MonoSingleton<AchievementManager>.Instance;
		if (manager == null)
		{
			return;
		}
		foreach (Data.Achievement achievement in manager.Achievements)
		{
			GameServicesPlatform.ReportProgress(achievement.Id.ToString(), achievement.IsCompleted ? 1F : achievement.GetNormalizedValue());
		}
	}

	private static void Authenticate(bool silently)
	{
		bool success = GameServicesPlatform.Authenticate(silently);
		Prefs.SetIsLoggedInToGameService(success);
		if (onAuthenticated != null)
		{
			onAuthenticated(success, success ? string.Empty : "Not signed in");
		}
	}
}
