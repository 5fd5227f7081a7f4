/*
 * Innocent ability with no settings beyond the base; it only sets its component name.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityInnocent : Ability
	{
		#region Constructors
		public AbilityInnocent() : base()
		{
			_componentName = "AbilityControlInnocent";
		}
		#endregion
	}
}
