/*
 * Moves the object between two local positions as its animation runs, also for the ping-pong
 * modifier.
 */
using UnityEngine;

/// <summary>
/// Animates the local position.
/// </summary>
public class UITranslateModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.zero;
	[SerializeField]
	private Vector3 _to = Vector3.zero;

	protected override void Set(float value)
	{
		transform.localPosition = Vector3.LerpUnclamped(_from, _to, value);
	}
}
