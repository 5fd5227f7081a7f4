/*
 * Keeps one game's counts as Counter objects: points, kills, and for each of the five elements its
 * power's activations and kills. Callers add to a counter through its property, or through
 * GetPowerActivations and GetPowerKills, which pick the counter by element. Each Add tells that
 * counter's listeners the new total. Reset zeroes every counter in place, so the same objects, and
 * the listeners on them, carry over to the next play.
 */
using System;

/// <summary>
/// What one game counts: points, kills, and for each element its power's activations and the
/// kills of that power.
/// </summary>
public class GameSessionStatistics
{
	/// <summary>
	/// A count that tells its listeners the new value after each change.
	/// </summary>
	public class Counter
	{
		/// <summary>
		/// Raised after every Add with the new total, even when the amount added is zero.
		/// </summary>
		public Action<int> onValueChanged;

		public int Value { get; private set; }

		public void Add(int amount)
		{
			Value += amount;
			if (onValueChanged != null)
			{
				onValueChanged(Value);
			}
		}

		public void Reset()
		{
			// This does not raise onValueChanged, so listeners keep the old count until the next
			// Add.
			Value = 0;
		}
	}

	private Counter points = new Counter();
	private Counter kills = new Counter();
	private Counter powerFireActivations = new Counter();
	private Counter powerFireKills = new Counter();
	private Counter powerIceActivations = new Counter();
	private Counter powerIceKills = new Counter();
	private Counter powerLightningActivations = new Counter();
	private Counter powerLightningKills = new Counter();
	private Counter powerNatureActivations = new Counter();
	private Counter powerNatureKills = new Counter();
	private Counter powerDeathActivations = new Counter();
	private Counter powerDeathKills = new Counter();

	public Counter Points { get { return points; } }
	public Counter Kills { get { return kills; } }
	public Counter PowerFireActivations { get { return powerFireActivations; } }
	public Counter PowerFireKills { get { return powerFireKills; } }
	public Counter PowerIceActivations { get { return powerIceActivations; } }
	public Counter PowerIceKills { get { return powerIceKills; } }
	public Counter PowerLightningActivations { get { return powerLightningActivations; } }
	public Counter PowerLightningKills { get { return powerLightningKills; } }
	public Counter PowerNatureActivations { get { return powerNatureActivations; } }
	public Counter PowerNatureKills { get { return powerNatureKills; } }
	public Counter PowerDeathActivations { get { return powerDeathActivations; } }
	public Counter PowerDeathKills { get { return powerDeathKills; } }

	public Counter GetPowerActivations(EElementType element)
	{
		return Pick(element, PowerFireActivations, PowerIceActivations, PowerLightningActivations, PowerNatureActivations, PowerDeathActivations);
	}

	public Counter GetPowerKills(EElementType element)
	{
		return Pick(element, PowerFireKills, PowerIceKills, PowerLightningKills, PowerNatureKills, PowerDeathKills);
	}

	/// <summary>
	/// Counts from zero again, as a restarted level does.
	/// </summary>
	public void Reset()
	{
		// These are the same twelve counters that the properties return. A counter added to the
		// class but left out of this list is not zeroed.
		Counter[] all = { Points, Kills, PowerFireActivations, PowerFireKills, PowerIceActivations, PowerIceKills, PowerLightningActivations, PowerLightningKills, PowerNatureActivations, PowerNatureKills, PowerDeathActivations, PowerDeathKills };
		for (int i = 0; i < all.Length; i++)
		{
			all[i].Reset();
		}
	}

	private static Counter Pick(EElementType element, Counter fire, Counter ice, Counter lightning, Counter nature, Counter death)
	{
		// The switch matches whole values only. Any value other than the four single flags listed,
		// such as None or Fire|Ice (3), returns the death counter.
		switch (element)
		{
			case EElementType.Fire: return fire;
			case EElementType.Ice: return ice;
			case EElementType.Lightning: return lightning;
			case EElementType.Nature: return nature;
			default: return death;
		}
	}
}
