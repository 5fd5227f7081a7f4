/*
 * Describes a rectangular map area and an inner viewable area, each stored as a center and size,
 * and clamps an orthographic camera so its view stays inside the viewable area. SetViewableArea
 * narrows the viewable area to a requested range, limited by the map bounds and the anchor flags.
 * CalculateMovableArea then shrinks that area by the camera's view size to give the range the
 * camera center may take, which GetPoint uses for clamping and OnDrawGizmos draws.
 */
using System;
using UnityEngine;

[Serializable]
public class MapRestrictions
{
	public float XMin
	{
		get
		{
			return this.center.x - this.size.x * 0.5f;
		}
	}

	public float XMax
	{
		get
		{
			return this.center.x + this.size.x * 0.5f;
		}
	}

	public float YMin
	{
		get
		{
			return this.center.y - this.size.y * 0.5f;
		}
	}

	public float YMax
	{
		get
		{
			return this.center.y + this.size.y * 0.5f;
		}
	}

	public float ViewableXMin
	{
		get
		{
			return this.viewableCenter.x - this.viewableSize.x * 0.5f;
		}
	}

	public float ViewableXMax
	{
		get
		{
			return this.viewableCenter.x + this.viewableSize.x * 0.5f;
		}
	}

	public float ViewableYMin
	{
		get
		{
			return this.viewableCenter.y - this.viewableSize.y * 0.5f;
		}
	}

	public float ViewableYMax
	{
		get
		{
			return this.viewableCenter.y + this.viewableSize.y * 0.5f;
		}
	}

	public Vector2 GetPoint(MapCamera mapCamera, Vector2 position)
	{
		Camera camera = mapCamera.GetComponent<Camera>();
		// View height is twice orthographicSize and width is height times aspect, so size 5 at
		// aspect 1.5 gives a 15 by 10 view.
		float width = camera.orthographicSize * camera.aspect * 2f;
		float height = camera.orthographicSize * 2f;
		Bounds bounds = CalculateMovableArea(new Vector2(width, height));
		position.x = Mathf.Clamp(position.x, bounds.min.x, bounds.max.x);
		position.y = Mathf.Clamp(position.y, bounds.min.y, bounds.max.y);
		return position;
	}

	public void SetViewableArea(float xMin, float xMax, float yMin, float yMax)
	{
		// Without flexible width, the requested x range is ignored and the full map width is used;
		// with it, the values are clamped into the map. Height works the same way and is flexible
		// by default.
		if (useFlexibleWidth)
		{
			xMin = Mathf.Clamp(xMin, XMin, XMax);
			xMax = Mathf.Clamp(xMax, XMin, XMax);
		}
		else
		{
			xMin = XMin;
			xMax = XMax;
		}
		if (useFlexibleHeight)
		{
			yMin = Mathf.Clamp(yMin, YMin, YMax);
			yMax = Mathf.Clamp(yMax, YMin, YMax);
		}
		else
		{
			yMin = YMin;
			yMax = YMax;
		}
		// Anchors apply after clamping and pin that edge to the map edge, whatever range was
		// requested.
		if (isViewBottomAnchored)
		{
			yMin = YMin;
		}
		if (isViewTopAnchored)
		{
			yMax = YMax;
		}
		if (isViewLeftAnchored)
		{
			xMin = XMin;
		}
		if (isViewRightAnchored)
		{
			xMax = XMax;
		}
		viewableCenter = new Vector2((xMax + xMin) * 0.5f, (yMax + yMin) * 0.5f);
		viewableSize = new Vector2(xMax - xMin, yMax - yMin);
	}

	public Bounds CalculateMovableArea(Vector2 size)
	{
		Vector2 movableSize = new Vector2();
		// The center's range is the viewable size minus the view size, floored at zero. A viewable
		// width of 20 with a view width of 15 leaves 5, or 2.5 either side; a wider view fixes the
		// center.
		movableSize.x = Mathf.Clamp(viewableSize.x - size.x, 0f, viewableSize.x);
		movableSize.y = Mathf.Clamp(viewableSize.y - size.y, 0f, viewableSize.y);
		Vector2 movableCenter = viewableCenter;
		// Only y is corrected. With a view height of 10, a viewable height of 6, a center y of 2
		// and YMin 0, the view's bottom at -3 lies below the map, so the center moves up by 2 to
		// 4.
		if (movableCenter.y - size.y * 0.5f < YMin)
		{
			movableCenter.y += (size.y - viewableSize.y) * 0.5f;
		}
		else if (movableCenter.y + size.y * 0.5f > YMax)
		{
			movableCenter.y -= (size.y - viewableSize.y) * 0.5f;
		}
		return new Bounds
		{
			center = movableCenter,
			size = movableSize
		};
	}

	public float GetMaxOrthographicSize(Camera camera)
	{
		// This is the largest size whose view fits the whole map; a 30 by 12 map at aspect 2 gives
		// min(7.5, 6) = 6.
		return Mathf.Min(size.x * 0.5f / camera.aspect, size.y * 0.5f);
	}

	public void OnDrawGizmos(MapCamera mapCamera)
	{
		// Red outlines the map, yellow the viewable area, and blue the range of the camera center.
		Gizmos.color = Color.red;
		Gizmos.DrawLine(new Vector3(XMin, YMax), new Vector3(XMax, YMax));
		Gizmos.DrawLine(new Vector3(XMin, YMin), new Vector3(XMax, YMin));
		Gizmos.DrawLine(new Vector3(XMin, YMin), new Vector3(XMin, YMax));
		Gizmos.DrawLine(new Vector3(XMax, YMin), new Vector3(XMax, YMax));
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(new Vector3(ViewableXMin, ViewableYMax), new Vector3(ViewableXMax, ViewableYMax));
		Gizmos.DrawLine(new Vector3(ViewableXMin, ViewableYMin), new Vector3(ViewableXMax, ViewableYMin));
		Gizmos.DrawLine(new Vector3(ViewableXMin, ViewableYMin), new Vector3(ViewableXMin, ViewableYMax));
		Gizmos.DrawLine(new Vector3(ViewableXMax, ViewableYMin), new Vector3(ViewableXMax, ViewableYMax));
		if (mapCamera != null)
		{
			Camera camera = mapCamera.GetComponent<Camera>();
			if (camera != null)
			{
				float width = camera.orthographicSize * camera.aspect * 2f;
				float height = camera.orthographicSize * 2f;
				Bounds bounds = CalculateMovableArea(new Vector2(width, height));
				Gizmos.color = Color.blue;
				Gizmos.DrawLine(new Vector3(bounds.min.x, bounds.max.y), new Vector3(bounds.max.x, bounds.max.y));
				Gizmos.DrawLine(new Vector3(bounds.min.x, bounds.min.y), new Vector3(bounds.max.x, bounds.min.y));
				Gizmos.DrawLine(new Vector3(bounds.min.x, bounds.min.y), new Vector3(bounds.min.x, bounds.max.y));
				Gizmos.DrawLine(new Vector3(bounds.max.x, bounds.min.y), new Vector3(bounds.max.x, bounds.max.y));
			}
		}
	}

	[Header("Flexible")]
	public bool useFlexibleWidth;

	[Header("Anchor")]
	public bool isViewBottomAnchored;

	public bool isViewTopAnchored;

	public bool isViewLeftAnchored;

	public bool isViewRightAnchored;

	[SerializeField]
	[Header("Bounds")]
	private Vector2 size = Vector2.one;

	[SerializeField]
	private Vector2 center = Vector2.zero;

	[Header("Viewable")]
	[SerializeField]
	private Vector2 viewableSize = Vector2.one;

	[SerializeField]
	private Vector2 viewableCenter = Vector2.zero;

	public bool useFlexibleHeight = true;
}
