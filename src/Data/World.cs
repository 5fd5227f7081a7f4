using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A world of the map and its levels; the unlock states come from the saved progress.
	/// </summary>
	[Serializable]
	public class World : AData
	{
		[SerializeField] private string _title = string.Empty;
		[SerializeField] private bool _isUnlocked;
		[SerializeField] private LevelInfo[] _levels = new LevelInfo[0];

		private bool isUnlocked;

		/// <summary>
		/// The title in the player's language.
		/// </summary>
		public string Title
		{
			get
			{
				string title;
				return Localization.TryGet(_title, out title) ? title : _title;
			}
		}
		public bool IsUnlocked { get { return isUnlocked; } }
		public int Count { get { return _levels.Length; } }

		/// <summary>
		/// The level with this id, or null.
		/// </summary>
		public LevelInfo Get(int levelId)
		{
			for (int index = 0; index < _levels.Length; index++)
			{
				if (_levels[index].Id == levelId)
					return _levels[index];
			}

			return null;
		}

		public LevelInfo GetAt(int index)
		{
			return (index > -1 && index < _levels.Length) ? _levels[index] : null;
		}

		/// <summary>
		/// The serialized flags are the defaults for what was never saved.
		/// </summary>
		public void LoadPrefsData()
		{
			isUnlocked = Prefs.GetWorldUnlocked(_id, _isUnlocked);
			for (int index = 0; index < _levels.Length; index++)
			{
				_levels[index].LoadPrefsData(_id);
			}
		}
	}
}
