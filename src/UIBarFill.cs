using UnityEngine;

/// <summary>
/// One segment of the point bar: its fill grows to its width, and when it fills, its modifiers
/// (the star it earns) play once.
/// </summary>
public class UIBarFill : MonoBehaviour
{
	[SerializeField, Header("Fill")]
	private RectTransform _fill;
	[SerializeField, Header("Completed")]
	private UIModifier[] _modifiers = new UIModifier[0];

	private float width;
	private bool isCompleted;

	public void Setup(float width)
	{
		this.width = width;
		isCompleted = false;
		SetSizeDelta(new Vector2(0F, GetSizeDelta().y));
		for (int i = 0; i < _modifiers.Length; i++)
		{
			_modifiers[i].Reset();
		}
	}

	public Vector2 GetSizeDelta()
	{
		return _fill.sizeDelta;
	}

	public void SetSizeDelta(Vector2 sizeDelta)
	{
		_fill.sizeDelta = sizeDelta;
	}

	public bool IsFilled()
	{
		return _fill.sizeDelta.x >= width;
	}

	/// <summary>
	/// Puts the modifiers back at their start, until the segment has completed.
	/// </summary>
	public void ResetProgress()
	{
		if (!isCompleted)
		{
			for (int i = 0; i < _modifiers.Length; i++)
			{
				_modifiers[i].Reset();
			}
		}
	}

	/// <summary>
	/// Plays the modifiers, the first time only.
	/// </summary>
	public void StartModifiers()
	{
		if (isCompleted)
		{
			return;
		}

		isCompleted = true;
		for (int i = 0; i < _modifiers.Length; i++)
		{
			_modifiers[i].Go();
		}
	}
}
