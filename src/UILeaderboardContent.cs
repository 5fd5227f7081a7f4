/*
 * Builds a level leaderboard from rows instantiated from a prefab under a content transform. When
 * logged in, it hides the old rows, sorts the level's entries and shows up to amountOfEntries
 * rows. The player's entry takes the last row when it is outside the top. When not logged in, it
 * shows a single row for the player. Ids of shown non-player rows collect in currentFriendIds.
 * DisposeUnusedFriends passes them to Friends, and ClearLeaderboard destroys the rows and resets
 * the ids.
 */
using UnityEngine;

public class UILeaderboardContent : MonoBehaviour
{
	[SerializeField, Header("Contents")] private RectTransform contentTransform;

	[SerializeField] private UILeaderboardPlayer leaderboardPrefab;

	[SerializeField, Header("Logged in contents")] private UILockable loggedInLockable;

	[SerializeField] private int amountOfEntries = 3;

	private long[] currentFriendIds = new long[0];

	private UILeaderboardPlayer[] leaderboardPlayers = new UILeaderboardPlayer[0];

	public void RefreshLeaderboard(Data.LevelInfo li, bool isImmediate = false)
	{
		if (MonoSingleton<Leaderboard>.Instance == null)
		{
			return;
		}
		bool isLoggedIn = MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn;
		loggedInLockable.SetLock(!isLoggedIn);
		if (isLoggedIn)
		{
			UpdateLeaderboard(li, isImmediate);
		}
		else
		{
			SetNotLoggedInLeaderboard(li);
		}
	}

	private void UpdateLeaderboard(Data.LevelInfo li, bool isImmediate)
	{
		for (int i = 0; i < leaderboardPlayers.Length; i++)
		{
			// Hide delays are staggered from the bottom up; with 3 rows they are 0.4, 0.3 and 0.2
			// seconds. The rows are only hidden here and the array is replaced below.
			leaderboardPlayers[i].Hide((leaderboardPlayers.Length - i + 1) * 0.1f, isImmediate);
		}
		long facebookId = Prefs.GetFacebookId();
		Leaderboard.Entry entry = MonoSingleton<Leaderboard>.Instance.GetEntry(li.WorldId, li.Id);
		entry.Sort();
		WebDataLevelGet.Entry player = new WebDataLevelGet.Entry();
		for (int i = 0; i < entry.Entries.Length; i++)
		{
			if (entry.Entries[i].Id == facebookId)
			{
				player = entry.Entries[i];
				break;
			}
		}
		// Example: amountOfEntries 3, with the player 7th of 10: the top 3 are taken, the third is
		// removed and the player is added, giving 2 friends plus the player. With only 2 entries
		// and no player among them, the player becomes a third row.
		WebDataLevelGet.Entry[] rows = new WebDataLevelGet.Entry[Mathf.Min(amountOfEntries, entry.Entries.Length)];
		for (int i = 0; i < rows.Length; i++)
		{
			rows[i] = entry.Entries[i];
		}
		// When the player is not among the top rows, the player's entry takes the last slot, or
		// the slot after the rows when there are fewer, so the player is always shown at the bottom.
		if (!ArrayUtility.Exists(rows, player))
		{
			if (rows.Length == amountOfEntries)
				ArrayUtility.RemoveAt(ref rows, amountOfEntries - 1);
			ArrayUtility.Insert(ref rows, player, rows.Length);
		}
		// After the step above, rows never exceed amountOfEntries, so this size equals
		// rows.Length.
		leaderboardPlayers = new UILeaderboardPlayer[Mathf.Min(rows.Length, amountOfEntries)];
		for (int i = 0; i < rows.Length; i++)
		{
			WebDataLevelGet.Entry row = rows[i];
			UILeaderboardPlayer leaderboardPlayer = Object.Instantiate(leaderboardPrefab);
			bool isPlayer = row.Id.Equals(facebookId);
			leaderboardPlayer.Set(i, row.Name, row.Points, isPlayer, false, row.Id);
			leaderboardPlayer.SetVisibility(true);
			if (!isPlayer)
			{
				// Ids accumulate across refreshes until ClearLeaderboard resets them.
				ArrayUtility.Add(ref currentFriendIds, row.Id);
			}
			RectTransform rowTransform = leaderboardPlayer.GetComponent<RectTransform>();
			rowTransform.SetParent(contentTransform);
			rowTransform.localScale = Vector3.one;
			// Show delays start at 1.25 seconds and rise by 0.1 per row, so rows appear top down.
			leaderboardPlayer.Show(1.25f + i * 0.1f, i, isImmediate);
			leaderboardPlayers[i] = leaderboardPlayer;
		}
	}

	private void SetNotLoggedInLeaderboard(Data.LevelInfo li)
	{
		for (int i = 0; i < leaderboardPlayers.Length; i++)
		{
			// Old rows are hidden immediately here.
			leaderboardPlayers[i].Hide((leaderboardPlayers.Length - i + 1) * 0.1f, true);
		}
		long facebookId = Prefs.GetFacebookId();
		Leaderboard.Entry entry = MonoSingleton<Leaderboard>.Instance.GetEntry(li.WorldId, li.Id);
		leaderboardPlayers = new UILeaderboardPlayer[1];
		WebDataLevelGet.Entry player = new WebDataLevelGet.Entry();
		// If the player is not found, player stays a default entry.
		for (int i = 0; i < entry.Entries.Length; i++)
		{
			WebDataLevelGet.Entry row = entry.Entries[i];
			if (row.Id.Equals(facebookId))
			{
				player = row;
			}
		}
		UILeaderboardPlayer leaderboardPlayer = Object.Instantiate(leaderboardPrefab);
		leaderboardPlayer.Set(0, player.Name, player.Points, player.Id.Equals(facebookId), true, -1L);
		leaderboardPlayer.SetVisibility(true);
		RectTransform rowTransform = leaderboardPlayer.GetComponent<RectTransform>();
		rowTransform.SetParent(contentTransform);
		rowTransform.localScale = Vector3.one;
		leaderboardPlayer.Show(0f, 0, true);
		leaderboardPlayers[0] = leaderboardPlayer;
	}

	public void ClearLeaderboard(bool unloadFriendsImages = false)
	{
		for (int i = 0; i < leaderboardPlayers.Length; i++)
		{
			if (unloadFriendsImages)
			{
				// Rows are disposed first only when requested, then always destroyed.
				leaderboardPlayers[i].Dispose();
			}
			Object.Destroy(leaderboardPlayers[i].gameObject);
		}
		currentFriendIds = new long[0];
		leaderboardPlayers = new UILeaderboardPlayer[0];
	}

	public void DisposeUnusedFriends()
	{
		if (MonoSingleton<Friends>.Instance != null)
		{
			MonoSingleton<Friends>.Instance.Dispose(currentFriendIds, false);
		}
	}
}
