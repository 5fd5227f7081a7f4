using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A goal of a level, set up with the level's target value. The first three of a level give
	/// its stars; a fulfilled goal is collected once, for its reward.
	/// </summary>
	[Serializable]
	public class Objective : AData, ICloneable
	{
		[PALocalization][SerializeField] private string _description = string.Empty;
		[SerializeField] private int _reward;

		public Action<Objective> onValueChanged;

		private int worldId;
		private int levelId;
		private int index;
		private float value;
		private float current;

		public float Value { get { return value; } }
		public float Current { get { return current; } }
		public int Reward { get { return _reward; } }
		public bool IsCollected { get { return Prefs.GetObjectiveCollected(worldId, levelId, index); } }

		/// <summary>
		/// A level's goals are open once the level is.
		/// </summary>
		public bool IsUnlocked
		{
			get
			{
				World world = DataStorage.Worlds.Get(worldId);
				LevelInfo level = world != null ? world.Get(levelId) : null;
				return level != null && level.IsUnlocked;
			}
		}

		public object Clone()
		{
			Objective clone = (Objective)MemberwiseClone();
			clone.onValueChanged = null;
			return clone;
		}

		/// <summary>
		/// Makes this the goal at the index of the level, with the level's target value.
		/// </summary>
		public void Setup(int worldId, int levelId, int index, ObjectiveInfo info)
		{
			this.worldId = worldId;
			this.levelId = levelId;
			this.index = index;
			value = info.Value;
			current = 0F;
		}

		public bool IsFulfilled()
		{
			return current >= value;
		}

		/// <summary>
		/// The description in the player's language, with the value in place of $1.
		/// </summary>
		public string GetDescription(float value)
		{
			string text;
			if (!Localization.TryGet(_description, out text))
			{
				text = _description;
			}
			return text.Replace("$1", value.ToString("#,##0"));
		}

		/// <summary>
		/// The description with the target value, or with the progress.
		/// </summary>
		public string GetDescription(bool withValue)
		{
			return GetDescription(withValue ? value : current);
		}

		/// <summary>
		/// Saves the goal as collected; false when it was already, or is not fulfilled.
		/// </summary>
		public bool Collect()
		{
			if (IsCollected || !IsFulfilled())
			{
				return false;
			}
			Prefs.SetObjectiveCollected(worldId, levelId, index, true);
			return true;
		}

		/// <summary>
		/// Follows the count of a game that this goal measures.
		/// </summary>
		public virtual void Track(GameSessionStatistics statistics)
		{
		}

		/// <summary>
		/// Starts counting again, as a restarted level does.
		/// </summary>
		public void ResetProgress()
		{
			current = 0F;
			OnValueChanged();
		}

		/// <summary>
		/// Follows the count; a fulfilled goal's value no longer changes.
		/// </summary>
		protected void SetCurrent(float value)
		{
			if (!IsFulfilled())
			{
				current = value;
				OnValueChanged();
			}
		}

		private void OnValueChanged()
		{
			if (onValueChanged != null)
			{
				onValueChanged(this);
			}
		}
	}

	/// <summary>
	/// Points to score in one game.
	/// </summary>
	[Serializable]
	public class ObjectivePoints : Objective
	{
		public override void Track(GameSessionStatistics statistics)
		{
			statistics.Points.onValueChanged += points => SetCurrent(points);
		}
	}

	/// <summary>
	/// Enemies to kill in one game.
	/// </summary>
	[Serializable]
	public class ObjectiveKills : Objective
	{
		public override void Track(GameSessionStatistics statistics)
		{
			statistics.Kills.onValueChanged += kills => SetCurrent(kills);
		}
	}
}
