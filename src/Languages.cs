using System;
using UnityEngine;

/// <summary>
/// Languages Class.
/// </summary>
[Serializable]
public class Languages
{
  /// <summary>
  /// The default language.
  /// </summary>
  [SerializeField]
  private ELanguage _defaultLanguage = ELanguage.English;

  /// <summary>
  /// Language informations.
  /// </summary>
  [SerializeField]
  private LanguageInformation[] _entries = new LanguageInformation[] { };

  /// <summary>
  /// Retrieves the default language.
  /// </summary>
  public ELanguage DefaultLanguage
  {
    get { return _defaultLanguage; }
  }

  /// <summary>
  /// Retrieves the language information entries.
  /// 
  /// Includes information about the language files.
  /// </summary>
  public LanguageInformation[] Entries
  {
    get { return _entries; }
  }

  /// <summary>
  /// Retrieves the amount of entries.
  /// </summary>
  public int Count
  {
    get { return _entries.Length; }
  }

  /// <summary>
  /// Checks if the language files exist.
  /// </summary>
  public void CheckExistence()
  {
    for (int i = 0; i < _entries.Length; ++i)
    {
      // Must run after loading so that Exists reflects the files; it stays false until then.
      _entries[i].CheckExistence();
    }
  }

  /// <summary>
  /// Tries to get the language information from the language type.
  /// </summary>
  /// <param name="language">The language system to get.</param>
  /// <param name="information">The language information to output.</param>
  /// <returns>Returns if the information is found.</returns>
  public bool TryGet(ELanguage language, out LanguageInformation information)
  {
    information = Get(language);
    return (information != null);
  }

  /// <summary>
  /// Returns the first entry for the language, or null when none matches.
  /// </summary>
  public LanguageInformation Get(ELanguage language)
  {
    for (int i = 0; i < Count; ++i)
    {
      LanguageInformation information = _entries[i];

      if (information.Language == language)
      {
        return information;
      }
    }

    return null;
  }

  /// <summary>
  /// Returns the language information at the given index.
  /// </summary>
  /// <param name="index">A valid index within the entries.</param>
  /// <returns>The language information at the given index.</returns>
  public LanguageInformation GetAt(int index)
  {
    // No bounds check; the index must be within Count.
    return _entries[index];
  }

  /// <summary>
  /// Clears all information.
  /// </summary>
  public void Clear()
  {
    this._entries = new LanguageInformation[]{};
  }
}
