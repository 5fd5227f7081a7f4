using System;
using Data;
using Services;
using UnityEngine.SceneManagement;

/// <summary>
/// Shows the game's ads through the ad network: interstitials while ads are on, and the reward
/// videos of the configuration, each with its cooldown kept in the saved settings.
/// </summary>
public class AdsManager : MonoSingleton<AdsManager>
{
	#region Fields
	public Action<bool, RewardVideo> onRewardVideoCompleted;
	public Action<EAdPlacement, bool> onRewardVideoAvailabilityChanged;

	private bool showOnLoad;
	#endregion


	#region Methods
	protected override void Awake()
	{
		base.Awake();
		if (!KeepForRun())
		{
			return;
		}

		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	/// <summary>
	/// Shows an interstitial while ads are on.
	/// </summary>
	public void ShowInterstitial(EAdPlacement placement, bool force)
	{
		if (Prefs.GetAdsEnabled())
		{
			AdNetwork.ShowInterstitial(placement.ToString());
		}
	}

	/// <summary>
	/// Whether an interstitial shows when the next scene has loaded.
	/// </summary>
	public void MarkShowOnLoad(bool show)
	{
		showOnLoad = show;
	}

	/// <summary>
	/// The configuration's first reward video for the placement, or null.
	/// </summary>
	public RewardVideo GetRewardVideoByPlacement(EAdPlacement placement)
	{
		RewardVideo[] videos = DataStorage.Configuration.RewardVideos;
		for (int i = 0; i < videos.Length; i++)
		{
			if (videos[i].Placement.placement == placement)
			{
				return videos[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The whole seconds left until the placement's video may show again; 0 or less when it may.
	/// </summary>
	public int GetRewardVideoCooldown(EAdPlacement placement)
	{
		RewardVideo video = GetRewardVideoByPlacement(placement);
		if (video == null)
		{
			return 0;
		}

		DateTime shown = Prefs.GetDateTime(CooldownKey(placement));
		if (shown == DateTime.MinValue)
		{
			return 0;
		}
		return (int)Math.Ceiling((shown.AddMinutes(video.cooldownMinutes) - DateTime.UtcNow).TotalSeconds);
	}

	public bool IsRewardVideoAvailable(EAdPlacement placement)
	{
		RewardVideo video = GetRewardVideoByPlacement(placement);
		return video != null && GetRewardVideoCooldown(placement) <= 0 && AdNetwork.IsRewardVideoReady(video.Placement.adTag);
	}

	/// <summary>
	/// Shows the placement's video; a video watched to its end starts the cooldown and is reported
	/// with its reward.
	/// </summary>
	public void ShowRewardVideo(EAdPlacement placement)
	{
		RewardVideo video = GetRewardVideoByPlacement(placement);
		bool watched = video != null && AdNetwork.ShowRewardVideo(video.Placement.adTag);
		if (watched)
		{
			Prefs.SetDateTime(CooldownKey(placement), DateTime.UtcNow, CPlayerPrefs.EPriority.Important);
		}

		if (onRewardVideoCompleted != null)
		{
			onRewardVideoCompleted(watched, watched ? video : null);
		}
		if (onRewardVideoAvailabilityChanged != null)
		{
			onRewardVideoAvailabilityChanged(placement, IsRewardVideoAvailable(placement));
		}
	}

	private static string CooldownKey(EAdPlacement placement)
	{
		return "RewardVideo" + placement;
	}

	private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		if (showOnLoad)
		{
			showOnLoad = false;
			ShowInterstitial(EAdPlacement.defaultPlacement, true);
		}
	}
	#endregion
}
