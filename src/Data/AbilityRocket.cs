/*
 * Rocket settings for two phases, ground and flight, each with a duration of 1 by default and an
 * animation name, plus a starting-phase flag and a flight movement delay.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityRocket : Ability
	{
		#region Fields
		[HeaderAttribute("Rocket")]
		[SerializeField]
		private bool	_isInitiallyGrounded = default(bool);

		[Space(8)]
		[SerializeField]
		private float	_groundTime = 1.0f;

		[SerializeField]
		private string	_groundAnimation = string.Empty;


		[Space(8)]
		[SerializeField]
		private float 	_flightTime = 1.0f;

		/// <summary>
		/// Defaults to 0.2, shorter than the 1.0 flight time; nothing here keeps it below
		/// FlightTime.
		/// </summary>
		[SerializeField]
		private float	_flightMovementDelay = 0.2f;

		[SerializeField]
		private string	_flightAnimation = string.Empty;
		#endregion


		#region Constructors
		public AbilityRocket() : base()
		{
			_componentName = "AbilityControlRocket";
		}
		#endregion


		#region Properties
		public bool IsInitiallyGrounded { get { return _isInitiallyGrounded; } }

		public float GroundTime { get { return _groundTime; } }
		public string GroundAnimation { get { return _groundAnimation; } }

		public float FlightTime { get { return _flightTime; } }
		public float FlightMovementDelay { get { return _flightMovementDelay; } }
		public string FlightAnimation { get { return _flightAnimation; } }
		#endregion
	}
}
