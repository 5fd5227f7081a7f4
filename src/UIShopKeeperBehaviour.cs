/*
 * Shows a shopkeeper with a speech line when the character form reports new items, then hides it
 * again. OnFoundNewItems only raises a flag. Once this object is active, Update turns the flag
 * into DoShow. DoShow waits until neither the main form nor anything rendered after the map is in
 * the way, then calls Show. Show sets a hide deadline; at that time, or on a click, Hide triggers
 * the hide animation, and Update deactivates the parent when that animation has run its length.
 * Disabling stops all of this and rewinds the modifiers.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIShopKeeperBehaviour : MonoBehaviour {
    [SerializeField]
    [Header("Animator")]
    private Animator shopKeeperAnimator;
    [SerializeField]
    [Header("UI Elements")]
    private Text speechText;
    [SerializeField]
    [Header("Modifiers")]
    private UIModifier[] modifiers;
    [Header("Shopkeeper parent")]
    [SerializeField]
    private GameObject parent;
    [SerializeField]
    [PALocalization]
    [Header("Localization")]
    private string newItemsKey;
    [SerializeField]
    [PALocalization]
    private string firstShowKey;
    [Header("Input")]
    [SerializeField]
    private UIButton input;

    /// <summary>
    /// Set by OnFoundNewItems and cleared when Update starts DoShow. OnDisable does not clear it,
    /// so a request made while inactive runs once the object is active again.
    /// </summary>
    private bool isShowing;
    private bool isVisible;
    private bool isHiding;
    /// <summary>
    /// Used as the auto-hide deadline while the shopkeeper is visible, then as the time the parent
    /// turns off while it is hiding.
    /// </summary>
    private float hideTime;
    [SerializeField]
    private float showDelay = 2f;
    [SerializeField]
    private float hideDelay = 5f;

    private void Start() {
        input.onClicked += OnClicked;

        parent.SetActive(false);

        var formCharacter = MonoSingleton<UIManager>.Instance.GetForm<UIFormCharacter>();
        if (formCharacter != null) {
            formCharacter.onFoundNewItems += OnFoundNewItems;
        }
    }

    private void OnDisable() {
        StopAllCoroutines();

        shopKeeperAnimator.StopPlayback();
        isVisible = false;
        isHiding = false;
        parent.SetActive(false);

        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].Reset();
        }
    }

    private void OnDestroy() {
        // The UIManager singleton can already be gone during teardown, so the unsubscribe is
        // skipped then.
        if (MonoSingleton<UIManager>.Instance == null) {
            return;
        }

        var formCharacter = MonoSingleton<UIManager>.Instance.GetForm<UIFormCharacter>();
        if (formCharacter != null) {
            formCharacter.onFoundNewItems -= OnFoundNewItems;
        }
    }

    private void Update() {
        if (isShowing && !isVisible) {
            if (gameObject.activeInHierarchy) {
                isShowing = false;
                Show(showDelay);
            }
        }

        // A visible shopkeeper hides itself at hideTime.
        if (isVisible && Time.time >= hideTime) {
            Hide();
        }

        if (!isVisible && isHiding) {
            if (Time.time >= hideTime) {
                shopKeeperAnimator.StopPlayback();
                isHiding = false;
                parent.SetActive(false);
            }
        }
    }

    private void Show() {
        parent.SetActive(true);
        isVisible = true;
        isHiding = false;

        shopKeeperAnimator.SetTrigger("Show");
        PlayModifiers(false);

        hideTime = (Time.time + hideDelay);

        string key = newItemsKey;

        // The first showing ever, tracked in Prefs, uses the first-show line instead of the
        // new-items line. A key with no translation is shown as it is.
        if (!Prefs.GetHasShownShopCharacter()) {
            Prefs.SetHasShownShopCharacter(true);
            key = firstShowKey;
        }

        string localizedText;
        if (!Localization.TryGet(key, out localizedText)) {
            localizedText = key;
        }

        speechText.text = localizedText;
    }

    private void Show(float delay) {
        StartCoroutine(DoShow(delay));
    }

    private IEnumerator DoShow(float delay) {
        // The shopkeeper appears only after coming back from the game scene, or when there is no
        // SceneChanger, and only once the configured shopkeeper level has been played.
        if (MonoSingleton<SceneChanger>.Instance != null && MonoSingleton<SceneChanger>.Instance.PreviousScene != EScene.Game) {
            yield break;
        }

        int worldId = DataStorage.Configuration.WorldShopkeeperId;
        int levelId = DataStorage.Configuration.LevelShopkeeperId;
        if (!Prefs.GetHasPlayed(worldId, levelId)) {
            yield break;
        }

        var main = MonoSingleton<UIManager>.Instance.GetForm<UIFormMain>();

        bool notShown = true;
        while (notShown) {
            // After each delay the map is checked again. If something is rendered after the map,
            // the wait starts over.
            while (main.IsVisible || MonoSingleton<UIManager>.Instance.IsRenderedAfter<UIFormMap>()) {
                yield return null;
            }

            yield return new WaitForSeconds(delay);

            notShown = MonoSingleton<UIManager>.Instance.IsRenderedAfter<UIFormMap>();
        }

        Show();
    }

    private void Hide() {
        // No longer visible from now on, so the hide starts once.
        isVisible = false;
        StartCoroutine(DoHide());
    }

    private IEnumerator DoHide() {
        shopKeeperAnimator.SetTrigger("Hide");

        // The state info is read one frame after the trigger, and its length sets when the parent
        // turns off.
        yield return null;

        var info = shopKeeperAnimator.GetCurrentAnimatorStateInfo(0);
        hideTime = Time.time + info.length;

        isVisible = false;
        isHiding = true;

        PlayModifiers(true);
    }

    private void PlayModifiers(bool reverse = false) {
        for (int i = 0; i < modifiers.Length; i++) {
            modifiers[i].Go(reverse, false);
        }
    }

    private void OnClicked(object[] objs) {
        if (isVisible) {
            Hide();
        }
    }

    private void OnFoundNewItems() {
        isShowing = true;
    }
}
