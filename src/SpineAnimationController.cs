using System;
using UnityEngine;

/// <summary>
/// Plays the named clips of a skeleton animation, one at a time, each for the clip length, and
/// tells when a clip completes.
/// </summary>
public class SpineAnimationController : MonoBehaviour
{
	[SerializeField, Header("Clips")]
	private string _defaultClip = "animation";
	[SerializeField]
	private float _clipLength = 1F;

	public Action<string> onAnimationCompleted;

	private string clip;
	private float timeLeft;

	public bool IsPlaying { get; private set; }

	public void Play()
	{
		Play(_defaultClip);
	}

	public void Play(string clipName)
	{
		clip = clipName;
		timeLeft = _clipLength;
		IsPlaying = true;
	}

	public void Stop()
	{
		IsPlaying = false;
	}

	private void Update()
	{
		if (!IsPlaying)
		{
			return;
		}

		timeLeft -= Time.deltaTime;
		if (timeLeft <= 0F)
		{
			IsPlaying = false;
			if (onAnimationCompleted != null)
			{
				onAnimationCompleted(clip);
			}
		}
	}
}
