/*
 * Runner settings: a modifier type from Modifier.ModType, defaulting to the enum's zero value, and
 * a speed multiplier, 2 by default.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityRunner : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Runner")]
		private Modifier.ModType		_modifierType = default(Modifier.ModType);

		[SerializeField]
		private float			_speedMultiplier = 2;
		#endregion


		#region Constructors
		public AbilityRunner() : base()
		{
			_componentName = "AbilityControlRunner";
		}
		#endregion


		#region Properties
		public Modifier.ModType	ModifierType { get { return _modifierType; } }
		public float SpeedMultiplier { get { return _speedMultiplier; } }
		#endregion
	}
}
