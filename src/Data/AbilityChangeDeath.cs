/*
 * Ability settings that add one animation name, empty by default, to the base component name and
 * enabled flag.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityChangeDeath : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Animation")]
		protected string _animation = string.Empty;
		#endregion


		#region Constructors
		public AbilityChangeDeath() : base()
		{
			_componentName = "AbilityControlChangeDeath";
		}
		#endregion


		#region Properties
		public string Animation { get { return _animation; } }
		#endregion
	}
}
