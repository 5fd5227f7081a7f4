/*
 * Screen-shake settings inherited by the bash and explode abilities: a flag, a duration, a
 * modifier of 0.5 by default and a direction.
 */
using UnityEngine;

namespace Data
{
	public class AbilityShakable : Ability
	{
		#region Fields
		[SerializeField]
		[HeaderAttribute("Shake")]
		protected bool		_shouldShakeScreen = default(bool);

		[SerializeField]
		protected float		_shakeDuration = default(float);

		[SerializeField]
		protected float		_shakeModifier = 0.5f;

		/// <summary>
		/// default(Vector2) is (0, 0) and the duration also defaults to zero, so a new instance has
		/// no shake direction.
		/// </summary>
		[SerializeField]
		protected Vector2	_shakeDirection = default(Vector2);
		#endregion


		#region Properties
		public bool ShouldShakeScreen { get { return _shouldShakeScreen; } }
		public float ShakeModifier { get { return _shakeModifier; } }
		public float ShakeDuration { get { return _shakeDuration; } }
		public Vector2 ShakeDirection { get { return _shakeDirection; } }
		#endregion
	}
}
