/// <summary>
/// The state of play: stopped, paused, or playing; game time is running while the level plays.
/// </summary>
public enum EPlayState : byte
{
	Stop = 0,
	Playing = 1,
	Paused = 2,
	Running = 3
}
