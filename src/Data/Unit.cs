using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A unit that waves spawn, or the player: its icon, its control behaviour and its equipment.
	/// </summary>
	[Serializable]
	public class Unit : AData
	{
		[SerializeField] private string _iconName = string.Empty;
		[SerializeField] private int _iconSortingOrder;
		[SerializeField] private ControlBehaviour _behaviour = new ControlBehaviour();
		[SerializeField] private int[] _equipment = new int[0];

		public string IconName { get { return _iconName; } }
		public int IconSortingOrder { get { return _iconSortingOrder; } }
		public ControlBehaviour Behaviour { get { return _behaviour; } }

		/// <summary>
		/// The ids of the equipment the unit carries; a thrower's first item is its weapon.
		/// </summary>
		public int[] Equipment { get { return _equipment; } }

		public void SetEquipment(int[] equipmentIds)
		{
			_equipment = equipmentIds;
		}
	}
}
