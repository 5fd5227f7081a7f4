/*
 * Sends one named event for each game action to AnalyticsService, along with any product id,
 * consumable or price tier given. The methods are static, so they work without the instance.
 */
using Services;

/// <summary>
/// Reports the player's purchases, rewards and gifts to the analytics service.
/// </summary>
public class Analytics : MonoSingleton<Analytics>
{
	protected override void Awake()
	{
		base.Awake();
		// The result of KeepForRun is not checked, since this Awake has no further setup to skip.
		KeepForRun();
	}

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

	public static void LogDailyReward()
	{
		AnalyticsService.LogEvent("DailyReward");
	}

	/// <summary>
	/// Both the id and the name go with the event, as in LogConsumableUsed.
	/// </summary>
	public static void LogConsumablePurchase(int consumableId, string name)
	{
		AnalyticsService.LogEvent("ConsumablePurchase", consumableId, name);
	}

	public static void LogConsumableUsed(int consumableId, string name)
	{
		AnalyticsService.LogEvent("ConsumableUsed", consumableId, name);
	}

	public static void LogLevelRevivePrice(int priceTier)
	{
		AnalyticsService.LogEvent("LevelRevivePrice", priceTier);
	}

	public static void LogSocialGiftSent()
	{
		AnalyticsService.LogEvent("SocialGiftSent");
	}

	public static void LogSocailGiftClaimed()
	{
		AnalyticsService.LogEvent("SocialGiftClaimed");
	}
}
