using System;
using UnityEngine;

/// <summary>
/// A tween of the map: it runs only when its owner calls DoUpdate, so it holds still while the
/// owner is out of view. A loopable one starts over at its end; the others raise onCompleted.
/// </summary>
public abstract class MapModifier : UIModifier
{
	[SerializeField, Header("Loop")]
	private bool _isLoopable;

	public Action<MapModifier> onCompleted;

	public bool IsLoopable { get { return _isLoopable; } }

	protected override void Update()
	{
	}

	public void DoUpdate(float deltaTime)
	{
		Step(deltaTime);
	}

	protected override void Finished()
	{
		if (_isLoopable)
		{
			Restart(IsReverse);
			return;
		}

		base.Finished();
		if (onCompleted != null)
		{
			onCompleted(this);
		}
	}
}
