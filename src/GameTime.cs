/// <summary>
/// The game's clock: whether game time runs, and how fast.
/// </summary>
public static class GameTime
{
	private static float timeScale = 1F;

	public static EPlayState PlayState { get; set; }
	public static float TimeScale { get { return timeScale; } set { timeScale = value; } }
}
