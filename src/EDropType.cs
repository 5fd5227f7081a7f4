/// <summary>
/// What a drop gives: coins, or a consumable.
/// </summary>
public enum EDropType : byte
{
	Coins = 0,
	Consumable = 1
}
