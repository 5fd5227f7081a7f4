/*
 * Plays a coin particle burst and, if asked, steers each live particle toward a target transform
 * after a delay, shrinking particles near the target and stopping them on arrival. Start allocates
 * a buffer sized to the system's maximum particle count, and the steering coroutine reuses it
 * every frame.
 */
using System.Collections;
using UnityEngine;

public class EffectCoinParticles : MonoBehaviour
{
	public ParticleSystem CoinParticleSystem
	{
		get
		{
			return this._particleSystem;
		}
	}

	private void Start()
	{
		this.particles = new ParticleSystem.Particle[this._particleSystem.maxParticles];
	}

	public void Play(bool useTarget = true)
	{
		// Unity cannot start a coroutine on an inactive or disabled behaviour, so playing is
		// skipped in either case.
		if (!base.gameObject.activeSelf || !base.isActiveAndEnabled)
		{
			return;
		}
		this._particleSystem.Play();
		if (useTarget)
		{
			base.StartCoroutine(this.DoParticleEffect());
		}
	}

	private IEnumerator DoParticleEffect()
	{
		yield return new WaitForSeconds(this.toTargetDelay);
		float progress = 0f;
		while (progress < 1f)
		{
			// Progress runs from 0 to 1 over duration seconds; with a duration of 5 at 60 fps it
			// grows by about 0.0033 per frame.
			progress += Time.deltaTime / this.duration;
			// The curve value scales a pull added straight along the vector to the target, so the
			// pull also grows with distance.
			float curveDrift = this.curve.Evaluate(progress) * this.curveMultiplier;
			int particlesAlive = this._particleSystem.GetParticles(this.particles);
			for (int i = 0; i < particlesAlive; i++)
			{
				ParticleSystem.Particle particle = this.particles[i];
				Vector3 toTarget = this.target.position - particle.position;
				// With a maxMagnitudeDelta of 0, the velocity turns toward the target at
				// rotationSpeed radians per second and keeps its speed.
				particle.velocity = Vector3.RotateTowards(particle.velocity, toTarget, this.rotationSpeed * Time.deltaTime, 0f);
				particle.velocity += toTarget * curveDrift;
				float distance = Vector2.Distance(this.target.position, particle.position);
				if (distance < this.distanceToShrink)
				{
					// Inside distanceToShrink, size falls linearly to zero; with the defaults, a
					// particle 2.5 units away gets size 0.5.
					particle.size = Mathf.Lerp(0f, this.roughParticleStartSize, distance / this.distanceToShrink);
				}
				// Particles within one unit, or past the target on both x and y, are stopped and
				// given zero size rather than removed.
				if (distance < 1f || (particle.position.x >= this.target.position.x && particle.position.y >= this.target.position.y))
				{
					particle.velocity = Vector3.zero;
					particle.size = 0f;
				}
				// Particle is a struct, so the edited copy must be written back before
				// SetParticles.
				this.particles[i] = particle;
			}
			this._particleSystem.SetParticles(this.particles, particlesAlive);
			yield return null;
		}
	}

	[Header("Particle systems")]
	[SerializeField]
	private ParticleSystem _particleSystem;

	[Header("Options")]
	[SerializeField]
	private Transform target;

	[Header("Animation")]
	[SerializeField]
	private AnimationCurve curve;

	private ParticleSystem.Particle[] particles;

	[SerializeField]
	private float toTargetDelay = 0.45f;

	[SerializeField]
	private float distanceToShrink = 5f;

	[SerializeField]
	private float rotationSpeed = 2f;

	[SerializeField]
	private float roughParticleStartSize = 1f;

	[SerializeField]
	private float curveMultiplier = 0.25f;

	[SerializeField]
	private float duration = 5f;
}
