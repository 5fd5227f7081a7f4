/*
 * Serializable game mode settings. A base type holds an asset id, and three subclasses add their
 * own data. GMEndless adds pattern collections, a count of individual patterns, a layer-type flag
 * and a waves-until-hardest-difficulty count. GMTarget adds an x offset and a throw count.
 * GMUnitDrag adds a list of unit ids with counts. Every field is read-only through properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class GameMode
	{
		[Header("Asset")]
		[SerializeField] protected int _assetId = -1;

		public int AssetId { get { return _assetId; } }
	}

	[Serializable]
	public class GMEndless : GameMode
	{
		[SerializeField] private int _amountOfIndividualPatterns;

		[Header("Difficulty")]
		[SerializeField] private int _wavesUntilHardestDifficulty;

		[Header("Generation")]
		[SerializeField] private PatternCollection[] _patterns = new PatternCollection[0];
		[SerializeField] private bool _useLayerTypes = true;

		public PatternCollection[] Patterns { get { return _patterns; } }
		public int AmountOfIndividualPatterns { get { return _amountOfIndividualPatterns; } }
		public bool UseLayerTypes { get { return _useLayerTypes; } }
		public int WavesUntilHardestDifficulty { get { return _wavesUntilHardestDifficulty; } }
	}

	[Serializable]
	public class GMTarget : GameMode
	{
		[PANote("Wave offset on the xAxis", false)]
		[SerializeField] private float _xOffset = -10F;

		[PANote("Throws available", false)]
		[SerializeField] private int _throwsAvailable = 1;

		public float XOffset { get { return _xOffset; } }
		public int ThrowsAvailable { get { return _throwsAvailable; } }
	}

	[Serializable]
	public class GMUnitDrag : GameMode
	{
		/// <summary>
		/// Pairs a unit id with a count. Because it is a struct, reading an element of the array
		/// gives a copy.
		/// </summary>
		[Serializable]
		public struct Unit
		{
			public int id;
			public int count;
		}

		[PAUnit][Header("Unit Ids")]
		[SerializeField] protected Unit[] _units = new Unit[0];

		public Unit[] Units { get { return _units; } }
	}
}
