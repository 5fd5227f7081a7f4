/*
 * Lane-change settings: a pattern type and direction, timing (initial delay and change time), an
 * initial-inverse flag, and limits on lanes, changes and ping-pong count. The class only exposes
 * these values through read-only properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityLaneChange : Ability
	{
		#region Types
		public enum EType : byte
		{
			Random,
			PingPong,
			PingPongLimited,
			RandomPingPongLimited
		}

		public enum EDirection : byte
		{
			Random,
			Up,
			Down
		}
		#endregion


		#region Fields
		/// <summary>
		/// Both type and direction default to Random, the first member of each enum.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Type")]
		protected EType		_type = default(EType);

		[SerializeField]
		protected EDirection	_direction = default(EDirection);

		[SerializeField]
		protected bool		_alwaysChange = default(bool);


		[HeaderAttribute("Time")]
		[SerializeField]
		protected float		_delayTime = default(float);

		[SerializeField]
		protected bool		_initialIsInverse = default(bool);

		/// <summary>
		/// Defaults to 2; only the names of the PingPongLimited types tie it to them, and nothing
		/// here enforces that link.
		/// </summary>
		[SerializeField]
		protected int		_limitedPingPong = 2;


		/// <summary>
		/// Lane and change limits default to 1 and change time to 2; nothing here rejects zero or
		/// negative values.
		/// </summary>
		[SerializeField]
		[HeaderAttribute("Lane")]
		protected int			_maximumLanes = 1;
		
		[SerializeField]
		protected int			_maximumChanges = 1;
		
		[SerializeField]
		protected float			_changeTime = 2.0f;
		#endregion


		#region Constructors
		public AbilityLaneChange() : base()
		{
			_componentName = "AbilityControlLaneChange";
		}
		#endregion


		#region Properties
		public EType Type { get { return _type; } }
		public EDirection Direction { get { return _direction; } }
		public int LimitedPingPong { get { return _limitedPingPong; } }
		public int MaximumLanes { get { return _maximumLanes; } }
		public int MaximumChanges { get { return _maximumChanges; } }
		public bool AlwaysChange { get { return _alwaysChange; } }

		public float DelayTime { get { return _delayTime; } }
		public float ChangeTime { get { return _changeTime; } }
		public bool InitialIsInverse { get { return _initialIsInverse; } }
		#endregion
	}
}
