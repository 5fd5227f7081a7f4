/*
 * Inspector-edited bash settings built on the shakable ones: bash time, a shielding requirement,
 * knockback distance, jump height and duration, animation names and a point-hit limit. The class
 * only stores these values and exposes them through read-only properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityBashable : AbilityShakable
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Knock back")]
		protected bool	_isKnockbackAble = default(bool);

		[SerializeField]
		protected bool	_returnToDefault = default(bool);

		[HeaderAttribute("Bash")]
		[SerializeField]
		protected float	_bashTime = 1;

		[SerializeField]
		protected bool	_requireShielding = true;

		/// <summary>
		/// Starts at -1 rather than zero, and nothing here clamps it, so KnockBackAmount returns -1
		/// unless the inspector sets a value.
		/// </summary>
		[SerializeField]
		protected float	_knockBackAmount = -1;

		[SerializeField]
		protected float	_knockBackJumpHeight = 0.3f;

		[SerializeField]
		protected float	_duration = 0.15f;

		[SerializeField]
		[HeaderAttribute("Animation")]
		protected string	_animation = string.Empty;

		[SerializeField]
		protected string	_returnToAnimation = string.Empty;

		[SerializeField]
		[HeaderAttribute("Points")]
		private int 		_maximumNumberOfPointHits = -1;
		#endregion


		#region Constructors
		public AbilityBashable() : base()
		{
			// Runs after Ability's initializer, so this name replaces the base default
			// "AbilityControl".
			_componentName = "AbilityControlBashable";
		}
		#endregion


		#region Properties
		public float BashTime { get { return _bashTime; } }
		public bool RequireShielding { get { return _requireShielding; } }
		public bool IsKnockbackAble { get { return _isKnockbackAble; } }
		public float KnockBackAmount { get { return _knockBackAmount; } }
		public float KnockBackJumpHeight { get { return _knockBackJumpHeight; } }
		public float Duration { get { return _duration; } }
		public string Animation { get { return _animation; } }
		public bool ReturnToDefault { get { return _returnToDefault; } }
		public string ReturnToAnimation { get { return _returnToAnimation; } }
		public int MaximumNumberOfPointHits { get { return _maximumNumberOfPointHits; } }
		#endregion
	}
}
