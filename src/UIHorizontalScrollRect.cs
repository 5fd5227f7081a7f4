using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A horizontal scroll view that glides to a target position.
/// </summary>
public class UIHorizontalScrollRect : ScrollRect
{
	[SerializeField, Header("Target")]
	private float _speed = 2F;

	private float target;
	private bool hasTarget;

	/// <summary>
	/// Glides to the normalized position, from 0 (left) to 1 (right).
	/// </summary>
	public void SetTarget(float normalizedPosition)
	{
		target = normalizedPosition;
		hasTarget = true;
	}

	private void Update()
	{
		if (hasTarget)
		{
			horizontalNormalizedPosition = Mathf.MoveTowards(horizontalNormalizedPosition, target, _speed * Time.unscaledDeltaTime);
			hasTarget = horizontalNormalizedPosition != target;
		}
	}
}
