using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates the fill amount of the image.
/// </summary>
public class UIImageFillModifier : UIModifier
{
	[SerializeField, Header("Values")]
	private float _from = 0F;
	[SerializeField]
	private float _to = 1F;

	protected override void Set(float value)
	{
		GetComponent<Image>().fillAmount = Mathf.LerpUnclamped(_from, _to, value);
	}
}
