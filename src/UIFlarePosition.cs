/*
 * Keeps a RectTransform in proportion to its parent. Each LateUpdate scales the stored anchored
 * position axis by axis by the parent's current size over originalParentSize. The stored size is
 * scaled by the larger of the two ratios.
 */
#region Using Directives

using UnityEngine;

#endregion

[RequireComponent(typeof(RectTransform))]
//*********************************************************
public class UIFlarePosition : MonoBehaviour {
	//*********************************************************

	[Header("This"), SerializeField] private Vector2 originalAnchoredPosition = Vector2.zero;
	[SerializeField] private Vector2 originalSize = Vector2.zero;

	[Header("Parent"), SerializeField] private Vector2 originalParentSize = Vector2.zero;

	//*********************************************************
	private void Start() {
		//*********************************************************

		Refresh();
	}
	//*********************************************************
	private void LateUpdate() {
		//*********************************************************

		Refresh();
	}

	//*********************************************************
	public void Refresh() {
		//*********************************************************

		RectTransform rt = GetComponent<RectTransform>();
		RectTransform parentRt = rt.parent as RectTransform;

		// For example, an original parent of 1000x500 now 2000x500 gives x 2 and y 1, so a
		// position of (100, 50) becomes (200, 50) and the size doubles.
		float xMultiplier = parentRt.rect.width / originalParentSize.x;
		float yMultiplier = parentRt.rect.height / originalParentSize.y;

		rt.anchoredPosition = new Vector2(originalAnchoredPosition.x * xMultiplier, originalAnchoredPosition.y * yMultiplier);
		rt.sizeDelta = originalSize * Mathf.Max(xMultiplier, yMultiplier);
	}
}
