using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The worlds in map order.
	/// </summary>
	[Serializable]
	public class WorldList
	{
		[SerializeField] private World[] _worlds = new World[0];

		public int Count { get { return _worlds.Length; } }

		/// <summary>
		/// The world with this id, or null.
		/// </summary>
		public World Get(int worldId)
		{
			for (int index = 0; index < _worlds.Length; index++)
			{
				if (_worlds[index].Id == worldId)
					return _worlds[index];
			}

			return null;
		}

		public World GetAt(int index)
		{
			return (index > -1 && index < _worlds.Length) ? _worlds[index] : null;
		}

		/// <summary>
		/// The number of levels in all worlds.
		/// </summary>
		public int GetLevelCount()
		{
			int count = 0;
			for (int index = 0; index < _worlds.Length; index++)
			{
				count += _worlds[index].Count;
			}

			return count;
		}

		/// <summary>
		/// The furthest unlocked level of the unlocked worlds, in map order; null when none is.
		/// </summary>
		public LevelInfo GetLastUnlocked()
		{
			LevelInfo last = null;
			for (int index0 = 0; index0 < _worlds.Length; index0++)
			{
				World world = _worlds[index0];
				if (!world.IsUnlocked)
					continue;

				for (int index1 = 0; index1 < world.Count; index1++)
				{
					LevelInfo level = world.GetAt(index1);
					if (level.IsUnlocked)
						last = level;
				}
			}

			return last;
		}

		public void LoadPrefsData()
		{
			for (int index = 0; index < _worlds.Length; index++)
			{
				_worlds[index].LoadPrefsData();
			}
		}
	}
}
