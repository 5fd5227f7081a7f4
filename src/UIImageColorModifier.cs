using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates the colour of the image.
/// </summary>
public class UIImageColorModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private Color _from = Color.white;
	[SerializeField]
	private Color _to = Color.white;

	protected override void Set(float value)
	{
		GetComponent<Image>().color = Color.LerpUnclamped(_from, _to, value);
	}
}
