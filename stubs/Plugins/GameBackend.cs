// Plain stand-in for the game's backend server: it serves the files listed in Backend/history.txt
// beside it (one "name version" line each); it keeps the level points and the gifts it is sent for
// the run, starting from the friends' points in Backend/levels.txt ("player world level points")
// and the gifts in Backend/gifts.txt ("id from to item"); a level's table always holds the player
// who asks for it. It calls no address.
using System;
using System.Collections.Generic;
using System.IO;

namespace Backend
{
	public static class GameBackend
	{
		public struct FileVersion
		{
			public string name;
			public int version;
		}

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Backend"); } }

		/// <summary>
		/// Every file the backend holds, with its version.
		/// </summary>
		public static FileVersion[] GetFileHistory()
		{
			List<FileVersion> history = new List<FileVersion>();
			string path = Path.Combine(Folder, "history.txt");
			if (File.Exists(path))
				foreach (string line in File.ReadAllLines(path))
				{
					string[] parts = line.Split(' ');
					if (parts.Length == 2) history.Add(new FileVersion { name = parts[0], version = int.Parse(parts[1]) });
				}
			return history.ToArray();
		}

		public struct Score
		{
			public long playerId;
			public int points;
		}

		public struct Gift
		{
			public long id;
			public long from;
			public long to;
			public byte itemId;
			public bool collected;
		}

		private static Dictionary<(long, int, int), int> points;
		private static List<Gift> gifts;

		/// <summary>
		/// Keeps the player's points of a level when they are more than before.
		/// </summary>
		public static void SetLevelPoints(long playerId, int worldId, int levelId, int value)
		{
			Load();
			int old;
			if (!points.TryGetValue((playerId, worldId, levelId), out old) || value > old)
				points[(playerId, worldId, levelId)] = value;
		}

		/// <summary>
		/// The points of the players on a level, most first, at most maximum of them; the first
		/// player, who asks, is always there (0 when it sent none).
		/// </summary>
		public static Score[] GetLevelPoints(int worldId, int levelId, long[] playerIds, int maximum)
		{
			Load();
			List<Score> scores = new List<Score>();
			foreach (long id in playerIds)
			{
				int value;
				if (points.TryGetValue((id, worldId, levelId), out value) || id == playerIds[0]) scores.Add(new Score { playerId = id, points = value });
			}
			scores.Sort((a, b) => b.points.CompareTo(a.points));
			return scores.GetRange(0, Math.Min(maximum, scores.Count)).ToArray();
		}

		public static void SendGifts(long from, long[] to, byte itemId)
		{
			Load();
			foreach (long id in to) gifts.Add(new Gift { id = gifts.Count + 1, from = from, to = id, itemId = itemId });
		}

		/// <summary>
		/// The gifts that wait for the player.
		/// </summary>
		public static Gift[] GetGifts(long playerId)
		{
			Load();
			return gifts.FindAll(g => g.to == playerId && !g.collected).ToArray();
		}

		/// <summary>
		/// Marks the player's gift collected; false when it was already, or is not the player's.
		/// </summary>
		public static bool CollectGift(long playerId, long giftId)
		{
			Load();
			int index = gifts.FindIndex(g => g.id == giftId && g.to == playerId && !g.collected);
			if (index < 0) return false;
			Gift gift = gifts[index];
			gift.collected = true;
			gifts[index] = gift;
			return true;
		}

		/// <summary>
		/// Starts the run's tables again from the files.
		/// </summary>
		public static void Reset()
		{
			points = null;
			gifts = null;
		}

		private static void Load()
		{
			if (points != null) return;
			points = new Dictionary<(long, int, int), int>();
			gifts = new List<Gift>();
			foreach (string[] p in Lines("levels.txt", 4))
				points[(long.Parse(p[0]), int.Parse(p[1]), int.Parse(p[2]))] = int.Parse(p[3]);
			foreach (string[] p in Lines("gifts.txt", 4))
				gifts.Add(new Gift { id = long.Parse(p[0]), from = long.Parse(p[1]), to = long.Parse(p[2]), itemId = byte.Parse(p[3]) });
		}

		private static IEnumerable<string[]> Lines(string file, int parts)
		{
			string path = Path.Combine(Folder, file);
			if (!File.Exists(path)) yield break;
			foreach (string line in File.ReadAllLines(path))
			{
				string[] split = line.Split(' ');
				if (split.Length == parts) yield return split;
			}
		}

		/// <summary>
		/// The contents of a file, or null when the backend holds none by that name.
		/// </summary>
		public static byte[] Download(string name)
		{
			string path = Path.Combine(Folder, Path.GetFileName(name));
			return File.Exists(path) ? File.ReadAllBytes(path) : null;
		}
	}
}
