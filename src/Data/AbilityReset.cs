/*
 * Reset settings: the unit stats to regenerate, a once-only flag and an optional timed mode with
 * its time value, 1 by default.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityReset : Ability
	{
		#region Fields
		[SerializeField]
		private bool			_onlyOnce = default(bool);

		[SerializeField]
		[HeaderAttribute("Timed regeneration")]
		private bool			_isTimedEnabled = default(bool);

		[SerializeField]
		[HeaderAttribute("Regenerate")]
		private EUnitStat[]		_stats = new EUnitStat[0];
		
		[SerializeField]
		private float			_time = 1.0f;
		#endregion


		#region Constructors
		public AbilityReset() : base()
		{
			_componentName = "AbilityControlReset";
		}
		#endregion


		#region Properties
		public EUnitStat[] Stats { get { return _stats; } }
		public bool OnlyOnce { get { return _onlyOnce; } }
		public bool IsTimedEnabled { get { return _isTimedEnabled; } }
		public float Time { get { return _time; } }
		#endregion
	}
}
