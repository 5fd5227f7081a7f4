/*
 * Schedules a reminder for when energy will be full, using the energy singleton's remaining time
 * floored to whole seconds.
 */
using System;
using UnityEngine;

[Serializable]
public class EnergyNotification : LocalNotificationElement
{
	public override bool PrepareNotification()
	{
		if (MonoSingleton<Energy>.Instance == null)
		{
			return false;
		}
		float secondsUntilFull = MonoSingleton<Energy>.Instance.TimeUntilFullEnergy();
		base.SetSecondsFromNow(Mathf.FloorToInt(secondsUntilFull));
		return secondsUntilFull > -1f;
	}
}
