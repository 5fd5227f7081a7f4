/*
 * Base control settings: component name, movement direction, physics layer and the unit's ability
 * list, read-only through properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class ControlBehaviour
	{
		#region Fields
		[SerializeField]
		[HideInInspector]
		protected string		_componentName = string.Empty;


		[HeaderAttribute("Movement")]
		[SerializeField]
		protected Vector2		_moveDirection = Vector2.zero;

		[SerializeField]
		[HideInInspector]
		protected int			_layer = default(int);
		

		/// <summary>
		/// Hidden from the inspector but still serialized, like the component name and layer.
		/// </summary>
		[HideInInspector]
		[SerializeField]
		protected Ability[]		_abilities = new Ability[0];
		#endregion


		#region Constructors
		public ControlBehaviour()
		{
			_componentName = "Controls";
			// NameToLayer returns -1 when no layer named "Unit" exists; subclasses assign their
			// own layer after this runs.
			_layer = LayerMask.NameToLayer("Unit");
		}
		#endregion


		#region Properties
		public string ComponentName { get { return _componentName; } }
		public int Layer { get { return _layer; } }

		public Vector2 MoveDirection { get { return _moveDirection; } }

		public Ability[] Abilities { get { return _abilities; } }
		#endregion
	}
}
