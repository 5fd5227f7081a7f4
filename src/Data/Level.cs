/*
 * Defines a level: lane geometry and spawn options, plus a two-level tree of wave layers whose
 * child layers hold wave objects with unit ids. The lane getters return the level's own values
 * only when custom options are on; otherwise they read the shared configuration. The query methods
 * filter the tree with a WaveLayerInformation. They first keep the top layers that are active in
 * its Information, then filter each top layer's children using the object-layer information stored
 * under that top layer's id. Finally they count or collect unit ids from the objects that remain.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Level : AData
	{
		[Header("Options")]
		[SerializeField] private bool _useCustomOptions;
		[SerializeField] private ELaneSpawnPosition _laneSpawnPosition;

		[Header("Description")]
		[SerializeField] private string _description = string.Empty;

		[Header("Waves")]
		[SerializeField] private WaveLayer[] _waveLayers = new WaveLayer[0];

		[SerializeField] private int _laneCount = 6;

		[SerializeField] private float _laneXDistance = 1.26F;
		[SerializeField] private float _laneYDistance = 2.2F;
		[SerializeField] private float _laneYStartPosition = -8.2F;
		[SerializeField] private float _spawnMovementSpeed = 2F;
		[SerializeField] private float _timeScale = 1F;

		public string Description { get { return _description; } }

		public WaveLayer[] WaveLayers { get { return _waveLayers; } }

		public bool UseCustomOptions { get { return _useCustomOptions; } }

		/// <summary>
		/// Each lane getter chooses its source by _useCustomOptions. For example, with the flag
		/// off, LaneCount reads DataStorage.Configuration.LaneCount and the serialized default of 6
		/// is ignored.
		/// </summary>
		public int LaneCount { get { return _useCustomOptions ? _laneCount : DataStorage.Configuration.LaneCount; } }
		public float LaneXDistance { get { return _useCustomOptions ? _laneXDistance : DataStorage.Configuration.LaneXDistance; } }
		public float LaneYDistance { get { return _useCustomOptions ? _laneYDistance : DataStorage.Configuration.LaneYDistance; } }
		public ELaneSpawnPosition LaneSpawnPosition { get { return _useCustomOptions ? _laneSpawnPosition : DataStorage.Configuration.LaneSpawnPosition; } }
		public float LaneYStartPosition { get { return _useCustomOptions ? _laneYStartPosition : DataStorage.Configuration.LaneYStartPosition; } }
		public float SpawnMovementSpeed { get { return _useCustomOptions ? _spawnMovementSpeed : DataStorage.Configuration.SpawnMovementSpeed; } }
		/// <summary>
		/// Unlike the other getters, TimeScale falls back to 1 rather than to the configuration
		/// when custom options are off.
		/// </summary>
		public float TimeScale { get { return _useCustomOptions ? _timeScale : 1F; } }

		public Level() : base()
		{
			_id = -1;
		}

		/// <summary>
		/// Counts wave objects, not distinct units. For example, two usable top layers, each with
		/// one usable child of 3 objects, give 6. Each usable top layer needs object-layer
		/// information stored under its own id.
		/// </summary>
		public int GetUnitCount(WaveLayerInformation information)
		{
			int count = 0;

			Layer<WaveObjectLayer>[] layers0 = LayerUtility.GetAvailableLayers(_waveLayers, information.Information);
			for (int index0 = 0; index0 < layers0.Length; index0++)
			{
				Layer<WaveObjectLayer> layer = layers0[index0];
				LayerInformation information0 = information.GetLayer(layer.Id);

				Layer<WaveObject>[] layers1 = LayerUtility.GetAvailableLayers(layer.Objects, information0);
				for (int index1 = 0; index1 < layers1.Length; index1++)
				{
					count += layers1[index1].Count;
				}
			}

			return count;
		}

		/// <summary>
		/// Gives the same count, but starts at the given position in the filtered top-layer list
		/// rather than in the raw array. For example, index 1 skips the first usable layer. An
		/// index at or past the list length yields 0.
		/// </summary>
		public int GetUnitCountFrom(WaveLayerInformation information, int index)
		{
			int count = 0;

			Layer<WaveObjectLayer>[] layers0 = LayerUtility.GetAvailableLayers(_waveLayers, information.Information);
			for (; index < layers0.Length; index++)
			{
				Layer<WaveObjectLayer> layer = layers0[index];
				LayerInformation information0 = information.GetLayer(layer.Id);

				Layer<WaveObject>[] layers1 = LayerUtility.GetAvailableLayers(layer.Objects, information0);
				for (int index1 = 0; index1 < layers1.Length; index1++)
				{
					count += layers1[index1].Count;
				}
			}

			return count;
		}

		/// <summary>
		/// Counts occurrences, so a unit placed three times across usable layers counts as 3.
		/// </summary>
		public int GetUnitCount(WaveLayerInformation information, int unitId)
		{
			int count = 0;

			Layer<WaveObjectLayer>[] layers0 = LayerUtility.GetAvailableLayers(_waveLayers, information.Information);
			for (int index0 = 0; index0 < layers0.Length; index0++)
			{
				Layer<WaveObjectLayer> layer = layers0[index0];
				LayerInformation information0 = information.GetLayer(layer.Id);

				Layer<WaveObject>[] layers1 = LayerUtility.GetAvailableLayers(layer.Objects, information0);
				for (int index1 = 0; index1 < layers1.Length; index1++)
				{
					Layer<WaveObject> layer1 = layers1[index1];
					for (int index2 = 0; index2 < layer1.Count; index2++)
					{
						if (layer1.Objects[index2].UnitId == unitId)
							count++;
					}
				}
			}

			return count;
		}

		/// <summary>
		/// Follows the same walk as the unit-id count but returns true at the first match.
		/// </summary>
		public bool HasUnit(WaveLayerInformation information, int unitId)
		{
			Layer<WaveObjectLayer>[] layers0 = LayerUtility.GetAvailableLayers(_waveLayers, information.Information);
			for (int index0 = 0; index0 < layers0.Length; index0++)
			{
				Layer<WaveObjectLayer> layer = layers0[index0];
				LayerInformation information0 = information.GetLayer(layer.Id);

				Layer<WaveObject>[] layers1 = LayerUtility.GetAvailableLayers(layer.Objects, information0);
				for (int index1 = 0; index1 < layers1.Length; index1++)
				{
					Layer<WaveObject> layer1 = layers1[index1];
					for (int index2 = 0; index2 < layer1.Count; index2++)
					{
						if (layer1.Objects[index2].UnitId == unitId)
							return true;
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Ignores layer information and walks every layer and object. Each id is kept once, in
		/// first-seen order, using a linear Contains check.
		/// </summary>
		public int[] GetUniqueUnits()
		{
			ArrayList unitIds = new ArrayList();

			for (int index0 = 0; index0 < _waveLayers.Length; index0++)
			{
				WaveLayer layer = _waveLayers[index0];
				for (int index1 = 0; index1 < layer.Count; index1++)
				{
					WaveObjectLayer objects = layer.Objects[index1];
					for (int index2 = 0; index2 < objects.Count; index2++)
					{
						WaveObject waveObject = objects.Objects[index2];
						if (!unitIds.Contains((waveObject.UnitId)))
							unitIds.Add((waveObject.UnitId));
					}
				}
			}

			return (int[])unitIds.ToArray(typeof(int));
		}

		/// <summary>
		/// Filtered version of the method above, with the same first-seen ordering and removal of
		/// duplicates.
		/// </summary>
		public int[] GetUniqueUnits(WaveLayerInformation information)
		{
			ArrayList unitIds = new ArrayList();

			Layer<WaveObjectLayer>[] layers0 = LayerUtility.GetAvailableLayers(_waveLayers, information.Information);
			for (int index0 = 0; index0 < layers0.Length; index0++)
			{
				Layer<WaveObjectLayer> layer = layers0[index0];
				LayerInformation information0 = information.GetLayer(layer.Id);

				Layer<WaveObject>[] layers1 = LayerUtility.GetAvailableLayers(layer.Objects, information0);
				for (int index1 = 0; index1 < layers1.Length; index1++)
				{
					Layer<WaveObject> objects = layers1[index1];
					for (int index2 = 0; index2 < objects.Count; index2++)
					{
						WaveObject waveObject = objects.Objects[index2];
						if (!unitIds.Contains((waveObject.UnitId)))
							unitIds.Add((waveObject.UnitId));
					}
				}
			}

			return (int[])unitIds.ToArray(typeof(int));
		}

		/// <summary>
		/// Stores the caller's array reference itself rather than a copy.
		/// </summary>
		public void SetWaves(WaveLayer[] waves)
		{
			_waveLayers = waves;
		}
	}
}
