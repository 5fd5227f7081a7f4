/*
 * Animates a rune through the states Off, Intro, Pulse and Outro, updating each element's color
 * and scale from a curve value every frame. Intro runs from 0 to 1 over introOutroDuration. Pulse
 * runs from 0 to 1 over pulseDuration, then either repeats or goes to Outro. Outro plays the intro
 * curve backward from 1 to 0 and ends in Off. Play(delay) counts the delay down in Update before
 * starting, and Hide moves the rune into Outro.
 */
using System;

#region Using Directives

using UnityEngine;
using UnityEngine.UI;

#endregion

//*********************************************************
public class UIRuneBase : MonoBehaviour {
	//*********************************************************

	[Serializable]
	public class ModifierElement {

		public Image image = null;
		public Color fromColor;
		public Color toColor;

		public RectTransform rectTransform = null;
		public Vector2 fromScale;
		public Vector2 toScale;
	}

	private enum EState { Intro, Pulse, Outro, Off }

	[Header("Effects"), SerializeField] protected GameObject glowOverlay = null;

	/// <summary>
	/// When set, each step is multiplied by GameTime.TimeScale, so a scale of 0 freezes the
	/// animation.
	/// </summary>
	[SerializeField] private bool gameTimeDependent = false;

	[Header("Intro - outro"), SerializeField]
	private AnimationCurve introOutroCurve = null;
	[SerializeField, Header("Pulse")] private AnimationCurve pulseCurve = null;

	[Header("Elements to animate")] 
	[SerializeField] private ModifierElement[] modifierElements = new ModifierElement[0];
	[SerializeField] private float introOutroDuration = 0.5f;
	[SerializeField] private float pulseDuration = 0.5f;

	private EState state = EState.Off;

	private float currentProgress = 0;
	/// <summary>
	/// Set only when Play starts from Off.
	/// </summary>
	private bool isLooping = true;
	/// <summary>
	/// The delay fields hold a pending delayed Play; the ordinary Play and Reset clear them.
	/// </summary>
	private bool isDelayed = false;
	private float delayTime = 0;
	private bool delayLoop = false;

	//*********************************************************
	public bool IsVisible {
		//*********************************************************

		get { return state != EState.Off; }
	}

	//*********************************************************
	private void Update() {
		//*********************************************************

		if(isDelayed) {
			// A delay of 0.3 with 0.1 s frames runs out on about the third frame.
			delayTime -= Time.deltaTime;
			isDelayed = delayTime > 0;
			// Play runs in this same Update, so the intro begins on that frame.
			if(!isDelayed) Play(delayLoop);
		}

		if(state == EState.Off) return;

		if(state == EState.Intro) {
			// With a 0.5 s duration at 60 fps, each frame adds about 0.033, so the intro takes
			// about 30 frames.
			currentProgress += Time.deltaTime * (gameTimeDependent ? GameTime.TimeScale : 1) / introOutroDuration;
			currentProgress = Mathf.Clamp01(currentProgress);
			DoAnimate(currentProgress, introOutroCurve);
			if(currentProgress >= 1) {
				currentProgress = 0;
				// The state checks are separate ifs, so a rune switching to Pulse also takes its
				// first pulse step in the same frame.
				SetState(EState.Pulse);
			}
		}

		if(state == EState.Pulse) {
			currentProgress += Time.deltaTime * (gameTimeDependent ? GameTime.TimeScale : 1) / pulseDuration;
			currentProgress = Mathf.Clamp01(currentProgress);
			DoAnimate(currentProgress, pulseCurve);
			if(currentProgress >= 1) {
				// Without looping, progress stays at 1 so Outro starts from full.
				currentProgress = isLooping ? 0 : 1;
				EState newState = isLooping ? EState.Pulse : EState.Outro;
				SetState(newState);
			}
		}

		if(state == EState.Outro) {
			// Outro counts progress down, playing the intro curve in reverse.
			currentProgress -= Time.deltaTime * (gameTimeDependent ? GameTime.TimeScale : 1) / introOutroDuration;
			currentProgress = Mathf.Clamp01(currentProgress);
			DoAnimate(currentProgress, introOutroCurve);
			if(currentProgress <= 0) {
				currentProgress = 0;
				SetState(EState.Off);
			}
		}
	}
	//*********************************************************
	private void DoAnimate(float normalized, AnimationCurve curve) {
		//*********************************************************

		float value = curve.Evaluate(normalized);
		for(int i = 0; i < modifierElements.Length; ++i) {
			ModifierElement modifierElement = modifierElements[i];

			// Color.Lerp and Vector3.Lerp clamp t to 0..1, so curve values outside that range are
			// clamped.
			modifierElement.image.color = Color.Lerp(modifierElement.fromColor, modifierElement.toColor, value);
			modifierElement.rectTransform.localScale = Vector3.Lerp(modifierElement.fromScale, modifierElement.toScale,
				value);
		}
	}

	//*********************************************************
	public void Reset() {
		//*********************************************************

		isDelayed = false;
		// Reset also snaps every element back to its starting color and scale.
		delayTime = 0;
		delayLoop = false;
		currentProgress = 0;

		for(int i = 0; i < modifierElements.Length; ++i) {
			ModifierElement modifierElement = modifierElements[i];

			modifierElement.image.color = modifierElement.fromColor;
			modifierElement.rectTransform.localScale = modifierElement.fromScale;
		}

		SetState(EState.Off);
	}

	/// <summary>
	/// Plays the intro animation, then the pulse animation (with loop)
	/// </summary>
	//*********************************************************
	public void Play(bool loop = true) {
		//*********************************************************

		isDelayed = false;
		delayTime = 0;
		delayLoop = false;

		// A visible rune restarts its pulse from 0 without an intro; the loop argument is not
		// applied in this case.
		if(IsVisible) {
			SetState(EState.Pulse);
			currentProgress = 0;
		}
		else {
			// From Off, Reset clears the elements before the intro starts with the requested
			// looping.
			Reset();
			isLooping = loop;
			SetState(EState.Intro);
		}
	}

	/// <summary>
	/// Plays the animation after the given delay
	/// </summary>
	//*********************************************************
	public void Play(float delay, bool loop = true) {
		//*********************************************************

		isDelayed = delay != 0;
		delayTime = delay;
		delayLoop = loop;

		if(!isDelayed) Play(loop);
	}

	//*********************************************************
	public void Hide() {
		//*********************************************************

		// A hidden rune stays hidden.
		if(state == EState.Off) return;
		SetState(EState.Outro);
		// Outro always starts from 1, so a rune hidden during its intro jumps to the full curve
		// value first.
		currentProgress = 1;
	}

	//*********************************************************
	private void SetState(EState newState) {
		//*********************************************************

		state = newState;
	}
}
