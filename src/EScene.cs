/// <summary>
/// The game's scenes; each loads by its name.
/// </summary>
public enum EScene : byte
{
	Start = 0,
	Main = 1,
	Game = 2
}
