using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A unit of the unit-drag game mode, with the count the player may still place: it is dragged
/// from its button and dropped on a lane; it tells its listeners each step with the pointer's
/// screen position.
/// </summary>
public class UIDraggableUnit : MonoBehaviour
{
	public enum EDrag : byte
	{
		Begin = 0,
		Drag = 1,
		End = 2
	}

	[SerializeField, Header("Unit")]
	private int _unitId;
	[SerializeField]
	private Text _countText;

	public Action<EDrag, int, Vector2> onDrag;

	private int count;

	public int UnitId { get { return _unitId; } }
	public int Count { get { return count; } }

	public void SetValue(int count)
	{
		this.count = count;
		_countText.text = count.ToString();
	}

	public void OnBeginDrag(Vector2 position)
	{
		Raise(EDrag.Begin, position);
	}

	public void OnDrag(Vector2 position)
	{
		Raise(EDrag.Drag, position);
	}

	public void OnEndDrag(Vector2 position)
	{
		Raise(EDrag.End, position);
	}

	private void Raise(EDrag state, Vector2 position)
	{
		if (count > 0 && onDrag != null)
		{
			onDrag(state, _unitId, position);
		}
	}
}
