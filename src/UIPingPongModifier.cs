using UnityEngine;

/// <summary>
/// Moves its object between two local positions, back and forth until it is reset.
/// </summary>
public class UIPingPongModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.zero;
	[SerializeField]
	private Vector3 _to = Vector3.zero;

	protected override void Set(float value)
	{
		transform.localPosition = Vector3.LerpUnclamped(_from, _to, value);
	}

	protected override void Finished()
	{
		Restart(!IsReverse);
	}
}
