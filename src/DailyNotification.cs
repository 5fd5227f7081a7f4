/*
 * Schedules a reminder twelve hours after the next daily reward becomes due, but only once
 * SetLastActivationTime has recorded an activation.
 */
using System;

[Serializable]
public class DailyNotification : LocalNotificationElement
{
	public override bool PrepareNotification()
	{
		if (!this.activationSet || this.lastActivationTime == new DateTime(1970, 1, 1))
		{
			return false;
		}
		TimeSpan timeSpan = DailyReward.GetTimeTillNext();
		// If the next reward is 3 hours away, this gives 15 hours, so the notification fires 54000
		// seconds from now.
		timeSpan = timeSpan.Add(new TimeSpan(12, 0, 0));
		int seconds = (int)timeSpan.TotalSeconds;
		base.SetSecondsFromNow(seconds);
		return seconds > 0;
	}

	public void SetLastActivationTime(DateTime activationTime)
	{
		this.lastActivationTime = activationTime;
		this.activationSet = true;
	}

	private bool activationSet;

	private DateTime lastActivationTime;
}
