// Replacement for the GoKit tween library's GoSpline: a Catmull-Rom spline through control points,
// written from what MapBoat calls. The first and the last control point only shape the ends; the
// path runs from the second point to the one before the last. drawGizmos draws nothing.
using UnityEngine;

public class GoSpline
{
	private readonly Vector3[] points;
	private int sections;

	public GoSpline(Vector3[] points)
	{
		this.points = points;
	}

	/// <summary>
	/// Counts the path's sections: one between each two points that it passes through.
	/// </summary>
	public void buildPath()
	{
		sections = Mathf.Max(1, points.Length - 3);
	}

	/// <summary>
	/// The point at t along the path, from 0 (its start) to 1 (its end); t is clamped.
	/// </summary>
	public Vector3 getPointOnPath(float t)
	{
		t = Mathf.Clamp01(t);
		int section = Mathf.Min(Mathf.FloorToInt(t * sections), sections - 1);
		float u = t * sections - section;
		Vector3 a = points[section], b = points[section + 1], c = points[section + 2], d = points[section + 3];
		return 0.5F * ((-a + 3F * b - 3F * c + d) * (u * u * u) + (2F * a - 5F * b + 4F * c - d) * (u * u) + (-a + c) * u + 2F * b);
	}

	public void drawGizmos()
	{
	}
}
