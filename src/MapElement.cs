using UnityEngine;

/// <summary>
/// A part of the map that its island sets up and updates while the island is in view.
/// </summary>
public class MapElement : MonoBehaviour
{
	public virtual void Setup()
	{
	}

	public virtual void DoUpdate(float deltaTime)
	{
	}
}
