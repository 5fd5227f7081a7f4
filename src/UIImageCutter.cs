/*
 * Crops a UI graphic's mesh to a normalized sub-rectangle of its RectTransform by clamping every
 * vertex position into it. The setters keep left at or below right and bottom at or below top,
 * then mark the vertices dirty so ModifyVertices runs again with the new bounds.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIImageCutter : BaseVertexEffect {

	[Header("Cutting")]
	[SerializeField, Range(0.0f, 1.0f)]
	private float _normalizedLeftValue;
	public float normalizedLeftValue
	{
		get { return _normalizedLeftValue; }
		set
		{
			// Clamped against the current right edge, so a left value past right stops at right;
			// the other three setters follow the same pattern.
			_normalizedLeftValue = Mathf.Clamp(value, 0.0f, _normalizedRightValue);
			graphic.SetVerticesDirty();
		}
	}

	[SerializeField, Range(0.0f, 1.0f)]
	private float _normalizedRightValue = 1.0f;
	public float normalizedRightValue
	{
		get { return _normalizedRightValue; }
		set 
		{ 
			_normalizedRightValue = Mathf.Clamp(value , _normalizedLeftValue, 1f);
			graphic.SetVerticesDirty();
		}
	}

	[SerializeField, Range(0.0f, 1.0f)]
	private float _normalizedBottomValue;
	public float normalizedBottomValue
	{
		get { return _normalizedBottomValue; }
		set 
		{ 
			_normalizedBottomValue = Mathf.Clamp(value, 0f, _normalizedTopValue);
			graphic.SetVerticesDirty();
		}
	}

	[SerializeField, Range(0.0f, 1.0f)]
	private float _normalizedTopValue = 1.0f;
	public float normalizedTopValue
	{
		get { return _normalizedTopValue; }
		set 
		{ 
			_normalizedTopValue = Mathf.Clamp(value, _normalizedBottomValue, 1f); 
			graphic.SetVerticesDirty();
		}
	}

	public override void ModifyVertices(List<UIVertex> vertices)
	{
		RectTransform rt = GetComponent<RectTransform>();
		Rect r = rt.rect;

		
		// Example: a rect with xMin -50 and width 100, with values 0.25 and 0.75, gives left -25
		// and right 25, so a vertex at x -50 moves to -25.
		float left = r.xMin + (r.width * _normalizedLeftValue);
		float right = r.xMin + (r.width * _normalizedRightValue);

		float bottom = r.yMin + (r.height * _normalizedBottomValue);
		float up = r.yMin + (r.height * _normalizedTopValue);

		for (int i = 0; i < vertices.Count; i++) {
			UIVertex v = vertices[i];
			Vector2 pos = v.position;

			// Only positions change; UVs and colors keep their values.
			pos.x = Mathf.Clamp(pos.x, left, right);
			pos.y = Mathf.Clamp(pos.y, bottom, up);
			

			v.position = pos;

			vertices[i] = v;
		}
	}

	/// <summary>
	/// Finds the bounding box of uv0 or uv1. Because it starts at min (1,1) and max (0,0), min
	/// never goes above 1 and max never goes below 0, and an empty list returns those start values.
	/// </summary>
	private void GetMinMaxUv(List<UIVertex> vertices, out Vector2 min, out Vector2 max, bool isUv0)
	{
		UIVertex v;
		Vector2 uv;
		min = Vector2.one;
		max = Vector2.zero;

		for (int i = 0; i < vertices.Count; i++) {
			v = vertices[i];
			uv = isUv0 ? v.uv0 : v.uv1;
			if (uv.x < min.x) {
				min.x = uv.x;
			}
			if (uv.x > max.x) {
				max.x = uv.x;
			}
			if (uv.y < min.y) {
				min.y = uv.y;
			}
			if (uv.y > max.y) {
				max.y = uv.y;
			}
		}
	}

}
