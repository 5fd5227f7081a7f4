/// <summary>
/// Where an asset is read from; AssetLoader keeps one cache for each value.
/// </summary>
public enum EAssetLocation : byte
{
	Resources = 0,
	StreamingAssets = 1
}
