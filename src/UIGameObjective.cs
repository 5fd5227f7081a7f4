/*
 * Shows an objective's progress as "current / target" and keeps it updated by listening to the
 * objective's onValueChanged event.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGameObjective : MonoBehaviour
{
    [SerializeField]
    [Header("References")]
    private Text text;

    private Data.Objective objective;

    /// <summary>
    /// Unsubscribes so the objective no longer calls back into this destroyed component.
    /// </summary>
    private void OnDestroy()
    {
        if (objective != null)
            objective.onValueChanged -= OnValueChanged;

        objective = null;
    }

    public void Setup(Data.Objective objective)
    {
        this.objective = objective;

        SetText(objective.Current, objective.Value);

        objective.onValueChanged += OnValueChanged;
    }

    private void SetText(float current, float target)
    {
        // For example, current 1234.6 and target 5000 display as "1,235 / 5,000".
        this.text.text = current.ToString("#,##0") + " / " + target.ToString("#,##0");
    }

    private void OnValueChanged(Data.Objective obj)
    {
        SetText(obj.Current, obj.Value);
    }

    public void Clear()
    {
        if (this.objective != null)
            this.SetText(this.objective.Current, this.objective.Value);
    }
}
