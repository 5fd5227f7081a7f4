using Data;

/// <summary>
/// Shows the game's ads. The ad network comes with the shop; until then an interstitial shows
/// nothing.
/// </summary>
public class AdsManager : MonoSingleton<AdsManager>
{
	public void ShowInterstitial(EAdPlacement placement, bool force)
	{
	}
}
