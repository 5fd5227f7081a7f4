using UnityEngine;

/// <summary>
/// Scales its object on the map.
/// </summary>
public class MapScaleModifier : MapModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.one;
	[SerializeField]
	private Vector3 _to = Vector3.one;

	protected override void Set(float value)
	{
		transform.localScale = Vector3.LerpUnclamped(_from, _to, value);
	}
}
