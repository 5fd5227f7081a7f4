/*
 * A uGUI Button that adds its own press and disable visuals and a click callback. Each state
 * transition is compared with the previous one. On entering Pressed the button shrinks while its
 * label keeps its proportions, and the listed graphics take the pressed color. On leaving Pressed
 * the scale and color return to normal. Disabling swaps in the disabled materials. A click plays a
 * sound and calls onClicked with the parameters set by SetParameters, unless the nearest UIForm
 * above it has input turned off.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(RectTransform))]
/// <summary>
/// Special behaviour for buttons used in the HUD
/// </summary>
public class UIButtonBehaviour : Button {
    [SerializeField]
    [Header("Transform")]
    protected RectTransform rectTransform;
    [SerializeField]
    protected RectTransform textRectTransform;

    [Header("Settings")]
    [SerializeField]
    protected bool checkFormSettings = true;

    [Header("Graphics")]
    [SerializeField]
    protected Graphic[] graphics = new Graphic[0];

    [SerializeField]
    [Header("Pressed")]
    protected float pressedScale = .9f;
    [SerializeField]
    protected Color pressedColor = Color.white;

    [Header("Disabled")]
    [SerializeField]
    protected Material disabledMaterial;
    [SerializeField]
    protected Material disabledFontMaterial;

    [Header("Audio")]
    [SerializeField]
    protected EAudioClip buttonPressSound = EAudioClip.UIButton;

    public System.Action<object[]> onClicked;
    private object[] parameters = new object[0];

    private Selectable.SelectionState previousState;

    protected override void Awake() {
        base.Awake();

        if (rectTransform == null) {
            rectTransform = GetComponent<RectTransform>();
        }

        if (textRectTransform == null) {
            // A child named "Text" is used as the label when none is assigned; without one, the
            // label steps are skipped.
            textRectTransform = transform.FindChild("Text") as RectTransform;
        }

        // A button that starts non-interactable shows the disabled materials from the start.
        if (!interactable) {
            Set(disabledMaterial, disabledFontMaterial, Color.white);
        }

        onClick.AddListener(OnClickedButton);
    }

    protected override void OnEnable() {
        base.OnEnable();

        // Makes sure an EmptyGraphic is on the button and hides it and the CanvasRenderer in the
        // inspector.
        var emptyGraphic = this.GetComponent<EmptyGraphic>();
        if (emptyGraphic == null) {
            emptyGraphic = this.gameObject.AddComponent<EmptyGraphic>();
        }
        emptyGraphic.hideFlags = HideFlags.HideInInspector;

        var canvasRenderer = this.GetComponent<CanvasRenderer>();
        canvasRenderer.hideFlags = HideFlags.HideInInspector;
    }

    protected override void DoStateTransition(SelectionState state, bool instant) {
        base.DoStateTransition(state, instant);

        // Outside play mode only the base transition runs, so edit-mode previews never change the
        // scale or materials.
        if (!Application.isPlaying) {
            return;
        }

        // The disabled materials are applied only on the change into Disabled, not on every repeat
        // of that state.
        if (state == Selectable.SelectionState.Disabled) {
            if (previousState != Selectable.SelectionState.Disabled) {
                // A press that is cut short by the disable lets go of its shrink.
                rectTransform.localScale = Vector3.one;
                if (textRectTransform != null) {
                    textRectTransform.localScale = Vector3.one;
                }

                Set(disabledMaterial, disabledFontMaterial, Color.white);
            }

        } else if (previousState == Selectable.SelectionState.Disabled) {
            Set(null, null, Color.white);

        } else if (previousState == Selectable.SelectionState.Pressed && state != Selectable.SelectionState.Pressed) {
            rectTransform.localScale = Vector3.one;

            if (textRectTransform != null) {
                textRectTransform.localScale = Vector3.one;
            }

            Set(null, null, Color.white);

        } else if (previousState != Selectable.SelectionState.Pressed && state == Selectable.SelectionState.Pressed) {
            // The shorter side shrinks by pressedScale and the longer one by the same number of
            // pixels. For a 200x100 rect at 0.9, y becomes 0.9 and x becomes 1 - (100 - 90) / 200
            // = 0.95, so both sides lose 10.
            var scaling = new Vector3(pressedScale, pressedScale, pressedScale);

            var width = rectTransform.rect.width;
            var height = rectTransform.rect.height;

            if (width < height) {
                scaling.y = 1 - ((width - pressedScale * width) / height);
            } else {
                scaling.x = 1 - ((height - pressedScale * height) / width);
            }

            rectTransform.localScale = scaling;

            if (textRectTransform != null) {
                // Dividing by the parent's scaling gives the label an even shrink of pressedScale
                // on screen: in the example that is 0.9 / 0.95 on x and 1 on y.
                textRectTransform.localScale = new Vector3(pressedScale / scaling.x, pressedScale / scaling.y, 1);
            }

            Set(null, null, pressedColor);
        }

        previousState = state;
    }

    /// <summary>
    /// Text graphics take only the font material, which falls back to the graphic material when it
    /// is null. Text color is never changed here. Passing null materials puts back the default
    /// material.
    /// </summary>
    private void Set(Material graphicMaterial, Material fontMaterial, Color color) {
        if (fontMaterial == null) {
            fontMaterial = graphicMaterial;
        }

        for (int i = 0; i < graphics.Length; i++) {
            var g = graphics[i];
            if (g is Text) {
                g.material = fontMaterial;
                continue;
            }

            g.material = graphicMaterial;
            g.color = color;
        }
    }

    public void SetParameters(params object[] objs) {
        this.parameters = objs;
    }

    /// <summary>
    /// The search starts at the parent, not at this object, and the nearest UIForm decides. With no
    /// form above it, the button counts as enabled.
    /// </summary>
    public bool EnabledInHierarchy() {
        var root = GetComponentInRoot<UIForm>();
        if (root != null) {
            return root.IsInputEnabled;
        }
        return true;
    }

    protected virtual void OnClickedButton() {
        // A click is dropped only when the form has input off and checkFormSettings is on.
        if (!EnabledInHierarchy() && checkFormSettings) {
            return;
        }

        if (MonoSingleton<UIAudioController>.Instance != null && buttonPressSound != EAudioClip.None) {
            MonoSingleton<UIAudioController>.Instance.PlaySfx(buttonPressSound);
        }

        if (onClicked != null) {
            onClicked(parameters);
        }
    }

    private T GetComponentInRoot<T>() where T : Component {
        for (var p = transform.parent; p != null; p = p.parent) {
            var c = p.GetComponent<T>();
            if (c != null) {
                return c;
            }
        }
        return null;
    }
}
