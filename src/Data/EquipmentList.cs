/*
 * Wraps the serialized equipment array and answers lookups over it: by id, by position, and by
 * type, optionally dropping items that are neither buyable nor unlocked. The index lookups rebuild
 * the filtered array on every call, so an index they return only means something against the same
 * type and filter setting.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class EquipmentList
	{
		[SerializeField] private Equipment[] _equipment = new Equipment[0];

		public Equipment[] Equipment { get { return _equipment; } }
		public int Count { get { return _equipment.Length; } }

		public void LoadPrefsData()
		{
			for (int index = 0; index < _equipment.Length; index++)
			{
				_equipment[index].LoadPrefsData();
			}
		}

		/// <summary>
		/// Linear search by id. It returns the first match, or null when no item has that id.
		/// </summary>
		public Equipment Get(int id)
		{
			for (int index = 0; index < _equipment.Length; index++)
			{
				Equipment equipment = _equipment[index];
				if (equipment.Id.Equals(id))
				{
					return equipment;
				}
			}

			return null;
		}

		public Equipment GetAt(int index)
		{
			return index < Count ? _equipment[index] : null;
		}

		public Equipment[] GetArray(EEquipmentType type, bool ignoreNonBuyable = false)
		{
			ArrayList list = new ArrayList();

			for (int index = 0; index < _equipment.Length; index++)
			{
				Equipment equipment = _equipment[index];
				if (equipment.Type == type)
				{
					// With the filter on, an item is kept if it is buyable or already unlocked.
					// For example, a locked item that is not buyable is dropped, but an unlocked
					// one that is not buyable stays.
					if (!ignoreNonBuyable || equipment.IsBuyable || equipment.IsUnlocked)
						list.Add(equipment);
				}
			}

			return (Equipment[])list.ToArray(typeof(Equipment));
		}

		public int GetIndex(EEquipmentType type, int id, bool ignoreNonBuyable = false)
		{
			Equipment[] equipment = GetArray(type, ignoreNonBuyable);

			for (int index = 0; index < equipment.Length; index++)
			{
				if (equipment[index].Id == id)
					return index;
			}

			return -1;
		}

		/// <summary>
		/// Works like GetIndex, but positions follow ascending ShopSortingOrder. The sort runs on
		/// the new array from GetArray, so the stored order is left unchanged.
		/// </summary>
		public int GetSortedIndex(EEquipmentType type, int id, bool ignoreNonBuyable = false)
		{
			Equipment[] equipment = GetArray(type, ignoreNonBuyable);
			Array.Sort(equipment, (Equipment e0, Equipment e1)=>
			{
				return e0.ShopSortingOrder.CompareTo(e1.ShopSortingOrder);
			});

			for (int index = 0; index < equipment.Length; index++)
			{
				if (equipment[index].Id == id)
					return index;
			}

			return -1;
		}
	}
}
