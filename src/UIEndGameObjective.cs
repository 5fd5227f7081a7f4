/*
 * Renders one objective row on the end-of-game screen with its description, an optional success or
 * failure icon, and a button. Setup passes this row and its objective to the UIButton, and
 * controls whether the row accepts input.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button), typeof(UIButton))]
public class UIEndGameObjective : MonoBehaviour
{
    [SerializeField]
    [Header("Objective")]
    private Text text;
    [SerializeField]
    private Image background;
    [SerializeField]
    private Image successIcon;
    [SerializeField]
    private Image unsuccessfulIcon;

    [SerializeField]
    [Header("Button")]
    private UIButton _button;

    public UIButton Button{ get { return _button; }}

    public void Setup(Data.Objective objective, bool showSuccessIcon, bool allowInput)
    {
        text.text = objective.GetDescription(true);
        // When showSuccessIcon is false, both icons are hidden. Otherwise exactly one shows:
        // success if the objective is fulfilled or collected, failure if neither.
        successIcon.gameObject.SetActive(showSuccessIcon && (objective.IsFulfilled() || objective.IsCollected));
        unsuccessfulIcon.gameObject.SetActive(showSuccessIcon && !objective.IsFulfilled() && !objective.IsCollected);

        _button.SetParameters(this, objective);

        _button.GetComponent<Button>().interactable = allowInput;
        // Each Setup resets any highlight colour set earlier through SetBackgroundColor.
        SetBackgroundColor(Color.white);
    }

    public void SetButtonEnabled(bool enable)
    {
        _button.interactable = enable;
    }

    public void SetBackgroundColor(Color color)
    {
        background.color = color;
    }

    public void SetAsCollected()
    {
    }
}
