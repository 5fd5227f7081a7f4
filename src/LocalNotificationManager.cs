/*
 * A persistent singleton that schedules Android local notifications when the app pauses or quits,
 * and cancels them at launch and on resume. On pause or quit, each element computes its delay. If
 * any element reports one, every element that is enabled, has an id and has a positive delay is
 * scheduled, using its id as the request code. Separately, Update times how long it has been since
 * the game scene was left, and after showDelay it records that notification permission was asked,
 * provided the player has reached the configured level.
 */
using System;
using UnityEngine;

public class LocalNotificationManager : MonoSingleton<LocalNotificationManager>
{
	public DailyNotification DailyNotification
	{
		get
		{
			return this._dailyRewardNotification;
		}
	}

	public TimedNotification[] TimedNotifications
	{
		get
		{
			return this._timedNotifications;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		// Instances other than the singleton stop here, so only the surviving one persists and
		// touches notifications.
		if (!MonoSingleton<LocalNotificationManager>.Instance.Equals(this))
		{
			return;
		}
		UnityEngine.Object.DontDestroyOnLoad(this);
		this.CheckForNotifications();
		// Pending notifications are cleared at launch; they are scheduled again on the next pause
		// or quit.
		this.CancelExistingNotifications();
	}

	private void Update()
	{
		if (MonoSingleton<SceneChanger>.Instance == null)
		{
			return;
		}
		// The timer runs only while the previous scene is Game and loading has finished, and any
		// other state resets it. Past showDelay the ask repeats every frame, but
		// RegisterNotifications returns early once its flag is set.
		if (MonoSingleton<SceneChanger>.Instance.PreviousScene == EScene.Game && !MonoSingleton<SceneChanger>.Instance.IsLoading)
		{
			this.sinceLoad += Time.deltaTime;
			if (this.sinceLoad > this.showDelay)
			{
				this.AskForNotificationPermission();
			}
		}
		else
		{
			this.sinceLoad = 0f;
		}
	}

	protected override void OnDestroy()
	{
		if (!MonoSingleton<LocalNotificationManager>.Instance.Equals(this))
		{
			return;
		}
		base.OnDestroy();
	}

	private void CheckForNotifications()
	{
		Prime31.EtceteraAndroid.checkForNotifications();
	}

	private void CancelExistingNotifications()
	{
		Prime31.EtceteraAndroid.cancelAllNotifications();
		Prime31.EtceteraAndroid.cancelNotification(this.energyNotification.Id);
		Prime31.EtceteraAndroid.cancelNotification(this._dailyRewardNotification.Id);
		for (int i = 0; i < this._timedNotifications.Length; i++)
		{
			Prime31.EtceteraAndroid.cancelNotification(this._timedNotifications[i].Id);
		}
	}

	private void OnApplicationPause(bool pauseStatus)
	{
		if (pauseStatus)
		{
			this.SetNotifications();
		}
		else
		{
			this.CheckForNotifications();
			this.CancelExistingNotifications();
		}
	}

	private void OnApplicationQuit()
	{
		this.SetNotifications();
	}

	public void SetNotifications()
	{
		if (!Prefs.GetNotificationsEnabled())
		{
			return;
		}
		if (this.CalculateNotifications())
		{
			this.SetAndroidNotifications();
		}
	}

	private bool CalculateNotifications()
	{
		bool result = false;
		// Both are prepared, whatever the first answers.
		if (this.energyNotification.PrepareNotification() | this._dailyRewardNotification.PrepareNotification())
		{
			result = true;
		}
		for (int i = 0; i < this._timedNotifications.Length; i++)
		{
			if (this._timedNotifications[i].PrepareNotification())
			{
				result = true;
			}
		}
		return result;
	}

	private void SetAndroidNotifications()
	{
		this.ScheduleAndroidNotification(this.energyNotification);
		this.ScheduleAndroidNotification(this._dailyRewardNotification);
		for (int i = 0; i < this._timedNotifications.Length; i++)
		{
			this.ScheduleAndroidNotification(this._timedNotifications[i]);
		}
	}

	private void ScheduleAndroidNotification(LocalNotificationElement notification)
	{
		Prime31.AndroidNotificationConfiguration androidNotificationConfiguration = this.SetConfig(notification);
		if (androidNotificationConfiguration != null)
		{
			Prime31.EtceteraAndroid.scheduleNotification(androidNotificationConfiguration);
		}
	}

	private Prime31.AndroidNotificationConfiguration SetConfig(LocalNotificationElement notification)
	{
		// Elements that are switched off, still have the default id -1, or have no positive delay
		// yield null, and the caller skips them.
		if (!notification.ShouldSet || notification.Id == -1 || notification.SecondsFromNow <= 0)
		{
			return null;
		}
		return new Prime31.AndroidNotificationConfiguration(notification.SecondsFromNow, notification.Title, notification.SubTitle, string.Empty)
		{
			smallIcon = notification.SmallIcon,
			largeIcon = notification.LargeIcon,
			requestCode = notification.Id,
			isGroupSummary = true,
			vibrate = true
		};
	}

	public void AskForNotificationPermission()
	{
		int worldNotificationId = DataStorage.Configuration.WorldNotificationId;
		int levelNotificationId = DataStorage.Configuration.LevelNotificationId;
		Data.LevelInfo lastUnlocked = DataStorage.Worlds.GetLastUnlocked();
		// With a threshold of world 2, level 5, a last unlocked level of world 2, level 3 returns
		// early, while any level in world 3 goes on to register.
		if (worldNotificationId > lastUnlocked.WorldId)
		{
			return;
		}
		if (worldNotificationId == lastUnlocked.WorldId && levelNotificationId > lastUnlocked.Id)
		{
			return;
		}
		this.RegisterNotifications();
	}

	public void RegisterNotifications()
	{
		// This only stores a flag, once; no system permission dialog is requested here.
		if (Prefs.GetHasAskedForNotificationPermission())
		{
			return;
		}
		Prefs.SetHasAskedForNotificationPermission(true);
	}

	[Header("Notifications")]
	[SerializeField]
	private EnergyNotification energyNotification;

	[SerializeField]
	private DailyNotification _dailyRewardNotification;

	[SerializeField]
	private TimedNotification[] _timedNotifications = new TimedNotification[0];

	[Header("Show delay")]
	[SerializeField]
	private float showDelay;

	private float sinceLoad;
}
