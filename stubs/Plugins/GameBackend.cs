// Plain stand-in for the game's backend server: it serves the files listed in Backend/history.txt
// beside it (one "name version" line each) and calls no address.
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
