using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A graphic that draws nothing: it only lets its object take touches.
/// </summary>
public class EmptyGraphic : Graphic
{
	public override void SetVerticesDirty()
	{
	}
}
