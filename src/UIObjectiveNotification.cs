using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A notification that slides to its place when a goal is fulfilled, shows for a while and goes:
/// a star goal's shows its star, a quest's its description.
/// </summary>
public class UIObjectiveNotification : MonoBehaviour
{
	[SerializeField, Header("Kind")]
	private bool _isPointNotification;
	[SerializeField, Header("Content")]
	private Text _text;
	[SerializeField]
	private GameObject[] _stars = new GameObject[0];
	[SerializeField, Header("Animation")]
	private float _showTime = 3F;
	[SerializeField]
	private float _speed = 500F;

	private float targetY;
	private float hideTime;

	public bool IsPointNotification { get { return _isPointNotification; } }

	public void Set(Data.Objective objective, bool isQuest)
	{
		_text.text = objective.GetDescription(true);
	}

	/// <summary>
	/// Shows the star of the index, from 0.
	/// </summary>
	public void SetStarCount(int index)
	{
		for (int i = 0; i < _stars.Length; i++)
		{
			_stars[i].SetActive(i == index);
		}
	}

	public void SetTargetPosition(float y, bool isImmediate)
	{
		targetY = y;
		if (isImmediate)
		{
			RectTransform rect = (RectTransform)transform;
			rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, y);
		}
	}

	public void Show()
	{
		gameObject.SetActive(true);
		hideTime = Time.time + _showTime;
	}

	public void Hide(bool isImmediate)
	{
		gameObject.SetActive(false);
	}

	public void Clear()
	{
		Hide(true);
	}

	private void Update()
	{
		RectTransform rect = (RectTransform)transform;
		rect.anchoredPosition = new Vector2(rect.anchoredPosition.x, Mathf.MoveTowards(rect.anchoredPosition.y, targetY, _speed * Time.deltaTime));
		if (Time.time >= hideTime)
		{
			Hide(false);
		}
	}
}
