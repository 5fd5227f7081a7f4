/*
 * Serializable ability entry that names the component to use, defaulting to
 * EquipmentAbilityControl.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class EquipmentAbility
	{
		[Header("Component")]
		[SerializeField] protected string _componentName = "EquipmentAbilityControl";

		public string ComponentName { get { return _componentName; } }
	}
}
