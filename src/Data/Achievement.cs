using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An achievement in levels: each level has a target for its value and a reward. When the
	/// value reaches the current level's target the reward waits; collecting it moves on to the
	/// next level, and after the last the achievement is completed. The value and the level are
	/// kept in the saved settings.
	/// </summary>
	[Serializable]
	public class Achievement : AData
	{
		[PALocalization][SerializeField] private string _name = string.Empty;
		[PALocalization][SerializeField] private string _description = string.Empty;
		[SerializeField] private uint[] _targets = new uint[0];
		[SerializeField] private int[] _rewards = new int[0];

		/// <summary>
		/// Raised when the value reaches the current level's target.
		/// </summary>
		public Action<Achievement> onTargetReached;

		public string Name { get { return _name; } }
		public uint CurrentValue { get { return (uint)CPlayerPrefs.GetInt("Achievement" + _id); } }

		/// <summary>
		/// The levels collected.
		/// </summary>
		public uint CurrentLevel { get { return (uint)CPlayerPrefs.GetInt("AchievementLevel" + _id); } }

		public bool IsCompleted { get { return CurrentLevel >= _targets.Length; } }
		public bool HasRewardWaiting { get { return !IsCompleted && CurrentValue >= GetTarget(); } }

		/// <summary>
		/// Called when the achievements load.
		/// </summary>
		public virtual void Setup()
		{
		}

		public uint GetTarget()
		{
			return _targets[Math.Min((int)CurrentLevel, _targets.Length - 1)];
		}

		public int GetReward()
		{
			return _rewards[Math.Min((int)CurrentLevel, _rewards.Length - 1)];
		}

		public float GetNormalizedValue()
		{
			return Mathf.Clamp01(CurrentValue / (float)GetTarget());
		}

		public string GetDescription()
		{
			string text;
			if (!Localization.TryGet(_description, out text))
			{
				text = _description;
			}
			return text.Replace("$1", GetTarget().ToString("#,##0"));
		}

		public void SetValue(uint value)
		{
			bool wasWaiting = HasRewardWaiting;
			CPlayerPrefs.SetInt("Achievement" + _id, (int)value);
			if (!wasWaiting && HasRewardWaiting && onTargetReached != null)
			{
				onTargetReached(this);
			}
		}

		/// <summary>
		/// Collects the waiting reward and moves on a level; false when none waits.
		/// </summary>
		public bool Collect()
		{
			if (!HasRewardWaiting)
			{
				return false;
			}
			CPlayerPrefs.SetInt("AchievementLevel" + _id, (int)CurrentLevel + 1, CPlayerPrefs.EPriority.Important);
			return true;
		}
	}

	/// <summary>
	/// An achievement that hears the statistics of each game while it is loaded.
	/// </summary>
	[Serializable]
	public class AchievementIngame : Achievement
	{
		public void StartGame()
		{
			GameLoaded();
		}

		public void EndGame()
		{
			GameUnloaded();
		}

		protected virtual void GameLoaded()
		{
		}

		protected virtual void GameUnloaded()
		{
		}
	}

	[Serializable]
	public class AchievementList
	{
		[SerializeField] private Achievement[] _achievements = new Achievement[0];

		public Achievement[] Achievements { get { return _achievements; } }
	}
}
