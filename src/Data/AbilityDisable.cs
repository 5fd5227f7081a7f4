/*
 * Ability settings listing other abilities by name; the array starts empty rather than null, so a
 * new instance lists none.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityDisable : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Abilities")]
		private string[]		_abilities = new string[0];
		#endregion


		#region Constructors
		public AbilityDisable() : base()
		{
			_componentName = "AbilityControlDisable";
		}
		#endregion


		#region Properties
		public string[] Abilities { get { return _abilities; } }
		#endregion
	}
}
