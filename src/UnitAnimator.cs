using UnityEngine;

/// <summary>
/// Runs a unit's animation time, at the time scale it is given.
/// </summary>
public class UnitAnimator : MonoBehaviour
{
	public float Time { get; private set; }

	public void DoReset()
	{
		Time = 0F;
	}

	public void DoUpdate(float deltaTime, float timeScale)
	{
		Time += deltaTime * timeScale;
	}
}
