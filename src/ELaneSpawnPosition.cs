/// <summary>
/// Where the lanes start: the first lane at the start position, or the lanes centred on it.
/// </summary>
public enum ELaneSpawnPosition : byte
{
	Bottom = 0,
	Center = 1
}
