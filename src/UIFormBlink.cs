using UnityEngine;
using UnityEngine.UI;

// Blinking form
public class UIFormBlink : UIForm
{
    // Fields
    [SerializeField] private Image image;
    [SerializeField] private float disappearSpeed = 1;

    // Called when initialized
    protected override void Awake()
    {
        base.Awake();

        // Events
        LevelController.Instance.onLevelRestartedFrom += OnLevelRestartedFrom;
    }

    // Called every frame
    private void Update()
    {
        // Update alpha
        float delta = Time.deltaTime * GameTime.TimeScale * disappearSpeed;

        // Lerp color
        Color color = image.color;
        // Fades alpha toward 0 at disappearSpeed per second of scaled game time; a speed of 1
        // clears full white in one second.
        color.a = Mathf.Clamp01(color.a - delta);

        // Update value
        image.color = color;

        // Validate if we are done animating
        if(color.a == 0)
            SetVisibility(false);
    }

    // Overriden to set its color to white
    public override void SetVisibility(bool visible, bool immediately = false)
    {
        // Default
        base.SetVisibility(visible, immediately);

        // Overriden
        if (visible)
            image.color = Color.white;
    }

    // Called when the level has been restarted
    private void OnLevelRestartedFrom(int waveIndex)
    {
        SetVisibility(true);
    }
}
