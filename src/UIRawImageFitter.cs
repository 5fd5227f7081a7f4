using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the part of a raw image up to a value from 0 to 1, cutting the texture instead of
/// stretching it.
/// </summary>
public class UIRawImageFitter : MonoBehaviour
{
	[SerializeField, Header("Image")]
	private RawImage _image;
	[SerializeField]
	private float _width = 365F;

	public void Set(float value)
	{
		RectTransform rect = _image.rectTransform;
		rect.sizeDelta = new Vector2(_width * value, rect.sizeDelta.y);
		_image.uvRect = new Rect(0F, 0F, value, 1F);
	}
}
