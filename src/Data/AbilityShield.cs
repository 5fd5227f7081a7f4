/*
 * Shield settings: a facing direction, an angle value and an optional named collider.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityShield : Ability
	{
		#region Fields
		[HeaderAttribute("Collider")]
		[SerializeField]
		private bool		_useSpecificCollider = default(bool);

		[HeaderAttribute("Shield")]
		[SerializeField]
		private Vector2		_direction = new Vector2(-1, 0);

		[SerializeField]
		private float		_angle = 0.75f;

		/// <summary>
		/// Empty by default; UseSpecificCollider is a separate flag.
		/// </summary>
		[SerializeField]
		private string		_colliderName = string.Empty;
		#endregion


		#region Constructors
		public AbilityShield() : base()
		{
			_componentName = "AbilityControlShield";
		}
		#endregion


		#region Properties
		public Vector2 Direction { get { return _direction; } }
		public float Angle { get { return _angle; } }

		public bool UseSpecificCollider { get { return _useSpecificCollider; } }
		public string ColliderName { get { return _colliderName; } }
		#endregion
	}
}
