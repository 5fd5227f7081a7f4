/*
 * Invulnerability settings: a custom behaviour flag, a return-weapon flag and two timed phases,
 * enabled and disabled, each with a duration of 2 by default and an animation name. Nothing here
 * switches between the phases; the class only exposes the values.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityInvulnerable : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Custom Behaviour")]
		protected bool	_isBehaviourEnabled = default(bool);

		/// <summary>
		/// Private, unlike its protected neighbours, and true by default.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Weapon")]
		private bool	_isReturnWeaponEnabled = true;


		/// <summary>
		/// Space(8) only adds inspector spacing between the two phase groups.
		/// </summary>
		[Space(8)]
		[SerializeField]
		protected float	_enabledTime = 2.0f;

		[SerializeField]
		protected string _enableAnimation = string.Empty;



		[Space(8)]
		[SerializeField]
		protected float	_disabledTime = 2.0f;

		[SerializeField]
		protected string	_disableAnimation = string.Empty;
		#endregion


		#region Constructors
		public AbilityInvulnerable() : base()
		{
			_componentName = "AbilityControlInvulnerable";
		}
		#endregion


		#region Properties
		public bool IsReturnWeaponEnabled { get { return _isReturnWeaponEnabled; } }
		public bool IsBehaviourEnabled { get { return _isBehaviourEnabled; } }
		public float EnabledTime { get { return _enabledTime; } }
		public string EnableAnimation { get { return _enableAnimation; } }
		public float DisabledTime { get { return _disabledTime; } }
		public string DisableAnimation { get { return _disableAnimation; } }
		#endregion
	}
}
