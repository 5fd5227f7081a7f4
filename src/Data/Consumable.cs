using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An item the player buys and uses in a level: a power of its element that hits every enemy
	/// in play. The player's count of it is kept in the saved inventory; it is unlocked with its
	/// level.
	/// </summary>
	[Serializable]
	public class Consumable : AData
	{
		[PALocalization][SerializeField] private string _name = string.Empty;
		[SerializeField] private string _analyticsName = string.Empty;
		[SerializeField] private EElementType _element = EElementType.Fire;
		[SerializeField] private Price _price = new Price();
		[SerializeField] private int _unlockWorldId = 1;
		[SerializeField] private int _unlockLevelId = 1;

		/// <summary>
		/// The new count, after each change.
		/// </summary>
		public Action<int> onInventoryCountChanged;

		/// <summary>
		/// True while the power acts, false when it is done.
		/// </summary>
		public Action<bool> onStateChanged;

		public string Name { get { return _name; } }
		public string AnalyticsName { get { return _analyticsName; } }
		public EElementType Element { get { return _element; } }
		public Price Price { get { return _price; } }

		public bool IsUnlocked()
		{
			World world = DataStorage.Worlds.Get(_unlockWorldId);
			LevelInfo level = world != null ? world.Get(_unlockLevelId) : null;
			return level != null && level.IsUnlocked;
		}

		public int GetItems()
		{
			return Prefs.GetInventoryItem(_id);
		}

		public void AddItems(int amount)
		{
			Prefs.AddInventoryItem(_id, amount);
			if (onInventoryCountChanged != null)
			{
				onInventoryCountChanged(GetItems());
			}
		}

		/// <summary>
		/// Takes one from the inventory; false when there is none.
		/// </summary>
		public bool UseItem()
		{
			if (GetItems() == 0)
			{
				return false;
			}
			AddItems(-1);
			return true;
		}

		/// <summary>
		/// The power: every living enemy in play is killed, and the game counts the activation, the
		/// kills and their points.
		/// </summary>
		public void Apply()
		{
			if (onStateChanged != null)
			{
				onStateChanged(true);
			}

			Game game = MonoSingleton<Game>.Instance;
			game.Statistics.GetPowerActivations(_element).Add(1);
			int kills = 0;
			foreach (AiControls unit in UnityEngine.Object.FindObjectsOfType<AiControls>())
			{
				if (unit.Hit(int.MaxValue))
				{
					kills++;
					game.AddKill(DataStorage.Configuration.PointPowerKill);
				}
			}
			game.Statistics.GetPowerKills(_element).Add(kills);

			if (onStateChanged != null)
			{
				onStateChanged(false);
			}
		}
	}
}
