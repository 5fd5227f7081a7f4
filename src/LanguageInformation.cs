using System;
using UnityEngine;

/// <summary>
/// Language Information Class.
/// </summary>
[Serializable]
public class LanguageInformation
{
  /// <summary>
  /// Decides whether to use the language.
  /// 
  /// If the language does not exist, leave this field false.
  /// </summary>
  [SerializeField]
  private bool _use;

  /// <summary>
  /// Decides whether the language will have all words caps.
  /// </summary>
  [SerializeField]
  private bool _allCaps;

  /// <summary>
  /// The language to display in game.
  /// </summary>
  [SerializeField]
  [Header("Usage")]
  private ELanguage _language = ELanguage.Unknown;

  /// <summary>
  /// A custom name to represent the language in game.
  /// </summary>
  [Header("Name")]
  [SerializeField]
  private string _customName = string.Empty;

  /// <summary>
  /// Retrieves the language.
  /// </summary>
  public ELanguage Language
  {
    get { return _language; }
  }

  /// <summary>
  /// Retrieves the usage - can be used.
  /// </summary>
  public bool Use
  {
    get { return _use; }
  }

  /// <summary>
  /// Retrieves the caps boolean.
  /// </summary>
  public bool AllCaps
  {
    get { return _allCaps; }
  }

  /// <summary>
  /// Retrieves the custom name.
  /// </summary>
  public string CustomName
  {
    get { return _customName; }
  }

  /// <summary>
  /// Retrieves whether the language file exists.
  /// </summary>
  public bool Exists { get; private set; }

  /// <summary>
  /// Checks whether the language file exists.
  /// </summary>
  public void CheckExistence()
  {
    // A language counts as existing when its file under "Language/" named after the enum value
    // loads. The file is read only to test this.
    Language language = DataStorage.LoadFile<Language>("Language/" + _language.ToString());
    Exists = (language != null);
  }
}
