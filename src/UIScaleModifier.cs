/*
 * Scales the object between two configured vectors as its modifier animation runs.
 */
using UnityEngine;

/// <summary>
/// Animates the scale.
/// </summary>
public class UIScaleModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private Vector3 _from = Vector3.one;
	[SerializeField]
	private Vector3 _to = Vector3.one;

	protected override void Set(float value)
	{
		// Unclamped, so curve values past 0 or 1 overshoot.
		transform.localScale = Vector3.LerpUnclamped(_from, _to, value);
	}
}
