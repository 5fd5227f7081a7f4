/// <summary>
/// A unit statistic; its number indexes the base stat arrays.
/// </summary>
public enum EUnitStat : byte
{
	Health = 0,
	Speed = 1
}
