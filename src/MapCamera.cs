using UnityEngine;

/// <summary>
/// The camera over the map. A drag moves it, kept inside its restrictions; a tap presses and clicks
/// the map element under the pointer. Input can be turned off, and nothing moves while the camera
/// is off.
/// </summary>
[RequireComponent(typeof(Camera))]
public class MapCamera : MonoBehaviour
{
	#region Fields
	[SerializeField, Header("Restrictions")]
	private MapRestrictions _restrictions = new MapRestrictions();

	[SerializeField, Header("Input")]
	private float _dragThreshold = 10F;

	private Camera mapCamera;
	private bool isInputEnabled = true;
	private bool isDragging;
	private Vector3 pressPosition;
	private Vector3 pressCameraPosition;
	private InteractiveMapElement pressed;
	#endregion


	#region Properties
	public bool IsCameraEnabled { get { return mapCamera != null && mapCamera.isActiveAndEnabled; } }

	/// <summary>
	/// What the camera sees, in world units.
	/// </summary>
	public Bounds Bounds
	{
		get
		{
			return new Bounds(transform.position, new Vector3(mapCamera.orthographicSize * mapCamera.aspect * 2F, mapCamera.orthographicSize * 2F, 0F));
		}
	}
	#endregion


	#region Methods
	private void Awake()
	{
		mapCamera = GetComponent<Camera>();
	}

	private void Start()
	{
		MoveTo(transform.position);
	}

	public void SetInputEnabled(bool enabled)
	{
		isInputEnabled = enabled;
		if (!enabled)
		{
			Release(false);
		}
	}

	/// <summary>
	/// Centres the camera on the position, or on the nearest point the restrictions allow.
	/// </summary>
	public void MoveTo(Vector2 position)
	{
		Vector2 point = _restrictions.GetPoint(this, position);
		transform.position = new Vector3(point.x, point.y, transform.position.z);
	}

	private void Update()
	{
		if (!isInputEnabled || !IsCameraEnabled)
		{
			return;
		}

		if (Input.GetMouseButtonDown(0))
		{
			Press();
		}
		else if (Input.GetMouseButton(0))
		{
			Drag();
		}
		else if (Input.GetMouseButtonUp(0))
		{
			Release(!isDragging);
		}
	}

	private void Press()
	{
		isDragging = false;
		pressPosition = Input.mousePosition;
		pressCameraPosition = transform.position;

		Collider2D hit = Physics2D.OverlapPoint(mapCamera.ScreenToWorldPoint(pressPosition));
		pressed = hit != null ? hit.GetComponent<InteractiveMapElement>() : null;
		if (pressed != null)
		{
			pressed.OnPressed(true);
		}
	}

	private void Drag()
	{
		if (!isDragging && Vector2.Distance(Input.mousePosition, pressPosition) < _dragThreshold)
		{
			return;
		}

		// A drag is no tap: the pressed element is let go.
		isDragging = true;
		Release(false);

		float unitsPerPixel = mapCamera.orthographicSize * 2F / Screen.height;
		Vector3 moved = (Input.mousePosition - pressPosition) * unitsPerPixel;
		MoveTo(pressCameraPosition - moved);
	}

	private void Release(bool isClick)
	{
		InteractiveMapElement element = pressed;
		pressed = null;
		if (element == null)
		{
			return;
		}

		element.OnPressed(false);
		if (isClick)
		{
			element.OnClick();
		}
	}
	#endregion
}
