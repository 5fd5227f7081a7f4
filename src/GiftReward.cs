using System;
using Backend;

/// <summary>
/// Gifts between friends over the game backend: the player sends one of the configuration's gifts
/// to friends, once in each wait, and collects each gift received once.
/// </summary>
public class GiftReward : MonoSingleton<GiftReward>
{
	public enum ERespons : byte
	{
		Success = 0,
		AlreadyCollected = 1,
		Failed = 2
	}

	public Action<bool> onReceivedList;
	public Action<bool> onSendCompleted;
	public Action<ERespons, long> onCollected;

	private const string LastSendKey = "GiftLastSend";

	private GiftProduct[] gifts = new GiftProduct[0];

	public GiftProduct[] Gifts { get { return gifts; } }
	public DateTime LastSend { get { return Prefs.GetDateTime(LastSendKey); } }

	public void SetLastSend()
	{
		Prefs.SetDateTime(LastSendKey, DateTime.UtcNow, CPlayerPrefs.EPriority.Important);
	}

	public TimeSpan GetTimeTillNextSend()
	{
		TimeSpan left = LastSend.AddSeconds(DataStorage.Configuration.SecondsBetweenGiftSend) - DateTime.UtcNow;
		return left > TimeSpan.Zero ? left : TimeSpan.Zero;
	}

	/// <summary>
	/// Asks the backend for the gifts that wait for the player; none while signed out.
	/// </summary>
	public void FetchGifts()
	{
		bool isLoggedIn = MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn;
		if (isLoggedIn)
		{
			gifts = Array.ConvertAll(GameBackend.GetGifts(Prefs.GetFacebookId()), gift => new GiftProduct(gift.id, gift.from, gift.itemId));
		}
		if (onReceivedList != null)
		{
			onReceivedList(isLoggedIn);
		}
	}

	/// <summary>
	/// Sends each friend one of the configuration's gifts.
	/// </summary>
	public void Send(long[] friendIds)
	{
		bool isLoggedIn = MonoSingleton<WebBackendHandler>.Instance.IsLoggedIn;
		if (isLoggedIn)
		{
			byte itemId = (byte)UnityEngine.Random.Range(0, DataStorage.Configuration.Gifts.Length);
			GameBackend.SendGifts(Prefs.GetFacebookId(), friendIds, itemId);
		}
		if (onSendCompleted != null)
		{
			onSendCompleted(isLoggedIn);
		}
	}

	public void Collect(long giftId)
	{
		ERespons respons = GameBackend.CollectGift(Prefs.GetFacebookId(), giftId) ? ERespons.Success : ERespons.AlreadyCollected;
		if (onCollected != null)
		{
			onCollected(respons, giftId);
		}
	}
}
