/*
 * Base settings for every ability: a component name and an enabled flag, both read-only through
 * properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Ability
	{
		#region Fields
		/// <summary>
		/// Each subclass constructor overwrites this default with its own component name.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Standard")]
		protected string		_componentName = "AbilityControl";

		[SerializeField]
		protected bool			_isEnabled = true;
		#endregion


		#region Constructors
		public Ability()
		{
		}
		#endregion


		#region Properties
		public string ComponentName { get { return _componentName; } }
		public bool IsEnabled { get { return _isEnabled; } }
		#endregion
	}
}
