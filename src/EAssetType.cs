/// <summary>
/// The kind of a loadable asset; the data names it by number.
/// </summary>
public enum EAssetType : byte
{
}
