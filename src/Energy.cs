using System;
using UnityEngine;

/// <summary>
/// The player's energy: a level that requires it takes one. Below the maximum one comes back every
/// regeneration time, also while the game is away; the count, the maximum and the time of the next
/// one are kept in the saved settings.
/// </summary>
public class Energy : MonoSingleton<Energy>
{
	#region Fields
	/// <summary>
	/// The new count, after each change.
	/// </summary>
	public Action<int> onEnergyCountChanged;

	private int value;
	private int maximum;
	private float timeLeft;
	#endregion


	#region Properties
	public int Value { get { return value; } }
	public int Maximum { get { return maximum; } }
	public bool IsFull { get { return value >= maximum; } }
	#endregion


	#region Methods
	protected override void Awake()
	{
		base.Awake();

		Data.Configuration configuration = DataStorage.Configuration;
		value = CPlayerPrefs.GetInt("Energy", configuration.DefaultEnergyCount);
		maximum = configuration.DefaultMaximumEnergyCount + CPlayerPrefs.GetInt("EnergyIncrease");
		DateTime next = Prefs.GetDateTime("EnergyTime");
		timeLeft = next == DateTime.MinValue ? configuration.EnergyRegenerationTime : (float)(next - DateTime.UtcNow).TotalSeconds;
		Regenerate();
	}

	private void Update()
	{
		if (!IsFull)
		{
			timeLeft -= Time.unscaledDeltaTime;
			Regenerate();
		}
	}

	/// <summary>
	/// Takes one; false, taking nothing, when there is none.
	/// </summary>
	public bool UseEnergy()
	{
		if (value == 0)
		{
			return false;
		}

		if (IsFull)
		{
			timeLeft = DataStorage.Configuration.EnergyRegenerationTime;
		}
		SetValue(value - 1);
		return true;
	}

	/// <summary>
	/// Adds the amount; a capped amount stops at the maximum.
	/// </summary>
	public void AddEnergy(int amount, bool isCapped = true)
	{
		int added = value + amount;
		SetValue(isCapped ? Mathf.Max(value, Mathf.Min(added, maximum)) : added);
	}

	public void FillEnergy()
	{
		SetValue(Mathf.Max(value, maximum));
	}

	public void AddToMaximum(int amount)
	{
		CPlayerPrefs.SetInt("EnergyIncrease", CPlayerPrefs.GetInt("EnergyIncrease") + amount, CPlayerPrefs.EPriority.Important);
		maximum += amount;
		SetValue(value);
	}

	/// <summary>
	/// The seconds until energy is full; -1 when it is full.
	/// </summary>
	public float TimeUntilFullEnergy()
	{
		return IsFull ? -1F : timeLeft + (maximum - value - 1) * DataStorage.Configuration.EnergyRegenerationTime;
	}

	/// <summary>
	/// Gives back one for each regeneration time that has passed.
	/// </summary>
	private void Regenerate()
	{
		int regained = 0;
		while (timeLeft <= 0F && value + regained < maximum)
		{
			regained++;
			timeLeft += DataStorage.Configuration.EnergyRegenerationTime;
		}

		if (regained > 0)
		{
			SetValue(value + regained);
		}
	}

	private void SetValue(int count)
	{
		value = count;
		CPlayerPrefs.SetInt("Energy", value, CPlayerPrefs.EPriority.Important);
		Prefs.SetDateTime("EnergyTime", DateTime.UtcNow.AddSeconds(timeLeft), CPlayerPrefs.EPriority.Important);
		if (onEnergyCountChanged != null)
		{
			onEnergyCountChanged(value);
		}
	}
	#endregion
}
