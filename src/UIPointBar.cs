/*
 * Three-segment score bar. Setup turns the first three objectives' Values into segment spans and
 * subscribes to level and point events. Each point change refills the segments in proportion to
 * the points. The first wave turns on particle rendering into a render texture. Level unload stops
 * the particles and removes the subscriptions, and OnDestroy removes them too.
 */
#region Using Directives

using Data;

using UnityEngine;
using UnityEngine.UI;

#endregion

//*********************************************************
public class UIPointBar : MonoBehaviour {
	//*********************************************************

	[Header("Particles"), SerializeField] private ParticleSystem ps = null;
	[SerializeField] private Camera particleCamera = null;
	[SerializeField] private RenderTexture renderTexture = null;

	[Header("Fill"), SerializeField] private UIBarFill[] fills = new UIBarFill[3];
	[SerializeField] private float fillWidth = 112f;

	/// <summary>
	/// Each entry is the span of one segment, not a cumulative threshold.
	/// </summary>
	private float[] fillTargets = new float[3];

	//*********************************************************
	private void OnDestroy() {
		//*********************************************************

		if(MonoSingleton<LevelController>.Instance != null) {
			MonoSingleton<LevelController>.Instance.onLevelRestarted -= OnLevelRestarted;
			MonoSingleton<LevelController>.Instance.onLevelUnloaded -= OnLevelUnloaded;
			MonoSingleton<LevelController>.Instance.WaveLoader.onWaveStarted -= OnWaveStarted;
		}
		if(MonoSingleton<Game>.Instance != null) {
			MonoSingleton<Game>.Instance.Statistics.Points.onValueChanged -= OnPointValueChanged;
		}
	}

	//*********************************************************
	public void Setup(Objective[] objectives) {
		//*********************************************************

		if(objectives.Length < 3) return;

		// Assign targets
		float previousValue = 0;
		for(int i = 0; i < 3; ++i) {
			// Values of 100, 250 and 500 give spans of 100, 150 and 250; this assumes the Values
			// rise in order.
			fillTargets[i] = objectives[i].Value - previousValue;
			previousValue = objectives[i].Value;
		}

		// Get events
		MonoSingleton<LevelController>.Instance.onLevelRestarted += OnLevelRestarted;
		// Each Setup call adds these handlers again. OnLevelUnloaded removes them.
		MonoSingleton<LevelController>.Instance.onLevelUnloaded += OnLevelUnloaded;
		MonoSingleton<LevelController>.Instance.WaveLoader.onWaveStarted += OnWaveStarted;
		MonoSingleton<Game>.Instance.Statistics.Points.onValueChanged += OnPointValueChanged;

		// Restart fills
		for(int i = 0; i < fills.Length; ++i) fills[i].Setup(fillWidth);

		// Begin
		SetProgress(0);
	}
	//*********************************************************
	private void SetProgress(float value) {
		//*********************************************************

		float previousTarget = 0;
		int fillIndex = -1;
		for(int i = 0; i < fillTargets.Length; ++i) {
			float target = fillTargets[i];
			float normalized = 1;
			// With 180 points and spans of 100, 150 and 250: segment 0 is 1, segment 1 is 80/150 ≈
			// 0.53, and segment 2 clamps to 0. A zero span counts as full.
			if(target != 0) normalized = Mathf.Clamp01((value - previousTarget) / target);

			fills[i].SetSizeDelta(new Vector2(fillWidth * normalized, fills[i].GetSizeDelta().y));

			// After the loop, fillIndex holds the highest segment that UIBarFill reports as
			// filled, or -1 if none is.
			if(fills[i].IsFilled()) fillIndex = i;

			previousTarget += target;
		}

		// Each filled segment starts its modifiers, which play once, when that segment fills.
		if(fillIndex >= 0) {
			// This runs on every SetProgress call, for every segment up to the highest filled one.
			for(int i = 0; i <= fillIndex; ++i) {
				fills[i].ResetProgress();
				fills[i].StartModifiers();
			}
		}
	}
	//*********************************************************
	private void OnWaveStarted(int waveCount) {
		//*********************************************************

		if(waveCount != 0) return;
		// Reacts only to wave 0, and only if the particle camera is not already active.
		if(particleCamera.isActiveAndEnabled) return;

		EnableParticles();
	}
	//*********************************************************
	private void EnableParticles() {
		//*********************************************************

		if(ps != null) ps.Play();
		particleCamera.enabled = true;
		// From now on the camera draws the particles into renderTexture.
		particleCamera.targetTexture = renderTexture;
	}
	//*********************************************************
	private void OnLevelRestarted() {
		//*********************************************************

		for(int i = 0; i < fills.Length; ++i) fills[i].Setup(fillWidth);
		// On a restart all segments go back to empty.
		SetProgress(0);
	}
	//*********************************************************
	private void OnLevelUnloaded() {
		//*********************************************************

		if(ps != null) ps.Stop();
		// Disabling the camera stops rendering; its target texture is left as it was.
		particleCamera.enabled = false;

		if(MonoSingleton<LevelController>.Instance != null) {
			// Removing the handlers means the next Setup subscribes from scratch.
			MonoSingleton<LevelController>.Instance.onLevelRestarted -= OnLevelRestarted;
			MonoSingleton<LevelController>.Instance.onLevelUnloaded -= OnLevelUnloaded;
			MonoSingleton<LevelController>.Instance.WaveLoader.onWaveStarted -= OnWaveStarted;
		}
		if(MonoSingleton<Game>.Instance != null) {
			MonoSingleton<Game>.Instance.Statistics.Points.onValueChanged -= OnPointValueChanged;
		}
	}

	//*********************************************************
	private void OnPointValueChanged(int value) {
		//*********************************************************

		SetProgress(value);
	}
}
