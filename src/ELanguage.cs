/// <summary>
/// The game's languages; the numbers match the device's system language values.
/// </summary>
public enum ELanguage : byte
{
	Dutch = 9,
	English = 10,
	Unknown = 42
}
