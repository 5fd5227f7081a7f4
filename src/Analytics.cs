using Services;

/// <summary>
/// Reports the player's purchases and rewards to the analytics service.
/// </summary>
public static class Analytics
{
	public static void LogIapPurchase(string productId)
	{
		AnalyticsService.LogEvent("IapPurchase", productId);
	}

	public static void LogEnergyPurchase()
	{
		AnalyticsService.LogEvent("EnergyPurchase");
	}

	public static void LogFreeEnergyPurchase()
	{
		AnalyticsService.LogEvent("FreeEnergyPurchase");
	}

	public static void LogRewardVideo()
	{
		AnalyticsService.LogEvent("RewardVideo");
	}
}
