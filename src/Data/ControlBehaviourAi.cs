/*
 * AI control settings adding a statistics flag, death movement and duration, and a death effect
 * with delay, scale, offset and scaling options. The constructor sets the name and layer again
 * after the base constructor has already set them. All values are exposed through read-only
 * properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class ControlBehaviourAi : ControlBehaviour
	{
		#region Fields
		[HeaderAttribute("Statistics")]
		[SerializeField]
		protected bool				_useStatistics = true;

		[HeaderAttribute("Death")]
		[SerializeField]
		protected Vector2			_deathMovementDirection = Vector2.zero;

		[SerializeField]
		private float				_deathTime = 2.0f;

		[SerializeField]
		[HeaderAttribute("Death Effect")]
		private EEffectType			_effectType = default(EEffectType);

		[SerializeField]
		private float				_effectDelay = default(float);

		[SerializeField]
		private bool				_effectPostDeath = true;

		[SerializeField]
		private float				_effectScalingDelay = default(float);

		[SerializeField]
		private float				_effectScale = 1;

		[SerializeField]
		private Vector3				_effectOffset = Vector3.zero;



		/// <summary>
		/// Scaling is on by default with speed 5 and no delay, while the effect scale defaults to
		/// 1.
		/// </summary>
		[SerializeField]
		private bool				_useEffectScaling = true;

		[SerializeField]
		private float				_effectScalingSpeed = 5;
		#endregion


		#region Constructors
		public ControlBehaviourAi()
		{
			_componentName = "AiControls";
			// Repeats the base lookup of "Unit", so the layer ends up as the base default and only
			// the component name differs.
			_layer = LayerMask.NameToLayer("Unit");
		}
		#endregion


		#region Properties
		public bool UseStatistics { get { return _useStatistics; } }
		public Vector2 DeathMovementDirection { get { return _deathMovementDirection; } }
		public float DeathTime { get { return _deathTime; } }

		public EEffectType EffectType { get { return _effectType; } }
		public bool EffectPostDeath { get { return _effectPostDeath; } }
		public float EffectDelay { get { return _effectDelay; } }
		public float EffectScale { get { return _effectScale; } }
		public Vector3 EffectOffset { get { return _effectOffset; } }
		public bool UseEffectScaling { get { return _useEffectScaling; } }
		public float EffectScalingDelay { get { return _effectScalingDelay; } }
		public float EffectScalingSpeed { get { return _effectScalingSpeed; } }
		#endregion
	}
}
