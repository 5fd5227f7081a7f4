using System;
using System.Collections;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// Patterns that the level generator builds new levels from: those of the levels in its
	/// interval, gathered at run time.
	/// </summary>
	[Serializable]
	public class PatternCollection
	{
		[SerializeField] private GeneratorInterval _interval = new GeneratorInterval();

		private ArrayList patterns = new ArrayList();

		public GeneratorInterval Interval { get { return _interval; } }

		/// <summary>
		/// The gathered patterns: single patterns and groups of them.
		/// </summary>
		public ArrayList Patterns { get { return patterns; } }
	}

	/// <summary>
	/// The levels from one world and level to another, both included.
	/// </summary>
	[Serializable]
	public class GeneratorInterval
	{
		[SerializeField] private int _fromWorldId = 1;
		[SerializeField] private int _fromLevelId = 1;
		[SerializeField] private int _toWorldId = 1;
		[SerializeField] private int _toLevelId = 1;

		public int FromWorldId { get { return _fromWorldId; } }
		public int FromLevelId { get { return _fromLevelId; } }
		public int ToWorldId { get { return _toWorldId; } }
		public int ToLevelId { get { return _toLevelId; } }
	}

	/// <summary>
	/// A unit's place in a pattern: how far along the lane, which lane, which unit.
	/// </summary>
	public struct PatternPosition
	{
		public float position;
		public int lane;
		public int unitId;

		public PatternPosition(float position, int lane, int unitId)
		{
			this.position = position;
			this.lane = lane;
			this.unitId = unitId;
		}
	}

	/// <summary>
	/// The units of one wave, taken from a level, with the wave's type and its delay time. Two
	/// patterns with the same units in the same places are the same.
	/// </summary>
	public class GeneratorPattern
	{
		private PatternPosition[] positions = new PatternPosition[0];

		public PatternPosition[] Positions { get { return positions; } }
		public EWaveType WaveType { get; set; }
		public float Time { get; set; }

		/// <summary>
		/// The ids of the units in the pattern, each once.
		/// </summary>
		public int[] LevelUnitIds
		{
			get
			{
				ArrayList ids = new ArrayList();
				foreach (PatternPosition p in positions)
				{
					if (!ids.Contains(p.unitId)) ids.Add(p.unitId);
				}
				return (int[])ids.ToArray(typeof(int));
			}
		}

		public void AddToPositions(PatternPosition position)
		{
			Array.Resize(ref positions, positions.Length + 1);
			positions[positions.Length - 1] = position;
		}

		public bool IsSingleUnit()
		{
			return LevelUnitIds.Length == 1;
		}

		/// <summary>
		/// True when each of the pattern's units is among the unit ids.
		/// </summary>
		public bool IsValid(int[] unitIds)
		{
			foreach (int id in LevelUnitIds)
			{
				if (Array.IndexOf(unitIds, id) < 0) return false;
			}
			return true;
		}

		public override bool Equals(object obj)
		{
			GeneratorPattern other = obj as GeneratorPattern;
			if (other == null || other.GetType() != GetType() || other.WaveType != WaveType || other.positions.Length != positions.Length)
			{
				return false;
			}
			for (int i = 0; i < positions.Length; i++)
			{
				if (!positions[i].Equals(other.positions[i])) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return positions.Length;
		}
	}

	/// <summary>
	/// A group of patterns of waves that follow each other.
	/// </summary>
	public class MultiGeneratorPattern
	{
		private GeneratorPattern[] patterns = new GeneratorPattern[0];

		public GeneratorPattern[] Patterns { get { return patterns; } }

		public void AddPattern(GeneratorPattern pattern)
		{
			Array.Resize(ref patterns, patterns.Length + 1);
			patterns[patterns.Length - 1] = pattern;
		}

		public override bool Equals(object obj)
		{
			MultiGeneratorPattern other = obj as MultiGeneratorPattern;
			if (other == null || other.patterns.Length != patterns.Length)
			{
				return false;
			}
			for (int i = 0; i < patterns.Length; i++)
			{
				if (!patterns[i].Equals(other.patterns[i])) return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			return patterns.Length;
		}
	}
}
