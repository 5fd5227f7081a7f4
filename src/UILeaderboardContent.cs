using UnityEngine;

/// <summary>
/// Builds leaderboard rows for one level: the top friends plus the player, or the player's row
/// alone when logged out.
/// </summary>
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
			// Staggers hide delays in reverse, e.g. with 3 rows delays are 0.4, 0.3 and 0.2
			// seconds, so the last row leaves first.
			leaderboardPlayers[i].Hide((leaderboardPlayers.Length - i + 1) * 0.1f, isImmediate);
		}
		long facebookId = Prefs.GetFacebookId();
		Leaderboard.Entry entry = MonoSingleton<Leaderboard>.Instance.GetEntry(li.WorldId, li.Id);
		// Sorting before the search and slice makes the first amountOfEntries entries the top
		// scores.
		entry.Sort();
		WebDataLevelGet.Entry player = new WebDataLevelGet.Entry();
		for (int j = 0; j < entry.Entries.Length; j++)
		{
			if (entry.Entries[j].Id == facebookId)
			{
				player = entry.Entries[j];
				break;
			}
		}
		// Takes at most amountOfEntries rows; fewer entries give a shorter array.
		WebDataLevelGet.Entry[] array = new WebDataLevelGet.Entry[Mathf.Min(amountOfEntries, entry.Entries.Length)];
		for (int k = 0; k < array.Length; k++)
		{
			array[k] = entry.Entries[k];
		}
		// When the player is not among the top rows, the player's entry takes the last slot, or
		// the slot after the rows when there are fewer, so the player is always shown at the bottom.
		if (!ArrayUtility.Exists(array, player))
		{
			if (array.Length == amountOfEntries)
				ArrayUtility.RemoveAt(ref array, amountOfEntries - 1);
			ArrayUtility.Insert(ref array, player, array.Length);
		}
		// Each shown friend id is appended to currentFriendIds, which is only reset by
		// ClearLeaderboard.
		leaderboardPlayers = new UILeaderboardPlayer[Mathf.Min(array.Length, amountOfEntries)];
		for (int l = 0; l < array.Length; l++)
		{
			WebDataLevelGet.Entry pl = array[l];
			UILeaderboardPlayer uILeaderboardPlayer = Object.Instantiate(leaderboardPrefab);
			bool flag = pl.Id.Equals(facebookId);
			uILeaderboardPlayer.Set(l, pl.Name, pl.Points, flag, false, pl.Id);
			uILeaderboardPlayer.SetVisibility(true);
			if (!flag)
			{
				ArrayUtility.Add(ref currentFriendIds, pl.Id);
			}
			RectTransform component = uILeaderboardPlayer.GetComponent<RectTransform>();
			component.SetParent(contentTransform);
			component.localScale = Vector3.one;
			// Rows appear after 1.25 seconds plus 0.1 per rank, so they show top to bottom.
			uILeaderboardPlayer.Show(1.25f + (float)l * 0.1f, l, isImmediate);
			leaderboardPlayers[l] = uILeaderboardPlayer;
		}
	}

	private void SetNotLoggedInLeaderboard(Data.LevelInfo li)
	{
		for (int i = 0; i < leaderboardPlayers.Length; i++)
		{
			leaderboardPlayers[i].Hide((leaderboardPlayers.Length - i + 1) * 0.1f, true);
		}
		long facebookId = Prefs.GetFacebookId();
		Leaderboard.Entry entry = MonoSingleton<Leaderboard>.Instance.GetEntry(li.WorldId, li.Id);
		leaderboardPlayers = new UILeaderboardPlayer[1];
		WebDataLevelGet.Entry entry2 = new WebDataLevelGet.Entry();
		// If the player is not found, entry2 stays a default entry.
		for (int j = 0; j < entry.Entries.Length; j++)
		{
			WebDataLevelGet.Entry entry3 = entry.Entries[j];
			if (entry3.Id.Equals(facebookId))
			{
				entry2 = entry3;
			}
		}
		UILeaderboardPlayer uILeaderboardPlayer = Object.Instantiate(leaderboardPrefab);
		// Passes -1 as the id so the single logged-out row is not tied to a friend.
		uILeaderboardPlayer.Set(0, entry2.Name, entry2.Points, entry2.Id.Equals(facebookId), true, -1L);
		uILeaderboardPlayer.SetVisibility(true);
		RectTransform component = uILeaderboardPlayer.GetComponent<RectTransform>();
		component.SetParent(contentTransform);
		component.localScale = Vector3.one;
		uILeaderboardPlayer.Show(0f, 0, true);
		leaderboardPlayers[0] = uILeaderboardPlayer;
	}

	/// <summary>
	/// Destroys all rows; with unloadFriendsImages the rows also release their images first.
	/// </summary>
	public void ClearLeaderboard(bool unloadFriendsImages = false)
	{
		for (int i = 0; i < leaderboardPlayers.Length; i++)
		{
			if (unloadFriendsImages)
			{
				leaderboardPlayers[i].Dispose();
			}
			Object.Destroy(leaderboardPlayers[i].gameObject);
		}
		currentFriendIds = new long[0];
		leaderboardPlayers = new UILeaderboardPlayer[0];
	}

	/// <summary>
	/// Passes the friend ids shown so the Friends list can dispose the rest.
	/// </summary>
	public void DisposeUnusedFriends()
	{
		if (MonoSingleton<Friends>.Instance != null)
		{
			MonoSingleton<Friends>.Instance.Dispose(currentFriendIds, false);
		}
	}
}
