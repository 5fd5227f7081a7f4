using System;
using Backend;

/// <summary>
/// The player's session with the game backend: signed in with the social account, it sends the
/// player's level points and answers the level tables of the player and the friends.
/// </summary>
public class WebBackendHandler : MonoSingleton<WebBackendHandler>
{
	public Action<bool> onLoggedInChanged;

	public bool IsLoggedIn { get; private set; }

	protected override void Awake()
	{
		base.Awake();
		KeepForRun();
	}

	/// <summary>
	/// Starts the session, sending the points the player has saved.
	/// </summary>
	public void Login()
	{
		IsLoggedIn = true;
		for (int i = 0; i < DataStorage.Worlds.Count; i++)
		{
			Data.World world = DataStorage.Worlds.GetAt(i);
			for (int j = 0; j < world.Count; j++)
			{
				SetLevelPoints(world.Id, world.GetAt(j).Id, world.GetAt(j).Points);
			}
		}

		if (onLoggedInChanged != null)
		{
			onLoggedInChanged(true);
		}
	}

	/// <summary>
	/// Sends the player's points of a level, while signed in.
	/// </summary>
	public void SetLevelPoints(int worldId, int levelId, int points)
	{
		if (IsLoggedIn && points > 0)
		{
			GameBackend.SetLevelPoints(Prefs.GetFacebookId(), worldId, levelId, points);
		}
	}

	/// <summary>
	/// Asks for the level's table of the player and the friends, at most maximum rows; the answer
	/// is an error while signed out.
	/// </summary>
	public void GetLevelPoints(int worldId, int levelId, int maximum, Action<WebRequest<WebDataLevelGet>> callback)
	{
		WebRequest<WebDataLevelGet> request = new WebRequest<WebDataLevelGet>();
		request.SetParameter("WorldId", worldId);
		request.SetParameter("LevelId", levelId);
		request.IsError = !IsLoggedIn;
		if (IsLoggedIn)
		{
			Friends.Friend[] friends = MonoSingleton<Friends>.Instance.GetAllFriends();
			long[] ids = new long[friends.Length + 1];
			ids[0] = Prefs.GetFacebookId();
			for (int i = 0; i < friends.Length; i++)
			{
				ids[i + 1] = friends[i].Id;
			}

			GameBackend.Score[] scores = GameBackend.GetLevelPoints(worldId, levelId, ids, maximum);
			WebDataLevelGet.Entry[] entries = new WebDataLevelGet.Entry[scores.Length];
			for (int i = 0; i < scores.Length; i++)
			{
				Friends.Friend friend = MonoSingleton<Friends>.Instance.List.GetFriend(scores[i].playerId);
				string name = friend != null ? friend.Name : Prefs.GetFacebookName();
				entries[i] = new WebDataLevelGet.Entry(scores[i].playerId, name, string.Empty, scores[i].points);
			}
			request.Data = new WebDataLevelGet(entries);
		}

		callback(request);
	}
}
