using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class ConsumableList
	{
		[SerializeField] private Consumable[] _consumables = new Consumable[0];

		public int Count { get { return _consumables.Length; } }

		/// <summary>
		/// The consumable with this id, or null.
		/// </summary>
		public Consumable Get(int id)
		{
			for (int index = 0; index < _consumables.Length; index++)
			{
				if (_consumables[index].Id == id)
					return _consumables[index];
			}

			return null;
		}

		/// <summary>
		/// The unlocked consumables, or all of them when the locked ones are asked for too.
		/// </summary>
		public Consumable[] GetAvailable(bool includeLocked)
		{
			return Array.FindAll(_consumables, consumable => includeLocked || consumable.IsUnlocked());
		}
	}
}
