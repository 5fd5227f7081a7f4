/// <summary>
/// How a wave runs and ends.
/// </summary>
public enum EWaveType : byte
{
	Normal = 0,
	Time = 1,
	StartDelay = 2,
	EndDelay = 3,
	Condition = 4,
	ConditionalRepeatable = 5
}
