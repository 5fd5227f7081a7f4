using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A level on the map: the level layout it plays, the layers of it that are active, its
	/// objectives, and the player's saved progress.
	/// </summary>
	[Serializable]
	public class LevelInfo : AData
	{
		[SerializeField] private int _levelId;
		[SerializeField] private bool _isUnlocked;
		[SerializeField] private bool _requiresEnergy = true;
		[SerializeField] private WaveLayerInformation _waves = new WaveLayerInformation();
		[SerializeField] private ObjectiveInfo[] _objectives = new ObjectiveInfo[0];

		private int worldId;
		private bool isUnlocked;
		private int stars;
		private int points;

		public int WorldId { get { return worldId; } }
		public int LevelId { get { return _levelId; } }
		public bool IsUnlocked { get { return isUnlocked; } }
		public bool RequiresEnergy { get { return _requiresEnergy; } }
		public WaveLayerInformation Waves { get { return _waves; } }
		public ObjectiveInfo[] ObjectiveInfo { get { return _objectives; } }
		public int Stars { get { return stars; } }
		public int Points { get { return points; } }

		/// <summary>
		/// Reads the saved unlock state, stars and points of this level of the world.
		/// </summary>
		public void LoadPrefsData(int worldId)
		{
			this.worldId = worldId;
			isUnlocked = Prefs.GetLevelUnlocked(worldId, _id, _isUnlocked);
			stars = Prefs.GetLevelStars(worldId, _id);
			points = Prefs.GetLevelPoints(worldId, _id);
		}
	}
}
