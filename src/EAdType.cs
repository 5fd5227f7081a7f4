/// <summary>
/// The kind of an ad.
/// </summary>
public enum EAdType : byte
{
	RewardVideo = 0
}
