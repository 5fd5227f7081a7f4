/// <summary>
/// What a reward video gives; the data names it by number.
/// </summary>
public enum ERewardType : byte
{
}
