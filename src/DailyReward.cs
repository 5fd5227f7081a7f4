using System;
using UnityEngine;

/// <summary>
/// The daily reward calendar: one reward a day, from day 1 to the last of the configuration's
/// daily content and round again. A claim marks today collected; the next day's reward opens at
/// the start of the next day (UTC), when the day moves on.
/// </summary>
public class DailyReward : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// The current day and whether its reward is collected, when the day moves on and at start.
	/// </summary>
	public static Action<int, bool> onDayChanged;
	public static Action onCollected;

	private const string DayKey = "DailyDay";
	private const string CollectedKey = "DailyCollected";

	private bool wasCollected;
	#endregion


	#region Properties
	public static int Day
	{
		get
		{
			MoveOn();
			return CPlayerPrefs.GetInt(DayKey, 1);
		}
	}

	public static bool Collected
	{
		get
		{
			MoveOn();
			return Prefs.GetDateTime(CollectedKey) != DateTime.MinValue;
		}
	}
	#endregion


	#region Methods
	/// <summary>
	/// The time until the next day's reward opens; zero while today's is not collected.
	/// </summary>
	public static TimeSpan GetTimeTillNext()
	{
		DateTime collected = Prefs.GetDateTime(CollectedKey);
		return collected == DateTime.MinValue ? TimeSpan.Zero : collected.Date.AddDays(1) - DateTime.UtcNow;
	}

	private void Start()
	{
		wasCollected = Collected;
		if (onDayChanged != null)
		{
			onDayChanged(Day, wasCollected);
		}
	}

	private void Update()
	{
		if (wasCollected && !Collected)
		{
			wasCollected = false;
			if (onDayChanged != null)
			{
				onDayChanged(Day, false);
			}
		}
	}

	/// <summary>
	/// Gives today's reward, once a day.
	/// </summary>
	public void Collect(int softCurrency, int energy, int consumableId, int consumableAmount)
	{
		if (Collected)
		{
			return;
		}

		Prefs.AddSoftCurrency(softCurrency);
		if (energy != 0 && MonoSingleton<Energy>.Instance != null)
		{
			MonoSingleton<Energy>.Instance.AddEnergy(energy);
		}
		if (consumableId != -1)
		{
			Prefs.AddInventoryItem(consumableId, consumableAmount);
		}

		Prefs.SetDateTime(CollectedKey, DateTime.UtcNow, CPlayerPrefs.EPriority.Important);
		wasCollected = true;
		if (onCollected != null)
		{
			onCollected();
		}
	}

	/// <summary>
	/// Once the day of the last claim is over, the calendar moves to its next day.
	/// </summary>
	private static void MoveOn()
	{
		DateTime collected = Prefs.GetDateTime(CollectedKey);
		if (collected != DateTime.MinValue && DateTime.UtcNow >= collected.Date.AddDays(1))
		{
			int count = DataStorage.Configuration.DailyContent.Length;
			CPlayerPrefs.SetInt(DayKey, CPlayerPrefs.GetInt(DayKey, 1) % count + 1);
			CPlayerPrefs.SetString(CollectedKey, string.Empty);
		}
	}
	#endregion
}
