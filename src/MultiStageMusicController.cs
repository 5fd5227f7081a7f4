using System.Collections;
using UnityEngine;

/// <summary>
/// The level music: it ends with an end sound for a won or lost level, or fades out.
/// </summary>
public class MultiStageMusicController : MonoBehaviour
{
	[SerializeField, Header("Sources")]
	private AudioSource _musicSource;

	[SerializeField, Header("End")]
	private AudioClip _winClip;
	[SerializeField]
	private AudioClip _loseClip;
	[SerializeField]
	private float _fadeOutTime = 1F;

	/// <summary>
	/// Stops the music and plays the end sound.
	/// </summary>
	public void PlayEndSound(bool isWon)
	{
		StopAllCoroutines();
		_musicSource.Stop();
		_musicSource.PlayOneShot(isWon ? _winClip : _loseClip);
	}

	public void FadeOut()
	{
		StopAllCoroutines();
		StartCoroutine(FadeOutRoutine());
	}

	private IEnumerator FadeOutRoutine()
	{
		float volume = _musicSource.volume;
		for (float time = 0F; time < _fadeOutTime; time += Time.deltaTime)
		{
			_musicSource.volume = Mathf.Lerp(volume, 0F, time / _fadeOutTime);
			yield return null;
		}

		_musicSource.Stop();
		_musicSource.volume = volume;
	}
}
