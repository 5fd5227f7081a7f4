using UnityEngine;

/// <summary>
/// Draws a unit in front of the units above it: the lower its position, the higher the sorting
/// order of its renderers.
/// </summary>
public class ZSorting : MonoBehaviour
{
	[SerializeField, Header("Sorting")]
	private int _orderPerUnit = 100;

	public void Refresh()
	{
		int order = -Mathf.RoundToInt(transform.position.y * _orderPerUnit);
		Renderer[] renderers = GetComponentsInChildren<Renderer>(true);
		for (int i = 0; i < renderers.Length; i++)
		{
			renderers[i].sortingOrder = order + i;
		}
	}
}
