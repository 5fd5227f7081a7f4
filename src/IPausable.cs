/// <summary>
/// An object of a level that follows the play state and the time scale.
/// </summary>
public interface IPausable
{
	void SetPlayState(EPlayState state, ELocked locked);
	void SetTimeScale(float timeScale);
}
