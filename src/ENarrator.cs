/// <summary>
/// The narrator characters.
/// </summary>
public enum ENarrator : byte
{
	Quest = 0,
	DailyTreasure = 1
}
