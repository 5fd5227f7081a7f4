using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// One wave of a level: its object layers, what ends it (a time or a condition), and its scale
	/// and time scale.
	/// </summary>
	[Serializable]
	public class WaveLayer : Layer<WaveObjectLayer>
	{
		[SerializeField] private EWaveType _type = EWaveType.Normal;
		[SerializeField] private float _time;
		[SerializeField] private EWaveConditionType _conditionType = EWaveConditionType.AllKilled;
		[SerializeField] private float _scale = 1F;
		[SerializeField] private float _timeScale = 1F;

		public EWaveType Type { get { return _type; } }
		public float Time { get { return _time; } }
		public EWaveConditionType ConditionType { get { return _conditionType; } }
		public float Scale { get { return _scale; } }
		public float TimeScale { get { return _timeScale; } }

		public WaveLayer() : base()
		{
		}

		public WaveLayer(EWaveType type, WaveObjectLayer[] objects) : base(objects)
		{
			_type = type;
		}

		public WaveLayer(EWaveType type, float time, WaveObjectLayer[] objects) : base(objects)
		{
			_type = type;
			_time = time;
		}
	}
}
