/*
 * Player control settings: vertical position limits, line sampling values, a fade time and
 * per-environment line settings. GetSettings picks the entry whose environment id matches and
 * falls back to a fresh default. The constructor assigns the "Player" layer in place of the base
 * "Unit" layer.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class ControlBehaviourPlayer : ControlBehaviour
	{
		#region Types
		/// <summary>
		/// Pairs an environment id with a line colour, white by default.
		/// </summary>
		[Serializable]
		public class LineSettings
		{
			#region Fields
			[SerializeField]
			private int		_environmentId = default(int);

			[SerializeField]
			private Color	_color = Color.white;
			#endregion


			#region Constructors
			public LineSettings()
			{
			}
			#endregion


			#region Properties
			public int EnvironmentId { get { return _environmentId; } }
			public Color Color { get { return _color; } }
			#endregion
		}
		#endregion


		#region Fields
		/// <summary>
		/// Both limits default to zero; nothing checks that the minimum is below the maximum.
		/// </summary>
		[SerializeField]
		protected float		_maxYPosition = default(float);

		[SerializeField]
		protected float		_minYPosition = default(float);


		[HeaderAttribute("Samples")]
		[SerializeField]
		protected int		_initialSampleCount = 256;

		[SerializeField]
		protected float		_distanceBetweenSamples = 0.25f;

		[HeaderAttribute("Line")]
		[SerializeField]
		protected LineSettings[]	_settings = new LineSettings[0];

		[SerializeField]
		protected float				_lineFadeTime = 0.5f;
		#endregion


		#region Constructors
		public ControlBehaviourPlayer()
		{
			_componentName = "PlayerControls";
			_layer = LayerMask.NameToLayer("Player");
		}
		#endregion


		#region Properties
		public int InitialSampleCount { get { return _initialSampleCount; } }
		public float DistanceBetweenSamples { get { return _distanceBetweenSamples; } }
		public LineSettings[] settings { get { return _settings; } }
		public float LineFadeTime { get { return _lineFadeTime; } }
		public float MaxYPosition { get { return _maxYPosition; } }
		public float MinYPosition { get { return _minYPosition; } }
		#endregion


		#region Methods
		/// <summary>
		/// A linear search returns the first entry with a matching id, so later duplicates are
		/// never returned; without a match it builds a new LineSettings (id 0, white) on each call,
		/// so callers never share the fallback.
		/// </summary>
		public LineSettings GetSettings(int environmentId)
		{
			for(int i = 0; i < _settings.Length; i++)
			{
				LineSettings setting = _settings[i];
				if(setting.EnvironmentId == environmentId)
				{
					return setting;
				}
			}

			// defaults
			return new LineSettings();
		}
		#endregion
	}
}
