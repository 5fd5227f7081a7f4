/// <summary>
/// What a drop gives; the data names it by number.
/// </summary>
public enum EDropType : byte
{
}
