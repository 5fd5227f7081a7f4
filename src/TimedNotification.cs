/*
 * Schedules a fixed delay from the configured days, hours, minutes and seconds, so 1 day 2 hours
 * gives 93600 s. It always reports ready, even when the delay is zero.
 */
using System;
using UnityEngine;

[Serializable]
public class TimedNotification : LocalNotificationElement
{
	public override bool PrepareNotification()
	{
		TimeSpan timeSpan = new TimeSpan(this.days, this.hours, this.minutes, this.seconds);
		base.SetSecondsFromNow((int)timeSpan.TotalSeconds);
		return true;
	}

	[Header("Time")]
	[SerializeField]
	private int days;

	[SerializeField]
	private int hours;

	[SerializeField]
	private int minutes;

	[SerializeField]
	private int seconds;
}
