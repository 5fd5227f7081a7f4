/*
 * Animates a sign that announces an objective once it becomes fulfilled but not yet collected.
 * Setup parks the sign at disablePosition and picks an axe decoration. Show swings it in;
 * OnShowFinished then plays the decoration, and its completion shakes the sign, starts the
 * particles and enables the mask. DoUpdate counts down delayAfterShow after that point, and
 * IsReadyToHide tells the caller when Hide may run. OnHideFinished parks the sign again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UIObjective : MonoBehaviour
{
    [SerializeField]
    private Text objectiveText;
    [SerializeField]
    private Vector2 disablePosition;

    [SerializeField]
    [Header("Decoration")]
    private Transform axesRootObject;
    [SerializeField]
    private Image axeMask;

    private Transform axeDecoration;
    
    [Header("Sign animation")]
    [SerializeField]
    private UIModifier signRotationModifier;
    [SerializeField]
    private float delayAfterShow;
    [SerializeField]
    private UIModifier signShakeModifier;
    [SerializeField]
    private ParticleSystem particles;

    [SerializeField]
    [Header("Audio")]
    private EAudioClip audioClip;

    private float currentDelay;
    private bool isDown;

    private bool decorationFinished;
    private bool isHiding;

    private UIModifier[] axeModifiers = new UIModifier[0];

    private bool isVisible;
    public bool IsVisible { get { return this.isVisible; } }

    public Action onShow;

    /// <summary>
    /// True only when the sign is shown and down, its decoration is done, and the post-show delay
    /// has run out.
    /// </summary>
    public bool IsReadyToHide { get { return this.isVisible && this.isDown && this.currentDelay <= 0f && this.decorationFinished; } }

    /// <summary>
    /// index picks which child of axesRootObject is the active decoration, so it must be a valid
    /// child index.
    /// </summary>
    public void Setup(int index, Data.Objective objective)
    {
        gameObject.SetActive(true);

        // Reset values

        transform.localPosition = disablePosition;
        transform.localScale = Vector2.one;

        // Initialize decoration

        for (int i = 0; i < axesRootObject.childCount; i++)
        {
            this.axesRootObject.GetChild(i).gameObject.SetActive(i == index);
        }

        this.axeMask.enabled = false;

        this.axeDecoration = this.axesRootObject.GetChild(index);
        this.axeModifiers = this.axeDecoration.GetComponentsInChildren<UIModifier>();
        // The third modifier found under the decoration marks the end of the decoration. The
        // chosen decoration therefore needs at least three UIModifiers.
        this.axeModifiers[2].onComplete += OnDecorationComplete;

        for (int i = 0; i < this.axeModifiers.Length; i++)
        {
            this.axeModifiers[i].Reset();
        }

        this.objectiveText.text = objective.GetDescription(true);

        objective.onValueChanged += OnObjectiveValueChanged;
    }

    public void DoUpdate(float deltaTime)
    {
        if (!this.isVisible)
            return;

        // The countdown starts only after the decoration has finished, and it stops once the delay
        // reaches zero or below.
        if(this.isDown && this.decorationFinished && this.currentDelay > 0f )
            this.currentDelay -= deltaTime;
    }

    private void OnDecorationComplete(UIModifier modifier)
    {
        this.decorationFinished = true;

        this.signShakeModifier.Go(false);

        this.particles.Play();

        this.axeMask.enabled = true;
    }

    private void PlayDecoration()
    {
        for (int i = 0; i < this.axeModifiers.Length; i++)
        {
            this.axeModifiers[i].Reset();
            this.axeModifiers[i].Go(false);
        }
    }

    private void OnObjectiveValueChanged(Data.Objective objective)
    {
        // Only the change that makes an uncollected objective fulfilled shows the sign. Show's
        // isVisible guard ignores later changes.
        if (objective.IsCollected || !objective.IsFulfilled())
            return;

        Show();
    }
    
    public void Show()
    {
        if (this.isVisible)
            return;

        // Raised before the sign becomes visible. Callers can use it, for example, to hide another
        // sign first.
        if (onShow != null)
            this.onShow();

        gameObject.SetActive(true);
        this.isVisible = true;

        this.transform.localPosition = Vector2.zero;

        // The handler removes itself in OnShowFinished, so it runs once per Show.
        this.signRotationModifier.onComplete += OnShowFinished;
        this.signRotationModifier.Go(0f);
        currentDelay = delayAfterShow;

        if (MonoSingleton<UIAudioController>.Instance != null)
            MonoSingleton<UIAudioController>.Instance.PlaySfx(this.audioClip);
    }

    public void Hide(float delay = 0f)
    {
        // Ignored while the sign is hidden or already hiding, so repeated calls do not stack
        // handlers.
        if (!this.isVisible || this.isHiding)
            return;

        this.isHiding = true;

        this.signRotationModifier.onComplete += OnHideFinished;
        this.signRotationModifier.Go(delay, true);
    }

    public void OnShowFinished(UIModifier modifier)
    {
        modifier.onComplete -= OnShowFinished;

        modifier.Reset();
        this.isDown = true;

        this.PlayDecoration();
    }

    /// <summary>
    /// The sign returns to disablePosition. isHiding stays true until Reset, so a later Hide is
    /// ignored until then.
    /// </summary>
    public void OnHideFinished(UIModifier modifier)
    {
        modifier.onComplete -= OnHideFinished;

        this.isVisible = false;

        this.transform.localPosition = this.disablePosition;
    }
    
    /// <summary>
    /// Returns every flag, the countdown, the decoration, the shake, the rotation and the particles
    /// to their pre-show state, so the sign can be shown again.
    /// </summary>
    public void Reset()
    {
        this.isVisible = false;
        this.isHiding = false;

        this.isDown = false;

        this.decorationFinished = false;

        this.axeMask.enabled = false;
        this.transform.localPosition = this.disablePosition;
        this.currentDelay = this.delayAfterShow;

        this.decorationFinished = false;

        for (int i = 0; i < this.axeModifiers.Length; i++)
        {
            this.axeModifiers[i].Reset();
        }

        this.signShakeModifier.Reset();
        this.signRotationModifier.Reset();
        this.particles.Stop();

    }
}
