/*
 * Base loading overlay that fades a canvas group in and out and drives a progress bar. Show
 * activates the object, resets progress to zero and fades in through DoShow. Hide runs DoHide,
 * which waits until lerpedProgress reaches 0.99, pauses a quarter second, fades out, deactivates
 * the object, turns off the shared UIParticles bubbles and flame, and finally calls OnHidden.
 * Subclasses override SetAlpha, SetProgress and OnHidden and must keep raising lerpedProgress,
 * because a hide only completes once it reaches 0.99.
 */
using System;
using System.Collections;

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

#endregion

//*********************************************************
public class LoadingScreen : MonoBehaviour {
	//*********************************************************

	[Header("Group"), SerializeField] protected CanvasGroup group = default(CanvasGroup);

	[SerializeField, Header("Progress")]
	private Image progress = default(Image);
	[SerializeField] private UIRawImageFitter fitter = default(UIRawImageFitter);
	/// <summary>
	/// Current progress
	/// </summary>
	[SerializeField, Range(0, 1)] protected float lerpedProgress = 0;
	/// <summary>
	/// Only x is used: it is the full bar width at progress 1, so progress 0.5 gives a width of
	/// 182.5.
	/// </summary>
	[SerializeField] protected Vector2 progressSize = new Vector2(365f, 24f);

	/// <summary>
	/// The flame particle shows once progress passes the start value and hides beyond the end
	/// value; both checks run only when a fitter is assigned.
	/// </summary>
	[Header("Particles"), SerializeField]
	private float normalizedParticleStart = 0.01f;
	[SerializeField] private float normalizedParticleEnd = 0.9f;

	//*********************************************************
	public bool IsShowing { get; protected set; }
	//*********************************************************

	//*********************************************************
	public virtual void Show() {
		//*********************************************************

		IsShowing = true;
		gameObject.SetActive(true);

		SetProgress(0);

		// Cancels a running DoHide so a pending fade-out cannot deactivate a screen that has just
		// been shown again.
		StopAllCoroutines();
		StartCoroutine(DoShow());

		if(MonoSingleton<UIParticles>.Instance != null) {
			MonoSingleton<UIParticles>.Instance.Bubbles.SetVisibility(true);
			MonoSingleton<UIParticles>.Instance.Flame.SetVisibility(true);
		}
	}
	//*********************************************************
	public void Hide() {
		//*********************************************************

		IsShowing = false;
		// An inactive object cannot run coroutines, so only the flag is cleared in that case.
		if(!gameObject.activeSelf) return;

		StopAllCoroutines();
		StartCoroutine(DoHide());
	}
	//*********************************************************
	protected virtual void SetAlpha(float alpha) {
		//*********************************************************

		group.alpha = alpha;
	}
	//*********************************************************
	protected virtual void SetProgress(float progress) {
		//*********************************************************

		lerpedProgress = progress;
		if(this.progress != null) {
			Vector2 size = this.progress.rectTransform.sizeDelta;
			// Only the width changes; the bar keeps its current height.
			this.progress.rectTransform.sizeDelta = new Vector2(progressSize.x * progress, size.y);
		}
		if(fitter != null) {
			fitter.Set(progress);

			// Check fire flame's display
			UIParticles.Element element = MonoSingleton<UIParticles>.Instance.Flame;
			// Above the end threshold the flame hides; otherwise it is started only if it is not
			// already playing, so it is not restarted every frame.
			if(this.lerpedProgress > normalizedParticleEnd) element.Hide();
			else if(!element.IsPlaying && this.lerpedProgress > normalizedParticleStart) element.Show(true);
		}
	}

	//*********************************************************
	protected virtual void OnHidden() {
		//*********************************************************
	}

	//*********************************************************
	private IEnumerator DoShow() {
		//*********************************************************

		float time = 0;
		while(time < 1) {
			// Doubling deltaTime makes the fade last about half a second, and the last step can
			// push alpha slightly above 1.
			time += Time.deltaTime * 2;
			SetAlpha(time);
			yield return null;
		}
	}
	//*********************************************************
	private IEnumerator DoHide() {
		//*********************************************************

		while(this.lerpedProgress < .99f) yield return null;
		// The short pause keeps the full bar visible briefly before the fade starts.
		yield return new WaitForSeconds(.25f);

		// Forces full opacity first, since Hide may have stopped DoShow partway through its fade.
		SetAlpha(1);

		float time = 0;
		while(time < 1) {
			time += Time.deltaTime * 2;
			// On the last frame time can pass 1, so the alpha value can dip slightly below 0 just
			// before deactivation.
			SetAlpha(1 - time);
			yield return null;
		}

		gameObject.SetActive(false);

		if(MonoSingleton<UIParticles>.Instance != null) {
			MonoSingleton<UIParticles>.Instance.Bubbles.SetVisibility(false);
			MonoSingleton<UIParticles>.Instance.Flame.SetVisibility(false);
			MonoSingleton<UIParticles>.Instance.Flame.Stop();
		}

		// OnHidden runs last, after the object is inactive and the particles are off.
		OnHidden();
	}
}
