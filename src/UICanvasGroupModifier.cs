using UnityEngine;

/// <summary>
/// Animates the alpha of the canvas group.
/// </summary>
public class UICanvasGroupModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private float _from = 0F;
	[SerializeField]
	private float _to = 1F;

	protected override void Set(float value)
	{
		GetComponent<CanvasGroup>().alpha = Mathf.LerpUnclamped(_from, _to, value);
	}
}
