/*
 * Map chest tied to one level; when that level is unlocked it hides itself with an animation and
 * then offers its configured reward in the gift form. SetupChest uses the current level and the
 * saved state to decide whether the chest stays on the map. Unlock starts hideModifier, whose
 * completion runs OnHideCompleted to show the reward, and OnGiftCollected then stores the chest as
 * collected. This component's own Update advances the modifiers.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class MapChest : InteractiveMapElement {
    
    [SerializeField]
    [Header("Content id")]
    private string contentId = string.Empty;

    [SerializeField]
    [Header("Unlock properties")]
    private int worldId = -1;

    [SerializeField]
    private int levelId = -1;

    [Header("Animation")]
    [FormerlySerializedAs("closedModifiers")]
    [SerializeField]
    private MapModifier[] modifiers = new MapModifier[0];

    [SerializeField]
    [Header("Hide")]
    private MapModifier hideModifier;

    private Data.ProductContent content;
    private bool isCollected;

    void Awake() {
        hideModifier.onCompleted += OnHideCompleted;

        // content stays null when no configured chest content has a matching id, and then no gift
        // is shown.
        Data.ProductContent[] contents = DataStorage.Configuration.MapChestContents;
        for (int i = 0; i < contents.Length; i++) {
            if (contentId == contents[i].id) {
                content = contents[i];
                break;
            }
        }
    }

    void Update() {
        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].DoUpdate(Time.deltaTime);
        }

        hideModifier.DoUpdate(Time.deltaTime);
    }

    public void SetupChest(Data.LevelInfo info, bool unlock) {
        isCollected = Prefs.GetMapChestCollected(contentId);
        if (isCollected) {
            gameObject.SetActive(false);
            return;
        }

        // && binds before ||, and isCollected is false at this point, so this hides and marks
        // collected any chest whose level lies behind the given one. For a chest at world 1 level
        // 3, either world 2 or world 1 level 4 hides it. The chest is marked collected without any
        // gift.
        if (!isCollected && info.WorldId > worldId || (info.WorldId >= worldId && info.Id > levelId)) {
            gameObject.SetActive(false);
            Prefs.SetMapChestCollected(contentId, true);
            return;
        }

        // At the chest's own level, the chest is kept only when unlock is true, so Unlock can play
        // the hide animation. World 1 level 3 with unlock false hides it as well.
        if (info.WorldId > worldId || (info.WorldId >= worldId && info.Id >= levelId && !unlock)) {
            gameObject.SetActive(false);
            Prefs.SetMapChestCollected(contentId, true);
            return;
        }
    }

    public void Unlock(Data.LevelInfo info) {
        // Only the exact level starts the hide, and its completion leads to OnHideCompleted.
        if (info.WorldId == worldId && info.Id == levelId && !isCollected) {
            hideModifier.Go(false);
        }
    }

    /// <summary>
    /// Localized consumable names fall back to their raw name keys.
    /// </summary>
    private void OnHideCompleted(MapModifier modifier) {
        gameObject.SetActive(false);

        if (content == null) {
            return;
        }

        UIFormGift ui = MonoSingleton<UIManager>.Instance.GetForm<UIFormGift>();
        if (ui != null) {
            Data.ConsumableContent[] consumables = content.consumables;
            UIChest.ConsumableContent[] uiConsumables = new UIChest.ConsumableContent[consumables.Length];
            for (int i = 0; i < uiConsumables.Length; i++) {
                Data.ConsumableContent consumableContent = consumables[i];

                Data.Consumable consumable = DataStorage.Consumables.Get(consumableContent.consumableId);

                string name;
                if (!Localization.TryGet(consumable.Name, out name)) {
                    name = consumable.Name;
                }

                uiConsumables[i] = new UIChest.ConsumableContent(consumableContent.consumableId, consumableContent.consumableAmount, name);
            }

            ui.Setup(content.currencySoftAmount, content.currencyHardAmount, content.energyAmount, content.energyIncreaseAmount, uiConsumables, OnGiftCollected);
            ui.SetVisibility(true, false);
        }
    }
    
    /// <summary>
    /// Collected state is stored here only once the gift is taken. SetupChest, by contrast, stores
    /// it without giving a reward.
    /// </summary>
    private void OnGiftCollected() {
        Prefs.SetMapChestCollected(contentId, true);
    }
}
