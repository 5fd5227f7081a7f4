/*
 * Shows completed achievements one at a time. AchievementManager's completion events only queue
 * the achievement. Each frame, once no animation is still running, Update dequeues the next one.
 * Set then writes its localized name and description and restarts every animation. The count of
 * running animations rises once for each animation started and falls as each reports completion,
 * so the next achievement waits until all of them have finished.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Data;

// Achievement notification
public class UIFormAchievementNotification : UIForm
{
    // Fields
    [SerializeField, Header("Texts")] private Text titleText;
    [SerializeField] private Text descriptionText;

    [SerializeField, Header("Animations")] private UIModifier[] animations = new UIModifier[0];

    // Attributes
    private int count = 0;
    private Queue<Achievement> queue = new Queue<Achievement>();

    // Called on initialize
    protected override void Awake()
    {
        base.Awake();

        AchievementManager achievementManager = AchievementManager.Instance;
        if(achievementManager != null)
        {
            achievementManager.onAchievementCompleted += OnAchievementCompleted;
        }
    }

    // Called on start
    protected override void Start()
    {
        base.Start();

        // Loop through animations
        for (int i = 0; i < animations.Length; i++)
        {
            // Quickhand
            UIModifier modifier = animations[i];

            // Add listener
            modifier.onComplete += OnAnimationComplete;
            modifier.Reset(false);
        }
    }

    // Called when destroyed
    protected override void OnDestroy()
    {
        base.OnDestroy();

        AchievementManager achievementManager = AchievementManager.Instance;
        if (achievementManager != null)
        {
            // Unsubscribing mirrors the Awake subscription, so the manager stops calling back into
            // a destroyed form.
            achievementManager.onAchievementCompleted -= OnAchievementCompleted;
        }
    }

    // Update visibility
    private void Update()
    {
        // Count is zero only once every animation started by the last Set has completed; with no
        // animations configured, queued achievements show one per frame.
        if (queue.Count == 0 || count != 0)
            return;

        Set(queue.Dequeue());
    }

    // Sets this form up with an achievement
    private void Set(Achievement achievement)
    {
        string name = string.Empty;
        // When no localized text exists, the raw achievement name is shown.
        if(!Localization.TryGet(achievement.Name, out name))
        {
            name = achievement.Name;
        }

        titleText.text = name;
        descriptionText.text = achievement.GetDescription();

        // Loop throug animtions to play
        for (int i = 0; i < animations.Length; i++)
        {
            // Each started animation adds one here, matched by one decrement in
            // OnAnimationComplete.
            count++;

            // Quickhand
            UIModifier modifier = animations[i];

            modifier.Reset(false);
            modifier.Go(false);
        }

        UIAudioController.Instance.PlaySfx(audioOpen);
    }

    private void OnAchievementCompleted(Achievement achievement)
    {
        queue.Enqueue(achievement);
    }

    // Called when a animation has been completed
    private void OnAnimationComplete(UIModifier modifier)
    {
        count--;
    }
}
