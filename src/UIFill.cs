/*
 * Sets this rect to the original size, then scales it uniformly until it covers the canvas on both
 * axes.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform), typeof(Image))]
public class UIFill : MonoBehaviour
{
	[SerializeField, Header("Canvas")]
	private Canvas canvas = null;

	[SerializeField, Header("Original")]
	private Vector2 size = Vector2.zero;

	private void Start()
	{
		Refresh ();
	}

	public void Refresh ()
	{
		RectTransform rect = GetComponent<RectTransform>();
		rect.sizeDelta = size;

		RectTransform canvasRect = canvas.GetComponent<RectTransform>();
		float targetAspect = (size.x / size.y);
		float canvasAspect = (canvasRect.sizeDelta.x / canvasRect.sizeDelta.y);
		// Example: a size of 1000x500 (aspect 2) on an 800x600 canvas (aspect 1.33) takes the else
		// branch with scale 600/500 = 1.2, giving 1200x600.
		if(targetAspect < canvasAspect)
		{
			rect.sizeDelta *= (canvasRect.sizeDelta.x / size.x);
		}
		else
		{
			rect.sizeDelta *= (canvasRect.sizeDelta.y / size.y);
		}
	}
}
