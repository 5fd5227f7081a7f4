/// <summary>
/// The game's clock: whether game time runs, and how fast.
/// </summary>
public static class GameTime
{
	public static EPlayState PlayState { get; set; }
	public static float TimeScale { get; set; } = 1F;
}
