using System;
using UnityEngine;

/// <summary>
/// Animates one property of its object from a start to an end value over its duration, after its
/// delay; reversed it runs from the end to the start. onComplete is raised when it finishes.
/// </summary>
public abstract class UIModifier : MonoBehaviour
{
	#region Fields
	[SerializeField, Header("Timing")]
	protected float _delay;
	[SerializeField]
	protected float _duration = 0.25F;
	[SerializeField]
	protected AnimationCurve _curve = AnimationCurve.Linear(0F, 0F, 1F, 1F);

	public Action<UIModifier> onComplete;

	private bool isAnimating;
	private bool isReverse;
	private bool isPaused;
	private float delayLeft;
	private float time;
	#endregion


	#region Properties
	public bool IsAnimating { get { return isAnimating; } }
	public float DelayLeft { get { return isAnimating ? delayLeft : _delay; } }
	public float Duration { get { return _duration; } }
	#endregion


	#region Methods
	public void SetDelay(float delay)
	{
		_delay = delay;
	}

	public void SetPauseState(bool isPaused)
	{
		this.isPaused = isPaused;
	}

	public void Go()
	{
		Go(_delay, false, false);
	}

	public void Go(bool isReverse)
	{
		Go(_delay, isReverse, false);
	}

	public void Go(bool isReverse, bool isImmediate)
	{
		Go(_delay, isReverse, isImmediate);
	}

	public void Go(float delay)
	{
		Go(delay, false, false);
	}

	public void Go(float delay, bool isReverse)
	{
		Go(delay, isReverse, false);
	}

	/// <summary>
	/// Immediate sets the end value for the direction at once and completes.
	/// </summary>
	public void Go(float delay, bool isReverse, bool isImmediate)
	{
		this.isReverse = isReverse;
		delayLeft = delay;
		time = 0F;

		if (isImmediate)
		{
			isAnimating = false;
			Apply(isReverse ? 0F : 1F);
			Complete();
			return;
		}

		isAnimating = true;
	}

	public void Reset()
	{
		Reset(false);
	}

	/// <summary>
	/// Stops and sets the start value for the direction.
	/// </summary>
	public void Reset(bool isReverse)
	{
		isAnimating = false;
		time = 0F;
		Apply(isReverse ? 1F : 0F);
	}

	/// <summary>
	/// Stops where it is.
	/// </summary>
	public void Stop()
	{
		isAnimating = false;
	}

	protected virtual void Update()
	{
		Step(Time.deltaTime);
	}

	/// <summary>
	/// Moves the animation on by the time.
	/// </summary>
	protected void Step(float deltaTime)
	{
		if (!isAnimating || isPaused)
		{
			return;
		}

		if (delayLeft > 0F)
		{
			delayLeft -= deltaTime;
			if (delayLeft > 0F)
			{
				return;
			}
			deltaTime = -delayLeft;
			delayLeft = 0F;
		}

		time += deltaTime;
		float progress = _duration > 0F ? Mathf.Clamp01(time / _duration) : 1F;
		Apply(isReverse ? 1F - progress : progress);

		if (progress >= 1F)
		{
			Finished();
		}
	}

	/// <summary>
	/// Sets the property for a position between the start (0) and the end (1).
	/// </summary>
	protected void Apply(float position)
	{
		Set(_curve.Evaluate(position));
	}

	protected abstract void Set(float value);

	/// <summary>
	/// Called when a run reaches its end; the ping-pong modifier runs on instead.
	/// </summary>
	protected virtual void Finished()
	{
		isAnimating = false;
		Complete();
	}

	protected void Restart(bool isReverse)
	{
		this.isReverse = isReverse;
		time = 0F;
	}

	protected bool IsReverse { get { return isReverse; } }

	private void Complete()
	{
		if (onComplete != null)
		{
			onComplete(this);
		}
	}
	#endregion
}
