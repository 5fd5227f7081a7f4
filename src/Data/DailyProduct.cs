using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The contents of a daily reward or a gift: coins, energy and consumables.
	/// </summary>
	[Serializable]
	public class DailyProduct
	{
		[SerializeField] private int _softCurrency;
		[SerializeField] private int _energy;
		[SerializeField] private DailyConsumable[] _consumables = new DailyConsumable[0];

		public DailyConsumable[] Consumables { get { return _consumables; } }

		public int GetSoftCurrency()
		{
			return _softCurrency;
		}

		public int GetEnergy()
		{
			return _energy;
		}

		/// <summary>
		/// The first consumable, or null when there is none.
		/// </summary>
		public DailyConsumable GetConsumable()
		{
			return _consumables.Length > 0 ? _consumables[0] : null;
		}
	}

	/// <summary>
	/// An amount of one consumable in a daily reward or a gift.
	/// </summary>
	[Serializable]
	public class DailyConsumable : AData
	{
		[SerializeField] private int _amount;

		public int GetAmount()
		{
			return _amount;
		}
	}
}
