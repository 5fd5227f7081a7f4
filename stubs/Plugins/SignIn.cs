// Plain stand-in for the social sign-in service and its dialogs: signing in succeeds only when
// the player asks, as the local player in SignIn/players.txt beside it (its first "id name" line),
// whose friends are the other lines. A dialog answers as the player would send it. It calls no
// address.
using System;
using System.Collections.Generic;
using System.IO;

namespace Services
{
	public static class SignIn
	{
		public struct Player
		{
			public long id;
			public string name;
		}

		public static bool IsLoggedIn { get; private set; }
		public static int InvitesSent { get; private set; }

		/// <summary>
		/// Signs the local player in, as the player asks.
		/// </summary>
		public static Player Login()
		{
			IsLoggedIn = true;
			return Players()[0];
		}

		public static void Logout()
		{
			IsLoggedIn = false;
		}

		/// <summary>
		/// The signed-in player's friends; none before sign-in.
		/// </summary>
		public static Player[] GetFriends()
		{
			if (!IsLoggedIn)
			{
				return new Player[0];
			}
			List<Player> players = Players();
			return players.GetRange(1, players.Count - 1).ToArray();
		}

		/// <summary>
		/// The invite dialog, which the player sends.
		/// </summary>
		public static void Invite()
		{
			InvitesSent++;
		}

		/// <summary>
		/// A request sent to the friends: one request id for each.
		/// </summary>
		public static string[] SendRequest(string title, string message, IList<string> friendIds)
		{
			string[] requestIds = new string[friendIds.Count];
			for (int i = 0; i < requestIds.Length; i++)
			{
				requestIds[i] = "request" + friendIds[i];
			}
			return requestIds;
		}

		private static List<Player> Players()
		{
			List<Player> players = new List<Player>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "SignIn", "players.txt")))
			{
				string[] parts = line.Split(' ');
				if (parts.Length == 2) players.Add(new Player { id = long.Parse(parts[0]), name = parts[1] });
			}
			return players;
		}
	}
}
