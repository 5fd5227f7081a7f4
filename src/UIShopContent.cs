using UnityEngine;

/// <summary>
/// A part of the shop's backdrop, told the position it rests at.
/// </summary>
public class UIShopContent : MonoBehaviour
{
	public void SetOriginalPosition(Vector3 position)
	{
	}
}
