// Plain stand-in for the analytics service: it keeps each event it is sent, with its parameters,
// for the run, and sends nothing anywhere.
using System.Collections.Generic;

namespace Services
{
	public static class AnalyticsService
	{
		public static List<string> Events { get; } = new List<string>();

		public static void LogEvent(string name, params object[] parameters)
		{
			Events.Add(parameters.Length > 0 ? name + " " + string.Join(" ", parameters) : name);
		}
	}
}
