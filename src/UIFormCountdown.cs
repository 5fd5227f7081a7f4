using UnityEngine;
using UnityEngine.UI;

// Countdown form before the game starts
public class UIFormCountdown : UIForm
{
	// Fields
	[SerializeField] private Text label;
	[SerializeField] private UIModifier modifier;

	[Header("Time"), SerializeField] private float seconds = 3;
	[SerializeField] private float speed = 1;

	[Header("Text")]
	[SerializeField] private bool useCustomZeroText;
    [SerializeField, PALocalization] private string customZeroTextKey = "LABEL_GO";

    [Header("Overlay"), SerializeField] private Image overlay;

    [Header("Audio"), SerializeField] private EAudioClip countDownClip;

    private float originalAlpha = 0.5f;
	private float time;
	private int currentValue;

    /// <summary>
    /// Stays "GO!" until the first language update runs OnLanguageUpdated.
    /// </summary>
    private string customZeroText = "GO!";

	// Called on initialize
	protected override void Awake()
	{
		base.Awake();

		time = seconds;
		// With seconds = 3 the first label shown is 3; the label updates whenever the rounded
		// remaining time changes.
		currentValue = Mathf.RoundToInt(seconds);

        // Save alpha value
        originalAlpha = overlay.color.a;
	}

	/// <summary>
	/// Called on start
	/// </summary>
	protected override void Start()
    {
		base.Start();

        // Add listener
        LevelController.Instance.onLevelRestarted += OnLevelRestarted;
        LevelController.Instance.onLevelRestartedFrom += OnLevelRestartedFrom;

        Localization.AddListener(OnLanguageUpdated);
    }

    // Called when destroyed
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // remove listener
        if (LevelController.Instance != null)
        {
            LevelController.Instance.onLevelRestarted -= OnLevelRestarted;
            LevelController.Instance.onLevelRestartedFrom -= OnLevelRestartedFrom;
        }

        Localization.RemoveListener(OnLanguageUpdated);
    }

    // Update visibility
    private void Update()
	{
		// Decrement time
		time -= Time.deltaTime;

		// Get current time
		int currentTime = Mathf.RoundToInt (time * speed);

		// Validate if label needs to update
		if (currentTime != currentValue)
		{
			// Update values
			currentValue = currentTime;

            // Show Go
            label.text = useCustomZeroText && currentValue == 0 ? customZeroText : currentValue.ToString();
			modifier.Reset(false);
			modifier.Go(false);
		}

        Color color = overlay.color;
        // Overlay alpha shrinks in step with the time left, from its original value down to 0 when
        // time runs out; seconds must not be 0.
        float t = originalAlpha * Mathf.Clamp01(time / seconds);

        overlay.color = new Color(color.r, color.g, color.b, t);

        // Go!
        if (time < 0)
        {
            // Play resumes only after time passes below zero, a little after the label has already
            // shown 0.
            LevelController.Instance.SetPlayState(EPlayState.Playing);
            SetVisibility(false);
        }
	}

    // Called when the level has been restarted
    private void OnLevelRestarted()
    {
        // A restart hides the countdown, so a stale countdown cannot resume play on top of the new
        // run.
        SetVisibility(false);
    }

    // Called when the level has been restarted from ...
    private void OnLevelRestartedFrom(int waveIndex)
    {
        SetVisibility(false);
    }

    // Called when the language has been updated
    private void OnLanguageUpdated()
    {
        // Try localizing custom zero string
        if (!Localization.TryGet(customZeroTextKey, out customZeroText))
            customZeroText = customZeroTextKey;
    }

	/// <summary>
	/// Overriden to reset values
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public override void SetVisibility(bool visible, bool immediately = false)
	{
		// Default
		base.SetVisibility(visible, immediately);

		// Overriden
		if (visible)
		{
			// Reset time
			time = seconds;
			currentValue = Mathf.RoundToInt(seconds);
			label.text = currentValue.ToString();

            // Reset overlay
            Color color = overlay.color;
            overlay.color = new Color(color.r, color.g, color.b, originalAlpha);

            // Reset modifier
            modifier.Reset (false);
			modifier.Go (false);

            // Play count down sound
            UIAudioController.Instance.PlaySfx(countDownClip);
        }
	}
}
