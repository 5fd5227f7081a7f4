using UnityEngine;

/// <summary>
/// Animates the local rotation, in degrees.
/// </summary>
public class UIRotationModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.zero;
	[SerializeField]
	private Vector3 _to = Vector3.zero;

	protected override void Set(float value)
	{
		transform.localEulerAngles = Vector3.LerpUnclamped(_from, _to, value);
	}
}
