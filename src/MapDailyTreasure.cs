/*
 * Places a daily treasure chest on one of the map spots once a configured interval has passed
 * since it was last found and a configured level is unlocked. Update triggers SetChest, whose
 * coroutine waits for the loading screen and for the main and narrator forms, picks a spot no
 * further than the last unlocked world and shows a narrator hint. isSettingChest stays true until
 * the chest is clicked. A click stores the time in prefs and in the daily notification, then
 * DoTomorrow shows the reward and a narrator line and registers notifications. onStateChanged
 * reports true when the chest appears and false when it is found.
 */
using System;
using System.Collections;
using UnityEngine;

public class MapDailyTreasure : MonoBehaviour {
    private const string prefKey = "DailyTreasureTime";

    [SerializeField]
    [Header("Chest")]
    private MapChest chest;

    [Header("Positions")]
    [SerializeField]
    private Transform rootPositions;

    [Header("Use")]
    [SerializeField]
    private bool use = true;

    [Header("Tomorrow")]
    [SerializeField]
    private float notificationPromptDelay = 1.5f;

    [Header("Text")]
    [SerializeField]
    [PALocalization]
    private string pirateFirstTime = string.Empty;

    /// <summary>
    /// Indexed by a spot's world id, so it needs an entry for every world that has a spot.
    /// </summary>
    [SerializeField]
    private string[] pirateTextKeys = new string[3];

    [SerializeField]
    private float pirateSearchHideTime = 10f;

    [SerializeField]
    [PALocalization]
    private string pirateTomorrowKey = string.Empty;

    [SerializeField]
    private float pirateTomorrowHideTime = 10f;
    
    private MapChestPosition[] positions = new MapChestPosition[0];
    private DateTime lastActivationTime;
    /// <summary>
    /// Spot index that ShowNarrator uses to pick the hint for the chest's world.
    /// </summary>
    private int lastIndex = -1;
    private bool isSettingChest = false;

    /// <summary>
    /// Static, so the appearance hint is shown once across instances and scene loads until a click
    /// resets it.
    /// </summary>
    private static bool hasAppeared = false;
    
    public Action<bool> onStateChanged;

    void Awake() {
        // Sorted by world in ascending order, so GetLastIndex can scan from the end for the
        // furthest reachable spot.
        positions = rootPositions.GetComponentsInChildren<MapChestPosition>();
        Array.Sort(positions, (MapChestPosition mcp0, MapChestPosition mcp1) => {
            return mcp0.World.CompareTo(mcp1.World);
        });

        // The saved activation time drives both the cooldown in Update and the daily local
        // notification.
        lastActivationTime = Prefs.GetDateTime(prefKey);
        if (LocalNotificationManager.Instance != null) {
            LocalNotificationManager.Instance.DailyNotification.SetLastActivationTime(lastActivationTime);
        }

        chest.gameObject.SetActive(false);
        chest.onClick += OnClicked;
    }

    void OnDestroy() {
        if (chest != null) {
            chest.onClick -= OnClicked;
        }

        onStateChanged = null;
    }

    void Update() {
        if (!use || isSettingChest) {
            return;
        }

        // Checked each frame until a placement starts. The chest appears once DateTimeHelper
        // reports that the configured daily interval has passed and the configured unlock level is
        // unlocked.
        if (DateTimeHelper.IsAfter(lastActivationTime, 0, DataStorage.Configuration.DailyChestMinutes, 0)) {
            Data.World w = DataStorage.Worlds.Get(DataStorage.Configuration.DailyUnlockWorldId);
            if (w != null) {
                Data.LevelInfo li = w.Get(DataStorage.Configuration.DailyUnlockLevelId);
                if (li != null && li.IsUnlocked) {
                    SetChest();
                }
            }
        }
    }

    public void SetChest(int index = -1) {
        isSettingChest = true;
        StartCoroutine(DoSetChest(index));
    }

    IEnumerator DoSetChest(int index) {
        // Waits while the loading screen is active, then while the main form is visible or the
        // narrator form is rendered on top, before placing anything.
        while (LoadingScreenPlay.Instance != null && LoadingScreenPlay.Instance.gameObject.activeSelf) {
            yield return null;
        }

        UIFormMain uiMain = MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>();
        while (uiMain.IsVisible || MonoSingleton<UIManager>.Instance.IsRenderedAfter<UIFormNarrator>()) {
            yield return null;
        }

        if (index == -1) {
            // Range excludes its upper bound, so one past the last reachable spot lets any of them
            // be chosen.
            index = UnityEngine.Random.Range(0, GetLastIndex() + 1);
        }
        lastIndex = index;

        MapChestPosition mcp = positions[index];

        chest.transform.position = mcp.transform.position;
        chest.interactable = true;
        chest.gameObject.SetActive(true);

        if (!hasAppeared) {
            string text = string.Empty;

            string textKey = pirateTextKeys[mcp.World];
            ENarrator narratorType = ENarrator.Quest;

            // On the very first appearance, if the last unlocked level is in world 0 or 1, the
            // first-time text and the DailyTreasure narrator are used instead of the world's hint.
            if (!Prefs.GetMapDailyHasShownFirstTime()) {
                Prefs.SetMapDailyHasShownFirstTime(true);

                Data.LevelInfo li = DataStorage.Worlds.GetLastUnlocked();
                if (li.WorldId <= 1) {
                    narratorType = ENarrator.DailyTreasure;
                    textKey = pirateFirstTime;
                }
            }

            // A missing translation shows the key itself.
            if (!Localization.TryGet(textKey, out text)) {
                text = textKey;
            }

            UIFormNarrator ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            ui.Show(narratorType, text, true, pirateSearchHideTime);

            hasAppeared = true;
        }

        if (onStateChanged != null) {
            onStateChanged(true);
        }
    }

    /// <summary>
    /// Shows the reward, then blocks camera and UI input while the tomorrow narrator line animates.
    /// After notificationPromptDelay has passed and the narrator has closed, the local
    /// notifications are registered.
    /// </summary>
    IEnumerator DoTomorrow() {
        UIFormGift ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormGift>();

        ui.SetVisibility(true, false);
        SetupChestReward(ui);

        while (ui.IsVisible) {
            yield return null;
        }

        MapCamera mapCamera = FindObjectOfType<MapCamera>();
        mapCamera.SetInputEnabled(false);
        MonoSingleton<UIManager>.Instance.SetInputEnabled(false);

        string text = string.Empty;

        if (!Localization.TryGet(pirateTomorrowKey, out text)) {
            text = pirateTomorrowKey;
        }

        UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
        uiNpc.Show(ENarrator.Quest, text, true, pirateTomorrowHideTime);
        while (uiNpc.IsAnimating()) {
            yield return null;
        }

        MonoSingleton<UIManager>.Instance.SetInputEnabled(true);
        mapCamera.SetInputEnabled(true);

        yield return new WaitForSeconds(notificationPromptDelay);
        while (uiNpc.IsVisible) {
            yield return null;
        }

        if (LocalNotificationManager.Instance != null) {
            LocalNotificationManager.Instance.RegisterNotifications();
        }
    }

    void SetupChestReward(UIFormGift ui) {
        Data.Consumable[] consumables = DataStorage.Consumables.GetAvailable(false);

        // With drop chance c, a Random.value up to c gives one random available consumable in the
        // configured amount; a chance of 0.25 means about one in four. Otherwise, or when no
        // consumable is available, the reward is the configured soft currency. The gift form gets
        // no collect callback.
        if (UnityEngine.Random.value <= DataStorage.Configuration.DailyConsumableDropChance && consumables.Length != 0) {
            Data.Consumable consumable = consumables[UnityEngine.Random.Range(0, consumables.Length)];
            string consumableName;
            if (!Localization.TryGet(consumable.Name, out consumableName)) {
                consumableName = consumable.Name;
            }

            ui.Setup(0, 0, 0, 0, new UIChest.ConsumableContent[] { new UIChest.ConsumableContent(consumable.Id, DataStorage.Configuration.DailyConsumableAmount, consumableName) }, null);
        } else {
            ui.Setup(DataStorage.Configuration.DailySoftCurrency, 0, 0, 0, new UIChest.ConsumableContent[0], null);
        }
    }

    public void ShowNarrator() {
        // While the chest is out, repeats the hint for its world; otherwise tells the player to
        // come back tomorrow.
        if (chest.isActiveAndEnabled && isSettingChest) {
            MapChestPosition mcp = positions[lastIndex];

            string text = string.Empty;
            if (!Localization.TryGet(pirateTextKeys[mcp.World], out text)) {
                text = pirateTextKeys[mcp.World];
            }

            UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            uiNpc.Show(ENarrator.Quest, text, true, pirateSearchHideTime);

        } else {
            string text = string.Empty;
            if (!Localization.TryGet(pirateTomorrowKey, out text)) {
                text = pirateTomorrowKey;
            }

            UIFormNarrator uiNpc = MonoSingleton<UIManager>.Instance.GetForm<UIFormNarrator>();
            uiNpc.Show(ENarrator.Quest, text, true, pirateTomorrowHideTime);
        }
    }

    /// <summary>
    /// Returns the highest sorted index whose world is no later than the last unlocked one, or 0
    /// when there is none. Spots in worlds 0, 0, 1, 2 with world 1 last unlocked give 2.
    /// </summary>
    private int GetLastIndex() {
        Data.LevelInfo li = DataStorage.Worlds.GetLastUnlocked();
        int worldId = li != null ? li.WorldId : 0;

        for (int i = positions.Length - 1; i >= 0; i--) {
            if (positions[i].World <= worldId) {
                return i;
            }
        }

        return 0;
    }
    
    private void OnClicked(InteractiveMapElement element) {
        chest.interactable = false;
        hasAppeared = false;
        // The chest is found, so Update places it again once the cooldown has passed.
        isSettingChest = false;
        // Stored in UTC with important priority, so the next cooldown is measured from this click.
        lastActivationTime = DateTime.UtcNow;
        Prefs.SetDateTime(prefKey, lastActivationTime, CPlayerPrefs.EPriority.Important);
        if (LocalNotificationManager.Instance != null) {
            LocalNotificationManager.Instance.DailyNotification.SetLastActivationTime(lastActivationTime);
        }
        Analytics.LogDailyReward();

        if (onStateChanged != null) {
            onStateChanged(false);
        }

        StartCoroutine(DoTomorrow());
    }
}
