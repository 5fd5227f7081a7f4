using UnityEngine;

/// <summary>
/// Puts its sprite on the renderer of a skeleton part.
/// </summary>
public class SpriteAttacher : MonoBehaviour
{
	[SerializeField, Header("Attachment")]
	private Sprite _sprite;
	[SerializeField]
	private SpriteRenderer _target;

	public void Attach()
	{
		_target.sprite = _sprite;
	}
}
