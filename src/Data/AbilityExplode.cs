/*
 * Explosion settings extending the shakable ones: an optional timer, an area shape (Circle or Box)
 * with size and offset, an element and death effect, and an optional custom death animation. The
 * class only stores and exposes these values.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityExplode : AbilityShakable
	{
		#region Types
		public enum EffectType : byte
		{
			Circle,
			Box
		}
		#endregion


		#region Fields
		[SerializeField]
		[HeaderAttribute("Timer")]
		private bool		_isTimerEnabled = default(bool);

		[SerializeField]
		private float		_timer = default(float);

		/// <summary>
		/// Defaults to Circle, the first member; Size stays a Vector2 for both shapes and defaults
		/// to (1, 1).
		/// </summary>
		[SerializeField]
		private EffectType	_type = default(EffectType);

		[HeaderAttribute("Element")]
		[SerializeField]
		private EElementType _elementType = default(EElementType);

		[SerializeField]
		private EEffectType	_deathEffect = default(EEffectType);

		/// <summary>
		/// The "Death" header sits on this flag, but the animation name is declared after Size and
		/// Offset, so the inspector shows it under the "Type" header.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Death (if killed by Explode)")]
		private bool		_useCustomDeathAnimation = default(bool);

		[HeaderAttribute("Type")]
		[SerializeField]
		private Vector2		_size = Vector2.one;

		[SerializeField]
		private Vector2		_offset = Vector2.zero;

		[SerializeField]
		private string		_customDeathAnimation = string.Empty;
		#endregion


		#region Constructors
		public AbilityExplode() : base()
		{
			_componentName = "AbilityControlExplode";
		}
		#endregion


		#region Properties
		public bool IsTimerEnabled { get { return _isTimerEnabled; } }
		public float Timer { get { return _timer; } }
		public Vector2 Size { get { return _size; } }
		public Vector2 Offset { get { return _offset; } }
		public EffectType Type { get { return _type; } }
		public EElementType ElementType { get { return _elementType; } }
		public EEffectType DeathEffect { get { return _deathEffect; } }
		public bool UseCustomDeathAnimation { get { return _useCustomDeathAnimation; } }
		public string CustomDeathAnimation { get { return _customDeathAnimation; } }
		#endregion
	}
}
