/*
 * Serialized berserker settings: element and death effect, damage, a collider description (layer
 * and tag names, offset, size), and a forward and back behaviour with delays, x positions and one
 * animation per phase. The class only holds these values and hands them out through read-only
 * properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityBerserker : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Berserker")]
		private EElementType	_elements = default(EElementType);

		[SerializeField]
		private EEffectType		_deathEffect = default(EEffectType);

		/// <summary>
		/// Both delays default to zero, unlike the other timings, and their properties are grouped
		/// with the behaviour positions rather than under this header.
		/// </summary>
		[SerializeField]
		private float			_forwardDelay = default(float);

		[SerializeField]
		private float			_backDelay = default(float);

		[SerializeField]
		private int				_damage = 1;

		[SerializeField]
		private bool			_allowUnitAbilities = true;


		/// <summary>
		/// Layer and tag are kept as names, not layer indices, both "Weapon" by default; nothing
		/// here checks that a layer or tag of that name exists.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Collider")]
		private string		_layer = "Weapon";

		[SerializeField]
		private string		_tag = "Weapon";

		[SerializeField]
		private Vector2		_offset = Vector2.zero;

		[SerializeField]
		private float		_size = 1;


		[SerializeField]
		[HeaderAttribute("Behaviour")]
		private bool		_isBehaviourEnabled = true;

		/// <summary>
		/// By default the back position (8) lies further along x than the forward one (1).
		/// </summary>
		[SerializeField]
		private float		_forwardXPosition = 1.0f;

		[SerializeField]
		private float		_backXPosition = 8.0f;


		/// <summary>
		/// One animation name per phase (forward delay, forward, back delay, back), each empty by
		/// default.
		/// </summary>
		[HeaderAttribute("Animation")]
		[SerializeField]
		private string		_forwardDelayAnimation = string.Empty;

		[SerializeField]
		private string		_forwardAnimation = string.Empty;

		[SerializeField]
		private string		_backDelayAnimation = string.Empty;

		[SerializeField]
		private string		_backAnimation = string.Empty;
		#endregion


		#region Constructors
		public AbilityBerserker() : base()
		{
			_componentName = "AbilityControlBerserker";
		}
		#endregion


		#region Properties
		public EElementType Elements { get { return _elements; } }
		public EEffectType DeathEffect { get { return _deathEffect; } }
		public int Damage { get { return _damage; } }
		public bool AllowUnitAbilities { get { return _allowUnitAbilities; } }


		public string Layer { get { return _layer; } }
		public string Tag { get { return _tag; } }
		public Vector2 Offset { get { return _offset; } }
		public float Size { get { return _size; } }



		public bool IsBehaviourEnabled { get { return _isBehaviourEnabled; } }
		public float ForwardDelay { get { return _forwardDelay; } }
		public float ForwardXPosition { get { return _forwardXPosition; } }
		public float BackDelay { get { return _backDelay; } }
		public float BackXPosition { get { return _backXPosition; } }



		public string ForwardDelayAnimation { get { return _forwardDelayAnimation; } }
		public string ForwardAnimation { get { return _forwardAnimation; } }
		public string BackDelayAnimation { get { return _backDelayAnimation; } }
		public string BackAnimation { get { return _backAnimation; } }
		#endregion
	}
}
