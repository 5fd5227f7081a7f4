/// <summary>
/// What a pausable object keeps locked while its play state changes.
/// </summary>
public enum ELocked : byte
{
	None = 0
}
