using System;

/// <summary>
/// Helpers for saved moments.
/// </summary>
public static class DateTimeHelper
{
	/// <summary>
	/// True once the hours, minutes and seconds have passed since the moment.
	/// </summary>
	public static bool IsAfter(DateTime time, int hours, int minutes, int seconds)
	{
		return DateTime.UtcNow >= time.Add(new TimeSpan(hours, minutes, seconds));
	}
}
