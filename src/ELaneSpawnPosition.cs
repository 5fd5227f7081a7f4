/// <summary>
/// Where units spawn on the lanes; the data names it by number.
/// </summary>
public enum ELaneSpawnPosition : byte
{
}
