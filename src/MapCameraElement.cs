using UnityEngine;

/// <summary>
/// A part of the map with an area (its bounds around its position), updated with the bounds of
/// what the map camera sees.
/// </summary>
public class MapCameraElement : MonoBehaviour
{
	[SerializeField, Header("Area")]
	private Bounds _bounds = new Bounds(Vector3.zero, Vector3.one);

	public float YMin { get { return transform.position.y + _bounds.min.y; } }
	public float YMax { get { return transform.position.y + _bounds.max.y; } }

	public virtual void Setup()
	{
	}

	public virtual void DoUpdate(Bounds bounds, float deltaTime)
	{
	}

	/// <summary>
	/// True when the area overlaps the bounds.
	/// </summary>
	public bool HasCollision(Bounds bounds)
	{
		float x = transform.position.x;
		return x + _bounds.min.x < bounds.max.x && x + _bounds.max.x > bounds.min.x && YMin < bounds.max.y && YMax > bounds.min.y;
	}
}
