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
			Value = 0;
		}
	}

	public Counter Points { get; } = new Counter();
	public Counter Kills { get; } = new Counter();
	public Counter PowerFireActivations { get; } = new Counter();
	public Counter PowerFireKills { get; } = new Counter();
	public Counter PowerIceActivations { get; } = new Counter();
	public Counter PowerIceKills { get; } = new Counter();
	public Counter PowerLightningActivations { get; } = new Counter();
	public Counter PowerLightningKills { get; } = new Counter();
	public Counter PowerNatureActivations { get; } = new Counter();
	public Counter PowerNatureKills { get; } = new Counter();
	public Counter PowerDeathActivations { get; } = new Counter();
	public Counter PowerDeathKills { get; } = new Counter();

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
		Counter[] all = { Points, Kills, PowerFireActivations, PowerFireKills, PowerIceActivations, PowerIceKills, PowerLightningActivations, PowerLightningKills, PowerNatureActivations, PowerNatureKills, PowerDeathActivations, PowerDeathKills };
		for (int i = 0; i < all.Length; i++)
		{
			all[i].Reset();
		}
	}

	private static Counter Pick(EElementType element, Counter fire, Counter ice, Counter lightning, Counter nature, Counter death)
	{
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
