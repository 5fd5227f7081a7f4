/*
 * Decides when a drop of a given type happens as samples are counted. Setup, called for each drop
 * slot, builds a countdown in current from the chosen distribution. Each AddSample lowers the
 * countdown, and Evaluate reports a drop once it reaches zero (or, for Random, on a random roll).
 * GetDropCount then picks how many items drop, and Next rearms the countdown. Once-per-game drops
 * are checked against prefs in Setup and recorded by Next.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class WODElement
	{
		public enum EDistributionType : byte
		{
			Even = 0,
			Random = 1,
			Range = 2,
			RangeOnce = 3
		}

		[SerializeField][Header("Options")] protected bool _activatedOnceInEntireGame;
		[SerializeField][Header("Type")] protected EDropType _type;
		[SerializeField] protected EDistributionType _distributionType;

		/// <summary>
		/// Even
		/// </summary>
		[Header("Even")]
		[SerializeField] protected int _value = 5;
		[Header("Range")]
		[SerializeField] protected int _minimumValue = 3;
		[SerializeField] protected int _maximumValue = 5;
		/// <summary>
		/// Random
		/// </summary>
		[Header("Random")]
		[SerializeField] protected float _rValue = 0.5F;
		/// <summary>
		/// Range Once
		/// </summary>
		[Header("Range Once (Number of times present in level)")]
		[SerializeField] protected int _minimumOnceValue = 1;
		[SerializeField] protected int _maximumOnceValue = 1;
		/// <summary>
		/// Drop amount
		/// </summary>
		[Header("Drop Amount")]
		[SerializeField] protected int _minimumDrop = 1;
		[SerializeField] protected int _maximumDrop = 1;

		/// <summary>
		/// Countdown of samples left before the next drop. A value of int.MaxValue means no further
		/// drop.
		/// </summary>
		protected int current;

		private int currentValueIndex;
		/// <summary>
		/// For RangeOnce, the gaps between planned drops, used in order through currentValueIndex.
		/// </summary>
		private int[] currentValues = new int[0];
		private int dropIndex = -1;
		private bool isFinal;
		private int temporaryValueModifier;
		private float temporaryRandomModifier;

		public bool ActivatedOnceInEntireGame { get { return _activatedOnceInEntireGame; } }
		public EDropType Type { get { return _type; } }
		public EDistributionType DistributionType { get { return _distributionType; } }
		public int Value { get { return _value; } }
		public int MinimumValue { get { return _minimumValue; } }
		public int MaximumValue { get { return _maximumValue; } }
		public float RandomValue { get { return _rValue; } }
		public int MinimumOnceValue { get { return _minimumOnceValue; } }
		public int MaximumOnceValue { get { return _maximumOnceValue; } }
		public int MinimumDrop { get { return _minimumDrop; } }
		public int MaximumDrop { get { return _maximumDrop; } }
		public bool HasActivatedOnce { get; private set; }

		public void SetEven(EDropType type, int value, int minimumDrop, int maximumDrop)
		{
			_type = type;
			_distributionType = EDistributionType.Even;
			_value = value;
			_minimumDrop = minimumDrop;
			_maximumDrop = maximumDrop;
		}

		public void SetRandom(EDropType type, float random, int minimumDrop, int maximumDrop)
		{
			_type = type;
			_distributionType = EDistributionType.Random;
			_rValue = random;
			_minimumDrop = minimumDrop;
			_maximumDrop = maximumDrop;
		}

		public virtual void Setup(int index, bool isFinal)
		{
			dropIndex = index;
			this.isFinal = isFinal;

			LevelInfo levelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
			// The once-per-game state applies only if the element is marked for it and prefs
			// record a drop for this world, level, slot and final flag.
			HasActivatedOnce = _activatedOnceInEntireGame && Prefs.GetDropOnce(levelInfo.WorldId, levelInfo.Id, index, isFinal);

			if (_distributionType == EDistributionType.Even)
			{
				// For Even, _value 5 with a modifier of 1 gives a countdown of 6. An element that
				// is already used up waits at int.MaxValue.
				current = HasActivatedOnce ? int.MaxValue : (_value + temporaryValueModifier);
			}
			else if (_distributionType == EDistributionType.Range)
			{
				// Defaults of 3 and 5 with no modifier give a countdown of 3, 4 or 5.
				current = HasActivatedOnce ? int.MaxValue : UnityEngine.Random.Range(_minimumValue + temporaryValueModifier, _maximumValue + temporaryValueModifier + 1);
			}
			else if (_distributionType == EDistributionType.RangeOnce)
			{
				Level level = MonoSingleton<LevelController>.Instance.CurrentLevel;

				if (HasActivatedOnce)
				{
					current = int.MaxValue;

					currentValues = new int[0];
					currentValueIndex = 0;
				}
				else
				{
					int unitCount = level.GetUnitCount(levelInfo.Waves);

					// Upper bound is raised by one because the int Random.Range excludes the maximum;
					// clamped to the level's unit count.
					int count = Mathf.Clamp(UnityEngine.Random.Range(_minimumOnceValue + temporaryValueModifier, _maximumOnceValue + temporaryValueModifier + 1), 0, unitCount);

					current = int.MaxValue;

					if (count != 0)
					{
						currentValues = new int[count];

						// Splits the level's units into count equal slices and picks a gap inside
						// each one. For example, 10 units and 3 drops give an area of 3.33 and
						// rounded slice bounds of 0, 3, 7 and 10. The gaps then come from
						// Random.Range(1, 3), (1, 4) and (1, 3).
						float area = unitCount / (float)count;

						float min = 0;

						for (int index0 = 0; index0 < count; index0++)
						{
							int previousMin = Mathf.RoundToInt(min);

							min += area;

							currentValues[index0] = UnityEngine.Random.Range(1, Mathf.RoundToInt(min) - previousMin);
						}

						current = currentValues[0];
					}
				}
			}
		}

		public virtual void AddSample()
		{
			// Each sample moves the countdown one step. The Random type never reads it.
			current--;
		}

		public virtual bool Evaluate()
		{
			bool result = false;

			if (_distributionType == EDistributionType.Even || _distributionType == EDistributionType.Range || _distributionType == EDistributionType.RangeOnce)
			{
				// Count-based types fire once the countdown is at or below zero, and they keep
				// firing until Next rearms it.
				result = (current <= 0);
			}
			else if (_distributionType == EDistributionType.Random)
			{
				// For example, _rValue 0.5 with a random modifier of 0.1 fires on roughly 60% of
				// calls.
				result = (UnityEngine.Random.value < (_rValue + temporaryRandomModifier));
			}

			return result;
		}

		public virtual int GetDropCount()
		{
			// The +1 makes _maximumDrop inclusive, so the defaults of 1 and 1 always give 1.
			return UnityEngine.Random.Range(_minimumDrop, _maximumDrop + 1);
		}

		/// <summary>
		/// Call after a drop; moves the countdown to the next drop and records a once-per-game drop
		/// in prefs, after which it drops no more.
		/// </summary>
		public virtual void Next()
		{
			if (_distributionType == EDistributionType.Even)
			{
				current = _value + temporaryValueModifier;
			}
			else if (_distributionType == EDistributionType.Random)
			{
				current = 0;
			}
			else if (_distributionType == EDistributionType.Range)
			{
				current = UnityEngine.Random.Range(_minimumValue + temporaryValueModifier, _maximumValue + 1 + temporaryValueModifier);
			}
			else
			{
				// RangeOnce moves to the next planned gap. Past the last gap, the countdown waits
				// at int.MaxValue.
				currentValueIndex++;
				current = currentValueIndex < currentValues.Length ? currentValues[currentValueIndex] : int.MaxValue;
			}

			if (_activatedOnceInEntireGame)
			{
				LevelInfo levelInfo = MonoSingleton<LevelController>.Instance.CurrentInfo;
				// Without current level info, nothing is recorded and the countdown keeps the
				// value set above.
				if (levelInfo != null)
				{
					HasActivatedOnce = true;

					Prefs.SetDropOnce(levelInfo.WorldId, levelInfo.Id, dropIndex, isFinal);
					current = int.MaxValue;
				}
			}
		}

		public void SetTemporaryModifier(int value)
		{
			temporaryValueModifier = value;
		}

		public void SetTemporaryRandomModifier(float value)
		{
			temporaryRandomModifier = value;
		}

		/// <summary>
		/// Resets the counting state and the value modifier. The random modifier and
		/// HasActivatedOnce keep their values until they are set again.
		/// </summary>
		public virtual void Clear()
		{
			current = 0;

			currentValues = new int[0];
			currentValueIndex = 0;

			temporaryValueModifier = 0;
		}
	}
}
