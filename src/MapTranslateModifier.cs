using UnityEngine;

/// <summary>
/// Moves its object on the map between two world positions.
/// </summary>
public class MapTranslateModifier : MapModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.zero;
	[SerializeField]
	private Vector3 _to = Vector3.zero;

	public void SetFrom(Vector3 from)
	{
		_from = from;
	}

	public void SetTo(Vector3 to)
	{
		_to = to;
	}

	protected override void Set(float value)
	{
		transform.position = Vector3.LerpUnclamped(_from, _to, value);
	}
}
