using System;
using UnityEngine;

[Serializable]
public class EnergyNotification : LocalNotificationElement
{
	/// <summary>
	/// Delay is the time until energy is full, floored to whole seconds. Fractions below one second
	/// give -1 via SetSecondsFromNow and are skipped by the manager.
	/// </summary>
	public override bool PrepareNotification()
	{
		if (MonoSingleton<global::Energy>.Instance == null)
		{
			return false;
		}
		float num = MonoSingleton<global::Energy>.Instance.TimeUntilFullEnergy();
		int num2 = Mathf.FloorToInt(num);
		base.SetSecondsFromNow(num2);
		return num > -1f;
	}
}
