/*
 * Shows a notification each time a level objective becomes fulfilled but is not yet collected,
 * reusing notification objects from an idle pool. When a level loads, the form subscribes to each
 * objective's change event and creates one hidden notification for every uncollected objective. A
 * fulfilled objective takes a matching idle notification, or a new one, through GetAvailable.
 * Update stacks the showing notifications and returns deactivated ones to the pool. Unloading
 * destroys every notification; restarting moves the showing ones back to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

using Data;

public class UIFormObjectiveNotify : UIForm
{
    [Header("Prefab")]
    [SerializeField] private UIObjectiveNotification pointPrefab;
    [SerializeField] private UIObjectiveNotification questPrefab;

    [Header("Root")]
    [SerializeField] private RectTransform rootTransform;

    [Header("Positioning")]
    [SerializeField] private int yStartPosition;
    [SerializeField] private int yHiddenPosition;
    [SerializeField] private int ySpacing = 128;

    /// <summary>
    /// Notifications on screen, oldest first; Update gives the last entry the start slot and pushes
    /// earlier ones up by ySpacing.
    /// </summary>
    private List<UIObjectiveNotification> notifications = new List<UIObjectiveNotification>(4);
    /// <summary>
    /// Hidden notifications waiting for reuse; point and quest kinds share this list and
    /// GetAvailable picks by IsPointNotification.
    /// </summary>
    private List<UIObjectiveNotification> availableNotifications = new List<UIObjectiveNotification>(4);

    #region Unity Callbacks

	protected override void Awake()
	{
		base.Awake();

		// Assumes LevelController.Instance already exists when this form wakes.
		LevelController.Instance.onLevelLoaded += OnLevelLoaded;
		LevelController.Instance.onLevelUnloaded += OnLevelUnloaded;
		LevelController.Instance.onLevelRestarted += OnLevelRestarted;
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		if (LevelController.Instance != null)
		{
			LevelController.Instance.onLevelLoaded -= OnLevelLoaded;
			LevelController.Instance.onLevelUnloaded -= OnLevelUnloaded;
			LevelController.Instance.onLevelRestarted -= OnLevelRestarted;

			// Unhooks the objectives of a level that is still loaded, so none of them keeps a
			// handler on the destroyed form.
			var level = LevelController.Instance.CurrentInfo;
			if (level != null)
			{
				for (int i = 0; i < level.Objectives.Length; i++)
				{
					level.Objectives[i].onValueChanged -= OnObjectiveValueChanged;
				}
			}
		}
	}

	private void Update()
	{
		int activeNotificationCount = 0;
		// Walking backward lets RemoveAt(i) run without skipping entries. With three active
		// notifications and ySpacing 128, the newest gets yStartPosition, the next +128 and the
		// oldest +256.
		for (int i = notifications.Count - 1; i >= 0; i--)
		{
			var notification = notifications[i];
			if (notification.gameObject.activeSelf)
			{
				notification.SetTargetPosition(yStartPosition + ySpacing * activeNotificationCount, false);
				activeNotificationCount++;
			}
			else
			{
				// Once a notification's GameObject is inactive, it leaves the stack and goes back
				// to the idle pool.
				notifications.RemoveAt(i);
				availableNotifications.Add(notification);
			}
		}
	}

    #endregion

    #region Private Methods

    /// <summary>
    /// Builds a hidden notification under rootTransform at local origin and unit scale, and files
    /// it as idle; a caller that uses it at once must take it back out of the idle list.
    /// </summary>
    private UIObjectiveNotification Create(bool isPointNotification)
	{
        var notification = Instantiate(isPointNotification ? pointPrefab : questPrefab);

        var notificationTransform = notification.GetComponent<RectTransform>();
        notificationTransform.SetParent(rootTransform);
        notificationTransform.localScale = Vector3.one;
        notificationTransform.localPosition = Vector3.zero;

        availableNotifications.Add(notification);

		notification.Hide(true);
		return notification;
	}

    /// <summary>
    /// Load-time variant that passes the objective index as the star count of point notifications;
    /// the result only stocks the idle pool.
    /// </summary>
    private UIObjectiveNotification Create(int starCount, bool isPointNotification)
    {
        UIObjectiveNotification notification = null;

        if (isPointNotification)
        {
            notification = Instantiate(pointPrefab);
            notification.SetStarCount(starCount);
        }
        else
        {
            notification = Instantiate(questPrefab);
        }

        var notificationTransform = notification.GetComponent<RectTransform>();
        notificationTransform.SetParent(rootTransform);
        notificationTransform.localScale = Vector3.one;
        notificationTransform.localPosition = Vector3.zero;

        availableNotifications.Add(notification);

        notification.Hide(true);
        return notification;
    }

    /// <summary>
    /// Takes the first idle notification of the wanted kind. If none matches, it creates one, which
    /// Create appended last to the idle list.
    /// </summary>
    private UIObjectiveNotification GetAvailable(bool isPointNotification)
    {
        for (int i = 0; i < availableNotifications.Count; i++)
        {
            var notification = availableNotifications[i];
			if (notification.IsPointNotification != isPointNotification)
				continue;

            availableNotifications.RemoveAt(i);
            notifications.Add(notification);

            return notification;
        }

        var newNotification = Create(isPointNotification);
        notifications.Add(newNotification);

        availableNotifications.RemoveAt(availableNotifications.Count - 1); // Create puts it in the available list; this required removal.
        return newNotification;
    }

    #endregion

    #region Event Handling

    private void OnLevelLoaded()
    {
        var currentLevel = LevelController.Instance.CurrentInfo;
        for (int i = 0; i < currentLevel.Objectives.Length; i++)
        {
			Objective objective = currentLevel.Objectives[i];
            objective.onValueChanged += OnObjectiveValueChanged;

			if (!objective.IsCollected)
			{
				// With MaxStars 3, objectives 0 to 2 get point notifications with star counts 0, 1
				// and 2, and later ones get quest notifications. Collected objectives get none, so
				// GetAvailable grows the pool when needed.
				Create(i, i < DataStorage.Configuration.MaxStars);
			}
        }
    }

    /// <summary>
    /// The notifications, showing and idle, are destroyed, since the next level creates its own,
    /// and the level's objectives are no longer heard.
    /// </summary>
    private void OnLevelUnloaded()
    {
        for (int i = 0; i < notifications.Count; i++)
        {
            Destroy(notifications[i].gameObject);
        }
        for (int i = 0; i < availableNotifications.Count; i++)
        {
            Destroy(availableNotifications[i].gameObject);
        }

        notifications.Clear();
        availableNotifications.Clear();

        // Unhooking runs after the notifications are destroyed and is skipped when the controller
        // is already gone.
        if (LevelController.Instance != null)
        {
            var currentLevel = LevelController.Instance.CurrentInfo;
            for (int i = 0; i < currentLevel.Objectives.Length; i++)
            {
                currentLevel.Objectives[i].onValueChanged -= OnObjectiveValueChanged;
            }
        }
    }

    private void OnLevelRestarted()
    {
		for (int i = 0; i < notifications.Count; i++)
		{
			var notification = notifications[i];

			notification.Clear();
			// Inserting at i places the restarted notifications at the front of the idle list, in
			// their showing order, after Clear resets each one.
			availableNotifications.Insert(i, notification);
		}

		notifications.Clear();
    }

    private void OnObjectiveValueChanged(Objective objective)
    {
		// Reacts only to an objective that is fulfilled and not yet collected; every other value
		// change is ignored.
		if (objective.IsCollected || !objective.IsFulfilled())
			return;
		
		bool isQuest = LevelController.Instance.CurrentInfo.IsQuest(objective);
		// Quest objectives take a quest notification and all others a point notification, so the
		// quest flag is negated for GetAvailable.
		var notification = GetAvailable(!isQuest);
        notification.Set(objective, LevelController.Instance.CurrentInfo.IsQuest(objective));
        // Starts the notification at yHiddenPosition; from the next Update on, its target becomes
        // its stacked slot.
        notification.SetTargetPosition(yHiddenPosition, true);
		notification.Show();

        // Sibling order follows list order, so a notification added later draws above earlier
        // ones.
        for (int i = 0; i < notifications.Count; i++)
        {
            notifications[i].GetComponent<RectTransform>().SetSiblingIndex(i);
        }
    }

    #endregion
}
