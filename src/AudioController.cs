using UnityEngine;

/// <summary>
/// Plays a sound of its object through UIAudioController: its own clip, or one that is given.
/// </summary>
public class AudioController : MonoBehaviour
{
	[SerializeField, Header("Clip")]
	private EAudioClip _clip = EAudioClip.None;

	public void Play()
	{
		Play(_clip);
	}

	public void Play(EAudioClip clip)
	{
		if (MonoSingleton<UIAudioController>.Instance != null)
		{
			MonoSingleton<UIAudioController>.Instance.PlaySfx(clip);
		}
	}
}
