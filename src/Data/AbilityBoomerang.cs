/*
 * Boomerang ability with no settings beyond the base; it only sets its component name.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityBoomerang : Ability
	{
		#region Constructors
		public AbilityBoomerang() : base()
		{
			_componentName = "AbilityControlBoomerang";
		}
		#endregion
	}
}
