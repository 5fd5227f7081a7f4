using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// One unit of a wave: which unit, in which lane, and how far along the lane it spawns.
	/// </summary>
	[Serializable]
	public class WaveObject : AData
	{
		[SerializeField] private int _lane;
		[SerializeField] private int _unitId;
		[SerializeField] private float _position;

		public int Lane { get { return _lane; } }
		public int UnitId { get { return _unitId; } }
		public float Position { get { return _position; } }

		public WaveObject()
		{
		}

		public WaveObject(int lane, int unitId, float position)
		{
			_lane = lane;
			_unitId = unitId;
			_position = position;
		}
	}
}
