/*
 * Shows a row of daily reward elements and follows the static DailyReward state through its
 * day-changed and collected events. Awake sets up each element with a 1-based day number and the
 * configured product at the same index. A day change resets input and autosave, snaps the claim
 * button over the right slot, and sets each element's state by comparing its day with the current
 * day. Clicking claim opens the current element and calls Collect on the reward component. The
 * collected event then locks input, shows a countdown, and slides the button to the next slot in a
 * coroutine that restores input and autosave.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class UIFormDailyReward : UIForm
{
    #region Inspector

    [SerializeField, Header("Reference")]
    private DailyReward reward = null;

    [Header("Close"), SerializeField]
    private UIButton closeButton = null;

    [SerializeField]
    private UIButtonBehaviour claimButton = null;
    [SerializeField]
    private Text claimButtonText = null;

    [SerializeField, Header("Claim - Timer")]
    private GameObject claimTimeObj = null;
    [SerializeField]
    private Text claimTimeHourText = null;
    [SerializeField]
    private Text claimTimeMinuteText = null;
    [SerializeField]
    private Text claimTimeSecondText = null;

    [SerializeField, Header("Elements")]
    private UIDailyElement[] elements = new UIDailyElement[0];

    [SerializeField, Header("Claim")]
    private RectTransform[] claimButtonPositions = new RectTransform[0];
    [SerializeField]
    private float claimButtonMoveDuration = 1f;

    #endregion


    protected override void Awake()
    {
        base.Awake();

        // Setup elements
        Data.DailyProduct[] products = DataStorage.Configuration.DailyContent;

        // DailyContent must hold at least elements.Length products; element i shows day i + 1 with
        // products[i].
        for(int i = 0; i < elements.Length; i++)
        {
            UIDailyElement element = elements[i];
            
            element.Setup(i + 1, products[i]);
        }

        claimButton.onClicked += OnClaimButtonClicked;
        closeButton.onClicked += OnCloseButtonClicked;

        // The events are static, so OnDestroy removes these handlers; otherwise the events would
        // keep calling a destroyed form.
        DailyReward.onDayChanged += OnDayChanged;
        DailyReward.onCollected += OnCollected;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        DailyReward.onDayChanged -= OnDayChanged;
        DailyReward.onCollected -= OnCollected;
    }

    void Update()
    {
        if (DailyReward.Collected)
        {
            TimeSpan timeRemaining = DailyReward.GetTimeTillNext();
            // The hours are cast from TotalHours so they do not wrap at a day: 26h 5m 9s left
            // shows as "26", "05", "09".
            claimTimeHourText.text = ((int)timeRemaining.TotalHours).ToString("#00");
            claimTimeMinuteText.text = timeRemaining.Minutes.ToString("00");
            claimTimeSecondText.text = timeRemaining.Seconds.ToString("00");
        }
    }

    void OnCollected()
    {
        // Input and autosave stay off until DoMoveClaimButton finishes or OnDayChanged turns them
        // back on.
        CPlayerPrefsSave.SetAutoSave(false);

        SetInputEnabled(false, false);

        claimButton.interactable = false;
        claimButtonText.gameObject.SetActive(false);
        claimTimeObj.SetActive(true);

        for (int i = 0; i < elements.Length; i++)
        {
            UIDailyElement element = elements[i];
            // Only the element marked Active, which is the uncollected current day, switches to
            // its opened look.
            if (element.State == UIDailyElement.EState.Active)
            {
                element.SetState(UIDailyElement.EState.ActiveOpen);
            }
        }

        // With Day 3 and seven slots, the button slides from index 2 to index 3. On Day 7 the
        // clamp makes both ends index 6, so it does not move.
        Vector2 from = claimButtonPositions[DailyReward.Day - 1].anchoredPosition;
        Vector2 to = claimButtonPositions[Mathf.Clamp(DailyReward.Day, 0, claimButtonPositions.Length - 1)].anchoredPosition;

        StartCoroutine(DoMoveClaimButton(from, to));
    }

    void OnDayChanged(int currentDay, bool collected)
    {
        // Cancels an unfinished slide so it cannot overwrite the snapped position below. Input and
        // autosave are restored here because the cancelled coroutine would have done it.
        StopAllCoroutines();
        SetInputEnabled(true, false);
        CPlayerPrefsSave.SetAutoSave(true);

        claimButton.interactable = !collected;
        
        RectTransform tr = claimButton.GetComponent<RectTransform>();
        // For currentDay 3 the button sits at index 2 if that day is uncollected, and at index 3
        // if it is collected. The clamp keeps day 0 or days past the last slot inside the array.
        RectTransform targetTr = claimButtonPositions[Mathf.Clamp(currentDay - 1, 0, claimButtonPositions.Length - 1)];

        if (collected)
        {
            targetTr = claimButtonPositions[Mathf.Clamp(currentDay, 0, claimButtonPositions.Length - 1)];
        }

        tr.anchoredPosition = targetTr.anchoredPosition;

        claimButtonText.gameObject.SetActive(!collected);
        claimTimeObj.SetActive(collected);

        for (int i = 0; i < elements.Length; i++)
        {
            UIDailyElement.EState state = UIDailyElement.EState.Normal;
            UIDailyElement element = elements[i];
            // Past days are Inactive, the current day is Active or InactiveOpen depending on
            // collected, and future days are Normal.
            if (element.Day < currentDay)
            {
                state = UIDailyElement.EState.Inactive;
            }
            else if (element.Day == currentDay)
            {
                state = (collected) ? UIDailyElement.EState.InactiveOpen : UIDailyElement.EState.Active;
            }
            else
            {
                state = UIDailyElement.EState.Normal;
            }

            elements[i].SetState(state);
        }
    }

    void OnClaimButtonClicked(params object[] objs)
    {
        // Element
        UIDailyElement element = elements[DailyReward.Day - 1];
        // The day index comes from DailyReward.Day - 1, so Day must be from 1 to elements.Length.
        // The remaining UI changes arrive later through onCollected.
        element.SetState(UIDailyElement.EState.ActiveOpen);

        // Claim 
        reward.Collect(element.SoftCurrency, element.EnergyValue, element.Consumable, element.ConsumableAmount);
        
        // Button
        claimButton.interactable = false;
    }

    void OnCloseButtonClicked(params object[] objs)
    {
        SetVisibility(false);
    }

    IEnumerator DoMoveClaimButton(Vector2 from, Vector2 to)
    {
        float time = 0f;
        // Scales deltaTime into a 0–1 fraction of the duration; with a duration of 2, time gains
        // half as much per second. SmoothStep eases the start and end of the slide.
        float mult = 1f / claimButtonMoveDuration;

        RectTransform rt = claimButton.GetComponent<RectTransform>();
        while (time < 1f)
        {
            time += Time.deltaTime * mult;
            rt.anchoredPosition = Vector2.Lerp(from, to, Mathf.SmoothStep(0f, 1f, time));
            yield return null;
        }
        // Places the button exactly on the target after the last frame step.
        rt.anchoredPosition = to;
        
        // Reenable input
        yield return new WaitForSeconds(1.5f);
        SetInputEnabled(true, false);
        CPlayerPrefsSave.SetAutoSave(true);

        yield return null;
    }

    public override void SetVisibility(bool visible, bool immediately = false)
    {
        base.SetVisibility(visible, immediately);

        if (!visible)
        {
            // Hiding cancels the slide coroutine, and with it the delayed input and autosave
            // restore.
            StopAllCoroutines();
        }
    }
}
