using UnityEngine;

/// <summary>
/// Localized Bend Text Class.
/// </summary>
public class LocalizedBendText : MonoBehaviour
{
  #region Fields

  /// <summary>
  /// The reference to the text mesh bend renderer.
  /// </summary>
  [Header("Reference")]
  [SerializeField]
  private TextMeshBend _label;

  /// <summary>
  /// Whether to use a prefix before the actual value.
  /// </summary>
  [SerializeField]
  [Header("Prefix")]
  private bool usePrefix;

  /// <summary>
  /// The target hash key.
  /// </summary>
  [Header("Key")]
  [SerializeField]
  [PALocalization]
  private string _key = string.Empty;

  /// <summary>
  /// The default text to the reach before the hash key lookup completes
  /// - should be the same as the hash lookup value.
  /// </summary>
  [TextArea]
  [Header("Default")]
  [SerializeField]
  private string _defaultText = string.Empty;

  /// <summary>
  /// The actual prefix.
  /// </summary>
  [SerializeField]
  private string prefix = string.Empty;

  #endregion

  /// <summary>
  /// Retrieves the reference.
  /// </summary>
  public TextMeshBend Label
  {
    get { return _label; }
  }

  /// <summary>
  /// Retrieves the key.
  /// </summary>
  public string Key
  {
    get { return _key; }
  }

  /// <summary>
  /// Retrieves the default value.
  /// </summary>
  public string DefaultText
  {
    get { return _defaultText; }
  }

  #region Core

  private void Awake()
  {
    if (_label != null)
    {
      // Shows the default text at once, so the label is not empty before the lookup.
      _label.SetText(_defaultText);
    }

    // Add the delegate. If the language has updated, the delegate is invoked shortly after.
    Localization.AddListener(OnLanguageUpdated);
  }

  private void OnDestroy()
  {
    // Remove the delegate.
    Localization.RemoveListener(OnLanguageUpdated);
  }

  #endregion

  /// <summary>
  /// Sets the key and updates the label.
  /// </summary>
  /// <param name="key"></param>
  public void Set(string key)
  {
    _key = key;
    OnLanguageUpdated();
  }

  /// <summary>
  /// Sets the key and the default value.
  /// </summary>
  /// <param name="key"></param>
  public void Set(string key, string defaultValue)
  {
    _key = key;
    _defaultText = defaultValue;
    // The new default is set before the update so it applies if the key is missing.
    OnLanguageUpdated();
  }

  /// <summary>
  /// Sets the text.
  /// </summary>
  /// <param name="text"></param>
  public void SetText(string text)
  {
    // Storing the text as the default means a later language change falls back to it when the key
    // is missing.
    _defaultText = text;
    if (_label != null)
    {
      _label.SetText(text);
    }
  }

  /// <summary>
  /// Called when the language is updated.
  /// </summary>
  private void OnLanguageUpdated()
  {
    // An empty key leaves whatever text is already shown.
    if (_label == null || string.IsNullOrEmpty(Key))
    {
      return;
    }

    string value = string.Empty;

    Localization.TryGet(_key, out value, _defaultText);

    if (usePrefix)
    {
      // The prefix is added after the caps step, so it keeps its own case.
      value = (prefix + value);
    }

    _label.SetText(value);
  }
}
