using UnityEngine;
using UnityEngine.UI;

// Gamemode form to display targets
public class UIFormGMTargets : UIForm
{
    // Fields
    [SerializeField, Header("Throw Counter")] private Text throwsText;

    // Sets up this form
    public void Setup(GMCTargets targets)
    {
        throwsText.text = targets.ThrowsRemaining.ToString();
        // Subscribes on every call without unsubscribing, so calling Setup again with the same
        // targets adds a second handler.
        targets.throwUsed += OnThrowUsed;
    }

    // Called when a throw has been used
    private void OnThrowUsed(int throwsLeft)
    {
        throwsText.text = throwsLeft.ToString();
    }
}
