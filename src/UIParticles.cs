using System;
using UnityEngine;

/// <summary>
/// The loading screen's particle effects: the bubbles behind it and the flame at the end of its
/// bar.
/// </summary>
public class UIParticles : MonoSingleton<UIParticles>
{
	/// <summary>
	/// One effect: its object shows or hides, its particles play or stop.
	/// </summary>
	[Serializable]
	public class Element
	{
		[SerializeField]
		private GameObject _root;
		[SerializeField]
		private ParticleSystem _particles;

		public bool IsPlaying { get { return _particles.isPlaying; } }

		public void SetVisibility(bool visible)
		{
			_root.SetActive(visible);
		}

		/// <summary>
		/// Starts the particles; restart clears the ones left from before.
		/// </summary>
		public void Show(bool restart)
		{
			if (restart)
			{
				_particles.Clear();
			}
			_particles.Play();
		}

		/// <summary>
		/// Stops new particles; the ones shown fade out.
		/// </summary>
		public void Hide()
		{
			_particles.Stop();
		}

		public void Stop()
		{
			_particles.Stop();
			_particles.Clear();
		}
	}

	[SerializeField, Header("Elements")]
	private Element _bubbles = new Element();
	[SerializeField]
	private Element _flame = new Element();

	public Element Bubbles { get { return _bubbles; } }
	public Element Flame { get { return _flame; } }
}
