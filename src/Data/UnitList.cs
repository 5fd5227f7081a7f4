using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class UnitList
	{
		[SerializeField] private Unit[] _units = new Unit[0];

		public int Count { get { return _units.Length; } }

		/// <summary>
		/// The unit with this id, or null.
		/// </summary>
		public Unit Get(int id)
		{
			for (int index = 0; index < _units.Length; index++)
			{
				if (_units[index].Id == id)
					return _units[index];
			}

			return null;
		}
	}
}
