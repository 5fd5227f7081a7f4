/// <summary>
/// The condition that ends a condition wave.
/// </summary>
public enum EWaveConditionType : byte
{
	AllKilled = 0,
	Survive = 1
}
