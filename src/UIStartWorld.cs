/*
 * Plays the start-screen logo, and partway through it a random redbeard animation with its sound.
 * Awake takes redbeard's animation and attacher from the UICharacter in the scene, in place of any
 * assigned values. Update starts the logo, with its sound, on any frame the logo is not playing
 * and no loading screen is active. HasIntroPlayed turns true when the clip named by
 * logoAnimationStartName completes.
 */
using System;
using UnityEngine;
using Collider = UnityEngine.Collider;
using RaycastHit = UnityEngine.RaycastHit;

public class UIStartWorld : MonoBehaviour {
    [Header("Modifiers")]
    [SerializeField]
    private UIModifier[] hideModifiers = new UIModifier[0];
    [SerializeField]
    [Header("Logo")]
    private SpineAnimationController logoAnimation;
    [SerializeField]
    private string logoAnimationStartName = "animation";
    [SerializeField]
    private SpineAnimationController redbeardAnimation;
    [SerializeField]
    private SpriteAttacher redbeardAttacher;
    [SerializeField]
    private string[] redbeardClips = new string[0];
    [SerializeField]
    private float redbeardStartTime;
    [SerializeField]
    [Header("Audio")]
    private AudioController audioController;
    [SerializeField]
    private EAudioClip audioClipLogo = EAudioClip.UILogoStart;
    [SerializeField]
    private EAudioClip audioClipRedBeard = EAudioClip.RedBeardLogo;
    /// <summary>
    /// Never cleared, so redbeard plays at most once for each instance of this component.
    /// </summary>
    private bool hasPlayedRedbeard;
    private float redbeardTime;

    public bool HasIntroPlayed { get; private set; }

    private void Awake() {
        var character = UnityEngine.Object.FindObjectOfType<UICharacter>();
        redbeardAnimation = character.GetComponentInChildren<SpineAnimationController>();
        redbeardAttacher = character.GetComponentInChildren<SpriteAttacher>();

        logoAnimation.Stop();
        logoAnimation.onAnimationCompleted += OnLogoAnimationCompleted;
    }

    private void Update() {
        if (logoAnimation.IsPlaying) {
            redbeardTime += Time.deltaTime;

            // redbeardTime counts only the frames when the logo is playing. The clip index is any
            // entry of redbeardClips, because Random.Range with ints excludes its upper bound.
            if (!hasPlayedRedbeard && redbeardTime > redbeardStartTime) {
                hasPlayedRedbeard = true;

                redbeardAnimation.Play(redbeardClips[UnityEngine.Random.Range(0, redbeardClips.Length)]);
                redbeardAttacher.Attach();

                audioController.Play(audioClipRedBeard);
            }

        } else {
            // Runs on every frame the logo is not playing, so a finished logo starts again with
            // its sound while no loading screen is shown.
            if (LoadingScreenStart.Instance == null || !LoadingScreenStart.Instance.gameObject.activeSelf) {
                logoAnimation.Play();

                audioController.Play(audioClipLogo);
            }
        }
    }

    public void Play() {
        logoAnimation.Play();
    }

    public void Hide() {
        for (int i = 0; i < hideModifiers.Length; i++) {
            hideModifiers[i].Go(false, false);
        }
    }

    private void OnLogoAnimationCompleted(string clipName) {
        if (clipName.Equals(logoAnimationStartName)) {
            HasIntroPlayed = true;
        }
    }
}
