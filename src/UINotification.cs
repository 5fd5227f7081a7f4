/*
 * Shows or hides a badge by enabling its background image and its text. When shown, the text is
 * either the given count or a fixed substitute string, chosen by useNumbers; Show() with no
 * argument passes a count of 1.
 */
using UnityEngine;
using UnityEngine.UI;
using Collider = UnityEngine.Collider;
using RaycastHit = UnityEngine.RaycastHit;

public class UINotification : MonoBehaviour {
    [Header("Settings")]
    [SerializeField]
    private Text notificationText;
    [SerializeField]
    private Image background;

    public bool IsVisible {
        get {
            return _isVisible;
        }
    }

    [Header("Text settings")]
    [SerializeField]
    private bool useNumbers;
    [SerializeField]
    private string numberSubstitute = string.Empty;
    private bool _isVisible;

    public void Show() {
        Show(1);
    }

    public void Show(int count) {
        _isVisible = true;
        SetElementsActive(true);

        if (useNumbers) {
            notificationText.text = count.ToString();
        } else {
            notificationText.text = numberSubstitute;
        }
    }

    public void Hide() {
        _isVisible = false;
        SetElementsActive(false);
    }

    /// <summary>
    /// Only the two components are toggled; the GameObject itself stays active.
    /// </summary>
    private void SetElementsActive(bool active) {
        background.enabled = active;
        notificationText.enabled = active;
    }
}
