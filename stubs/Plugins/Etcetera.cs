// Replacement for the Prime31 Etcetera plugin's Android local notifications: it keeps the
// notifications it is asked to schedule and removes those it is asked to cancel. It delivers none.
using System.Collections.Generic;

namespace Prime31
{
	public class AndroidNotificationConfiguration
	{
		public long secondsFromNow;
		public string title;
		public string subtitle;
		public string tickerText;
		public string smallIcon;
		public string largeIcon;
		public int requestCode;
		public bool isGroupSummary;
		public bool vibrate;

		public AndroidNotificationConfiguration(long secondsFromNow, string title, string subtitle, string tickerText)
		{
			this.secondsFromNow = secondsFromNow;
			this.title = title;
			this.subtitle = subtitle;
			this.tickerText = tickerText;
		}
	}

	public static class EtceteraAndroid
	{
		/// <summary>
		/// The notifications scheduled and not cancelled, by request code.
		/// </summary>
		public static Dictionary<int, AndroidNotificationConfiguration> Scheduled { get; } = new Dictionary<int, AndroidNotificationConfiguration>();

		public static void scheduleNotification(AndroidNotificationConfiguration configuration)
		{
			Scheduled[configuration.requestCode] = configuration;
		}

		public static void cancelNotification(int requestCode)
		{
			Scheduled.Remove(requestCode);
		}

		public static void cancelAllNotifications()
		{
			Scheduled.Clear();
		}

		/// <summary>
		/// Reports the notification the app was opened from; none is ever delivered here.
		/// </summary>
		public static void checkForNotifications()
		{
		}
	}
}
