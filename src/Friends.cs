using System;
using Services;
using UnityEngine;

/// <summary>
/// The player's friends, filled from the social sign-in once the player is signed in, with their
/// pictures loaded as they are shown.
/// </summary>
public class Friends : MonoSingleton<Friends>
{
	public class Friend
	{
		public Friend(long id, string name)
		{
			Id = id;
			Name = name;
		}

		public long Id { get; private set; }
		public string Name { get; private set; }

		/// <summary>
		/// The friend's picture while it is loaded; null otherwise.
		/// </summary>
		public Texture2D Texture { get; private set; }

		public void LoadImage()
		{
			Texture = new Texture2D(64, 64);
		}

		public void Dispose()
		{
			Texture = null;
		}
	}

	/// <summary>
	/// The friends, found by id.
	/// </summary>
	public class FriendList
	{
		private readonly Friend[] friends;

		public FriendList(Friend[] friends)
		{
			this.friends = friends;
		}

		public int Length { get { return friends.Length; } }

		/// <summary>
		/// The friend with the id, or null.
		/// </summary>
		public Friend GetFriend(long id)
		{
			return Array.Find(friends, friend => friend.Id == id);
		}

		public Friend[] ToArray()
		{
			return (Friend[])friends.Clone();
		}
	}

	public Action onUpdated;

	private FriendList list = new FriendList(new Friend[0]);

	public FriendList List { get { return list; } }

	protected override void Awake()
	{
		base.Awake();
		KeepForRun();
	}

	public Friend[] GetAllFriends()
	{
		return List.ToArray();
	}

	/// <summary>
	/// Takes the friends of the signed-in player.
	/// </summary>
	public void Load()
	{
		SignIn.Player[] players = SignIn.GetFriends();
		Friend[] friends = new Friend[players.Length];
		for (int i = 0; i < players.Length; i++)
		{
			friends[i] = new Friend(players[i].id, players[i].name);
		}
		list = new FriendList(friends);
		if (onUpdated != null)
		{
			onUpdated();
		}
	}

	/// <summary>
	/// Unloads the pictures of the friends that are not kept, or of all of them.
	/// </summary>
	public void Dispose(long[] keepIds, bool all)
	{
		foreach (Friend friend in GetAllFriends())
		{
			if (all || Array.IndexOf(keepIds, friend.Id) < 0)
			{
				friend.Dispose();
			}
		}
	}
}
