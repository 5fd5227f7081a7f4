using UnityEngine;

/// <summary>
/// A part of the shop's backdrop that keeps the position it rests at.
/// </summary>
public class UIShopContent : MonoBehaviour
{
	private Vector3 originalPosition;

	public void SetOriginalPosition(Vector3 position)
	{
		originalPosition = position;
	}
}
