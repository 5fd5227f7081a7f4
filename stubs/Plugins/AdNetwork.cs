// Plain stand-in for the ad network: a reward video is always ready, and showing one completes it
// at once, as if the player watched it to the end; an interstitial does nothing. It shows
// nothing and calls no address.
namespace Services
{
	public static class AdNetwork
	{
		public static void ShowInterstitial(string placement)
		{
		}

		public static bool IsRewardVideoReady(string adTag)
		{
			return true;
		}

		/// <summary>
		/// True when the video was watched to its end.
		/// </summary>
		public static bool ShowRewardVideo(string adTag)
		{
			return true;
		}
	}
}
