// Plain stand-in for the platform's game services (achievements): signing in succeeds only when
// the player is asked, not silently; it keeps the achievement progress it is sent and the times
// its achievements screen was opened. It calls no address.
using System.Collections.Generic;

namespace Services
{
	public static class GameServicesPlatform
	{
		public static bool IsAuthenticated { get; private set; }
		public static Dictionary<string, float> Progress { get; } = new Dictionary<string, float>();
		public static int AchievementScreensShown { get; private set; }

		/// <summary>
		/// True when the player is signed in; a silent attempt asks nothing and fails.
		/// </summary>
		public static bool Authenticate(bool silently)
		{
			IsAuthenticated = IsAuthenticated || !silently;
			return IsAuthenticated;
		}

		public static void ReportProgress(string achievementId, float progress)
		{
			if (IsAuthenticated) Progress[achievementId] = progress;
		}

		public static void ShowAchievements()
		{
			if (IsAuthenticated) AchievementScreensShown++;
		}

		public static void Reset()
		{
			IsAuthenticated = false;
			Progress.Clear();
		}
	}
}
