using UnityEngine;

/// <summary>
/// Plays the game's sounds: one-shot effects, the map ambience, and through its multi-stage music
/// controller the level music. The clip of each EAudioClip is set in the inspector, at its number.
/// </summary>
public class UIAudioController : MonoSingleton<UIAudioController>
{
	#region Fields
	[SerializeField, Header("Sources")]
	private AudioSource _sfxSource;
	[SerializeField]
	private AudioSource _ambienceSource;
	[SerializeField]
	private MultiStageMusicController _multiStageMusicController;

	[SerializeField, Header("Clips")]
	private AudioClip[] _clips = new AudioClip[0];
	#endregion


	#region Properties
	public MultiStageMusicController MultiStageMusicController { get { return _multiStageMusicController; } }
	#endregion


	#region Methods
	public AudioClip GetClip(EAudioClip clip)
	{
		int index = (int)clip;
		return (clip != EAudioClip.None && index < _clips.Length) ? _clips[index] : null;
	}

	public void PlaySfx(EAudioClip clip)
	{
		AudioClip audioClip = GetClip(clip);
		if (audioClip != null)
		{
			_sfxSource.PlayOneShot(audioClip);
		}
	}

	public void StopSfx()
	{
		_sfxSource.Stop();
	}

	/// <summary>
	/// Replaces the ambience; None leaves it silent.
	/// </summary>
	public void PlayAmbience(EAudioClip clip)
	{
		_ambienceSource.Stop();
		_ambienceSource.clip = GetClip(clip);
		if (_ambienceSource.clip != null)
		{
			_ambienceSource.Play();
		}
	}

	public void StopAmbience()
	{
		_ambienceSource.Stop();
	}

	public bool IsAmbiencePlaying()
	{
		return _ambienceSource.isPlaying;
	}
	#endregion
}
