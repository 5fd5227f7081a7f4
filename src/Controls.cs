using UnityEngine;

/// <summary>
/// Base of a unit's control component (the data names it): it follows the level's play state
/// and time scale, and runs only while play goes on.
/// </summary>
public class Controls : MonoBehaviour, IPausable
{
	[SerializeField, HideInInspector]
	private UnitController _controller;

	private EPlayState playState = EPlayState.Stop;
	private float timeScale = 1F;

	public UnitController Controller { get { return _controller; } }

	/// <summary>
	/// The seconds that pass for the unit this frame; none unless play goes on.
	/// </summary>
	protected float DeltaTime
	{
		get { return playState == EPlayState.Playing ? Time.deltaTime * GameTime.TimeScale * timeScale * _controller.TimeScale : 0F; }
	}

	public virtual void Setup(UnitController controller)
	{
		_controller = controller;
	}

	/// <summary>
	/// Starts the unit afresh, as when its pool hands it out.
	/// </summary>
	public virtual void ResetState()
	{
	}

	public void SetPlayState(EPlayState state, ELocked locked)
	{
		playState = state;
	}

	public void SetTimeScale(float timeScale)
	{
		this.timeScale = timeScale;
	}
}
