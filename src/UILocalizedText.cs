using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Localized Text Class.
/// </summary>
public class UILocalizedText : MonoBehaviour
{
  #region Fields

  /// <summary>
  /// The reference to the text component.
  /// </summary>
  [SerializeField]
  [Header("Reference")]
  private Text _label;

  /// <summary>
  /// Whether to use a prefix before the actual value.
  /// </summary>
  [Header("Prefix")]
  [SerializeField]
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
  [Header("Default")]
  [TextArea]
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
  public Text Label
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
    if (_label == null)
    {
      // Falls back to the Text component on the same object when no label is assigned.
      _label = GetComponent<Text>();
    }

    if (_label != null)
    {
      _label.text = _defaultText;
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
      _label.text = text;
    }
  }

  /// <summary>
  /// Called when the language is updated.
  /// </summary>
  private void OnLanguageUpdated()
  {
    // Unlike the bend text, an empty key still runs a lookup, which shows the default text.
    if (_label == null || Key == null)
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

    _label.text = value;
  }
}
