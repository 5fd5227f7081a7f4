/// <summary>
/// The effect that an ability or a death shows; the data names it by number.
/// </summary>
public enum EEffectType : byte
{
}
