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
		[SerializeField] private GameMode _gameMode;

		private int worldId;
		private bool isUnlocked;
		private int stars;
		private int points;
		private Objective[] objectives = new Objective[0];

		public int WorldId { get { return worldId; } }
		public int LevelId { get { return _levelId; } }
		public bool IsUnlocked { get { return isUnlocked; } }
		public bool RequiresEnergy { get { return _requiresEnergy; } }
		public WaveLayerInformation Waves { get { return _waves; } }
		public ObjectiveInfo[] ObjectiveInfo { get { return _objectives; } }
		public int Stars { get { return stars; } }
		public int Points { get { return points; } }

		/// <summary>
		/// The level's goals while they are loaded; empty otherwise.
		/// </summary>
		public Objective[] Objectives { get { return objectives; } }

		/// <summary>
		/// How the level is played; null for a level of waves alone.
		/// </summary>
		public GameMode GameMode { get { return _gameMode; } }

		/// <summary>
		/// The level's number counted over all worlds, from 1.
		/// </summary>
		public int GetAbsoluteLevelNumber()
		{
			int number = 0;
			for (int i = 0; i < DataStorage.Worlds.Count; i++)
			{
				World world = DataStorage.Worlds.GetAt(i);
				for (int j = 0; j < world.Count; j++)
				{
					number++;
					if (world.GetAt(j) == this)
					{
						return number;
					}
				}
			}
			return number;
		}

		/// <summary>
		/// Sets up a copy of each of the level's goals with its target value.
		/// </summary>
		public void LoadObjectives()
		{
			objectives = new Objective[_objectives.Length];
			for (int i = 0; i < _objectives.Length; i++)
			{
				objectives[i] = (Objective)DataStorage.Objectives.Get(_objectives[i].Id).Clone();
				objectives[i].Setup(worldId, _id, i, _objectives[i]);
			}
		}

		/// <summary>
		/// Drops the loaded goals.
		/// </summary>
		public void UnloadObjectives(bool immediately)
		{
			objectives = new Objective[0];
		}

		/// <summary>
		/// A goal after the three that give the stars is a quest.
		/// </summary>
		public bool IsQuest(Objective objective)
		{
			return System.Array.IndexOf(objectives, objective) >= DataStorage.Configuration.MaxStars;
		}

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
