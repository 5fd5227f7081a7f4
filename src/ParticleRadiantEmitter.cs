/*
 * Emits particles at a steady rate in random outward directions and places each one along its
 * direction at a distance that grows with its age. That distance is scaled by a factor that eases
 * between hideRadius and showRadius after Show or Hide is called. Runs every frame in edit mode
 * too.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(ParticleSystem))]
public class ParticleRadiantEmitter : MonoBehaviour
{
	private void Awake()
	{
		this.ps = base.GetComponent<ParticleSystem>();
	}

	private void Update()
	{
		if (this.show)
		{
			// normalizedTime moves toward 1 while shown and toward 0 while hidden, taking duration
			// seconds for a full sweep.
			this.normalizedTime = Mathf.Clamp01(this.normalizedTime + Time.deltaTime * (1f / this.duration));
		}
		else
		{
			this.normalizedTime = Mathf.Clamp01(this.normalizedTime - Time.deltaTime * (1f / this.duration));
		}
		// Due particles are floored, so emission 10 after 0.25 s gives 2. The clock resets only
		// after an emission, so short frames add up, but the leftover after each emission is
		// dropped.
		int spawnCount = Mathf.FloorToInt((Time.time - this.lastSpawnTime) * this.emission);
		if (spawnCount != 0)
		{
			for (int i = 0; i < spawnCount; i++)
			{
				Vector2 velocity = UnityEngine.Random.insideUnitCircle.normalized * UnityEngine.Random.Range(this.minVelocity, this.maxVelocity);
				float startSize = UnityEngine.Random.Range(this.minSize, this.maxSize);
				this.ps.Emit(Vector3.zero, velocity, startSize, this.ps.startLifetime, this.ps.startColor);
			}
			this.lastSpawnTime = Time.time;
		}
		ParticleSystem.Particle[] particles = new ParticleSystem.Particle[this.ps.particleCount];
		int particleCount = this.ps.GetParticles(particles);
		float radius = Mathf.Lerp(this.hideRadius, this.showRadius, this.normalizedTime);
		for (int j = 0; j < particleCount; j++)
		{
			ParticleSystem.Particle particle = particles[j];
			// Positions are rebuilt every frame as velocity times age times the radius factor,
			// overriding the system's own motion.
			particle.position = particle.velocity * (particle.startLifetime - particle.lifetime) * radius;
			particles[j] = particle;
		}
		this.ps.SetParticles(particles, particleCount);
	}

	public void Show()
	{
		this.lastSpawnTime = Time.time;
		this.normalizedTime = 0f;
		this.show = true;
	}

	public void Hide()
	{
		this.normalizedTime = 1f;
		this.show = false;
	}

	[Header("Duration")]
	[SerializeField]
	private float duration = 1f;

	[SerializeField]
	[Header("Emission")]
	private int emission = 10;

	[SerializeField]
	[Header("Size")]
	private float minSize = 1f;

	[SerializeField]
	private float maxSize = 1f;

	[SerializeField]
	[Header("Radii")]
	private float showRadius = 5f;

	[SerializeField]
	private float hideRadius;

	[Header("Velocity")]
	[SerializeField]
	private float minVelocity = 1f;

	[SerializeField]
	private float maxVelocity = 2f;

	private ParticleSystem ps;

	private bool show;

	private float normalizedTime;

	private float lastSpawnTime;
}
