/*
 * Groups UI forms so a set can be shown or hidden together, sizes a RectTransform to the measured
 * width of a text plus extra elements, and drives a form's show and hide through transition
 * modifiers. Each UIForm registers with the UIManager singleton on Awake and is then toggled
 * through SetVisibility, which stores the wanted state before calling Show or Hide. An animated
 * transition starts each active modifier with OnModifierComplete as its callback and counts them
 * in modifiersAnimating. The last completion calls OnAnimationCompleted, which enables input after
 * a show or deactivates the GameObject after a hide. Starting one direction clears the other
 * direction's callbacks, so an interrupted transition cannot finish the new one.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

[Serializable]
public struct UIBookmark
{
    /// <summary>
    /// Set only through the constructor; a default struct leaves it null, and SetVisibility reads
    /// its Length.
    /// </summary>
    UIForm[] forms;

    public UIBookmark(UIForm[] forms)
    {
        this.forms = forms;
    }

    /// <summary>
    /// Forwards to each form's SetVisibility with its default animated transition, in array order.
    /// </summary>
    public void SetVisibility(bool visible)
    {
        for (int i = 0; i < forms.Length; i++)
        {
            forms[i].SetVisibility(visible);
        }
    }
}

/// <summary>
/// Widens its own RectTransform to the summed advance of every character in the text plus each
/// element's x offset and width, keeps the height and re-anchors at zero; Set runs on enable and on
/// each inspector change.
/// </summary>
public class UICustomFitter : MonoBehaviour {

    [SerializeField]
    Text text;

    Font font;
    RectTransform rectTransform;

    [SerializeField]
    [Header("Elements")]
    RectTransform[] elements = new RectTransform[0];

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
    }

    private void OnEnable()
    {
        Set();
    }

    /// <summary>
    /// OnValidate can run in the editor before Awake has cached the RectTransform, so it is fetched
    /// here when missing.
    /// </summary>
    private void OnValidate()
    {
        if (rectTransform == null)
        {
            rectTransform = GetComponent<RectTransform>();
        }

        Set();
    }

    public void Set()
    {
        float width = 0f;

        font = text.font;
        // Without a font no glyph can be measured, so the size is left as it was.
        if (font == null)
        {
            return;
        }

        for (int i = 0; i < text.text.Length; i++)
        {
            CharacterInfo characterInfo;
            float scale = 1f;

            // A dynamic font is queried at the text's own size, while a bitmap font only has its
            // native size and its advance is scaled: font size 32, text size 16 and advance 20
            // give 20 * 0.5 = 10.
            if (font.dynamic)
            {
                font.GetCharacterInfo(text.text[i], out characterInfo, text.fontSize);
            }
            else
            {
                font.GetCharacterInfo(text.text[i], out characterInfo);
                scale = (float)text.fontSize / font.fontSize;
            }

            width += characterInfo.advance * scale;
        }

        // Each element adds its horizontal position plus its width, so an element 8 from its
        // anchor and 40 wide adds 48.
        for (int i = 0; i < elements.Length; i++)
        {
            width += elements[i].anchoredPosition.x;
            width += elements[i].rect.width;
        }


        rectTransform.sizeDelta = new Vector2(width, rectTransform.sizeDelta.y);
        rectTransform.anchoredPosition = Vector2.zero;
    }
}

public class UIForm : MonoBehaviour {

    /// <summary>
    /// Pairs a modifier with the direction it plays in; DelayLeft and Duration report 0 for an
    /// empty slot, but Go calls the modifier directly.
    /// </summary>
    [Serializable]
    public struct VModifier
    {
        public bool isReverse;
        public UIModifier modifier;

        /// <summary>
        /// The amount of seconds left till this modifier should start animating.
        /// </summary>
        public float DelayLeft
        {
            get
            {
                return modifier != null ? modifier.DelayLeft : 0f;
            }
        }

        /// <summary>
        /// The amount of seconds this modifier will be animating.
        /// </summary>
        public float Duration
        {
            get
            {
                return modifier != null ? modifier.Duration : 0f;
            }
        }

        /// <summary>
        /// Resets the modifier for this direction before playing it, passing isImmediate through.
        /// </summary>
        public void Go(bool isImmediate)
        {
            modifier.Reset(isReverse);
            modifier.Go(isReverse, isImmediate);
        }
    }

    [SerializeField]
    bool _isClosable = false;
    
    [SerializeField]
    bool _ignoreOrderLookup = false;

    [SerializeField]
    [Header("Audio")]
    protected EAudioClip audioOpen = EAudioClip.None;
    [SerializeField]
    protected EAudioClip audioClose = EAudioClip.None;

    /// <summary>
    /// Modifiers of the current animated transition that have not yet called OnModifierComplete;
    /// reaching zero ends the transition.
    /// </summary>
    int modifiersAnimating = 0;

    [SerializeField]
    [Header("Options")]
    bool _isVisible = true;
    [SerializeField]
    bool _isInputEnabled = true;

    [SerializeField]
    [Header("Transition modifiers")]
    [FormerlySerializedAs("showModifiers")]
    protected VModifier[] _showModifiers = new VModifier[0];
    [SerializeField]
    [FormerlySerializedAs("hideModifiers")]
    protected VModifier[] _hideModifiers = new VModifier[0];

    public bool IsVisible
    {
        // True when marked visible or while the GameObject is still active, so a form in the
        // middle of its hide animation still counts as visible.
        get { return _isVisible || gameObject.activeSelf; }
    }

    public bool IsInputEnabled
    {
        get { return _isInputEnabled; }
    }

    public bool IgnoreOrderLookup
    {
        get { return _ignoreOrderLookup; }
    }

    public bool IsClosable
    {
        get { return _isClosable; }
    }

    public VModifier[] ShowModifiers
    {
        get { return _showModifiers; }
    }

    public VModifier[] HideModifiers
    {
        get { return _hideModifiers; }
    }

    protected virtual void Awake()
	{
        // Registers as soon as the form wakes, so lookups through the manager can find it from
        // then on.
        MonoSingleton<UIManager>.Instance.AddForm(this);
	}

    protected virtual void Start()
    {
        //Lets make sure that all widgets on this form are invisible while not visible
        if (!_isVisible)
        {
            SetVisibility(false, true);
        }
    }

    /// <summary>
    /// Drops the callbacks this form may have left on its modifiers, so one finishing after the
    /// form is gone does not call OnModifierComplete on it.
    /// </summary>
    protected virtual void OnDestroy()
    {
        for (int i = 0; i < _showModifiers.Length; i++)
        {
            VModifier modifier = _showModifiers[i];
            if (modifier.modifier != null)
            {
                modifier.modifier.onComplete = null;
            }
        }
        for (int i = 0; i < _hideModifiers.Length; i++)
        {
            VModifier modifier = _hideModifiers[i];
            if (modifier.modifier != null)
            {
                modifier.modifier.onComplete = null;
            }
        }
    }

    /// <summary>
    /// Sets the input state Enabled or Disabled.
    /// </summary>
    public virtual void SetInputEnabled(bool enabled, bool disableButtonFade = false)
    {
        _isInputEnabled = enabled;
    }

    /// <summary>
    /// Shows this form.
    /// </summary>
    protected virtual void Show(bool immediately)
    {
        if (_showModifiers.Length == 0)
        {
            SetInputEnabled(true);
            gameObject.SetActive(true);
        }
        else
        {
            // An immediate show still runs each modifier, in immediate mode, but skips the
            // counter, the callbacks and the audio.
            if (immediately)
            {
                for (int i = 0; i < _showModifiers.Length; i++)
                {
                    _showModifiers[i].Go(true);
                }
                SetInputEnabled(true);
                gameObject.SetActive(true);
                return;
            }

            // Activated before the animations start, since modifiers on an inactive object do not
            // run. A hide still running no longer counts.
            gameObject.SetActive(true);
            modifiersAnimating = 0;
            for (int i = 0; i < _hideModifiers.Length; i++)
            {
                _hideModifiers[i].modifier.onComplete = null;
            }
            for (int i = 0; i < _showModifiers.Length; i++)
            {
                VModifier modifier = _showModifiers[i];
                // Inactive modifiers are skipped because they would never complete; if all are
                // skipped the form is shown at once.
                if (modifier.modifier.gameObject.activeSelf)
                {
                    modifiersAnimating++;
                    modifier.modifier.onComplete = OnModifierComplete;
                    modifier.Go(false);
                }
            }
            if (modifiersAnimating == 0)
            {
                OnAnimationCompleted(true);
            }

            //Play optional audio clip when this form is opened in a non-immediate state
            if (audioOpen != EAudioClip.None && MonoSingleton<UIAudioController>.Instance != null)
            {
                MonoSingleton<UIAudioController>.Instance.PlaySfx(audioOpen);
            }
        }
    }

    /// <summary>
    /// Input is disabled first in every branch, so the form takes no input while hiding; with no
    /// hide modifiers, or for an immediate hide, it is deactivated at once.
    /// </summary>
    protected virtual void Hide(bool immediately)
    {
        SetInputEnabled(false);

        if (_hideModifiers.Length == 0)
        {
            gameObject.SetActive(false);
        }
        else if (immediately)
        {
            for (int i = 0; i < _hideModifiers.Length; i++)
            {
                _hideModifiers[i].Go(true);
            }
            gameObject.SetActive(false);
        }
        else
        {
            // The count restarts, and a show still running no longer counts; if every modifier
            // is skipped the form is hidden at once.
            modifiersAnimating = 0;
            for (int i = 0; i < _showModifiers.Length; i++)
            {
                _showModifiers[i].modifier.onComplete = null;
            }
            for (int i = 0; i < _hideModifiers.Length; i++)
            {
                VModifier modifier = _hideModifiers[i];
                if (modifier.modifier.gameObject.activeSelf)
                {
                    modifiersAnimating++;
                    modifier.modifier.onComplete = OnModifierComplete;
                    modifier.Go(false);
                }
            }
            if (modifiersAnimating == 0)
            {
                OnAnimationCompleted(false);
            }

            //Play optional audio clip when this form is closed in a non-immediate state
            if (audioClose != EAudioClip.None && MonoSingleton<UIAudioController>.Instance != null)
            {
                MonoSingleton<UIAudioController>.Instance.PlaySfx(audioClose);
            }
        }
    }

    /// <summary>
    /// Returns true if the form is animating.
    /// </summary>
    public bool IsAnimating()
    {
        // Checks show modifiers, then hide modifiers, returning true at the first one still
        // animating.
        for (int i = 0; i < _showModifiers.Length; i++)
        {
            if (_showModifiers[i].modifier.IsAnimating)
            {
                return true;
            }
        }

        for (int i = 0; i < _hideModifiers.Length; i++)
        {
            if (_hideModifiers[i].modifier.IsAnimating)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Close this form.
    /// </summary>
	public virtual void Close ()
	{
        SetVisibility(false, false);
	}

    /// <summary>
    /// Sets the visibility and input of this form.
    /// </summary>
	public virtual void SetVisibility (bool visible, bool immediately = false)
	{
        // Stored before Show or Hide so OnModifierComplete, which reads _isVisible when the last
        // modifier finishes, follows the latest request.
        _isVisible = visible;

        if (visible)
        {
            Show(immediately);
        }
        else
        {
            Hide(immediately);
        }
	}

    /// <summary>
    /// Each completion lowers the count and removes its own callback; the one that reaches zero
    /// finishes with _isVisible, so three active show modifiers set the count to 3 and only the
    /// third completion enables input.
    /// </summary>
    void OnModifierComplete(UIModifier modifier)
    {
        modifiersAnimating--;
        modifier.onComplete = null;
        
        if (modifiersAnimating == 0)
        {
            OnAnimationCompleted(_isVisible);
        }
    }
    
    /// <summary>
    /// Ends a transition: a show enables input and a hide deactivates the GameObject; it is
    /// virtual, so subclasses can add steps.
    /// </summary>
    protected virtual void OnAnimationCompleted(bool visible)
    {
        if (visible)
        {
            SetInputEnabled(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
