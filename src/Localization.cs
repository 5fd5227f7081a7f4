using UnityEngine;
using System.Collections;

public static class Localization
{
  public delegate void OnLanguageUpdated();

  private static OnLanguageUpdated onLanguageUpdated;

  private static Languages _languages;
  private static Language language;
  private static LanguageInformation currentInformation;

  static Localization()
  {
    _languages = new Languages();
    onLanguageUpdated = null;
    language = null;
    currentInformation = null;

    // This is a workaround right now, since the MonoBehaviours within the Start scene already points to methods within here.
    if (!Application.loadedLevelName.Equals("Start"))
    {
      Load();
    }
  }

  public static Languages Languages
  {
    get { return _languages; }
  }

  public static ELanguage DefaultLanguage
  {
    get { return (_languages != null) ? _languages.DefaultLanguage : ELanguage.English; }
  }

  public static ELanguage CurrentLanguage { get; private set; }

  public static bool IsCurrentLanguageAllCaps
  {
    get { return currentInformation != null && currentInformation.AllCaps; }
  }

  public static void Load()
  {
    _languages = DataStorage.LoadFile<Languages>();

    if (_languages == null)
    {
      _languages = new Languages();
    }

    _languages.CheckExistence();

    // Find out what language the player's game should use.
    ELanguage systemLanguage = Prefs.GetLanguage();

    // Player language was not found, get device's language.
    if (systemLanguage == ELanguage.Unknown)
    {
      // The cast assumes ELanguage numbers match Unity's SystemLanguage values.
      systemLanguage = (ELanguage) Application.systemLanguage;
    }

    // Set the language.
    if (!SetLanguage(systemLanguage))
    {
      // If the default language is also unusable, no language is set and lookups fall back to
      // their default text.
      SetLanguage(DefaultLanguage);
    }
  }

  /// <summary>
  /// Adds the a listener that is called when the language is updated.
  /// </summary>
  /// <param name="onUpdated"></param>
  public static void AddListener(OnLanguageUpdated onUpdated)
  {
    onLanguageUpdated += onUpdated;

    // Immediately call the delegate as it was added after the language was updated.
    onUpdated();
  }

  /// <summary>
  /// Removes the listener that is called when the language is updated.
  /// </summary>
  /// <param name="onUpdated"></param>
  public static void RemoveListener(OnLanguageUpdated onUpdated)
  {
    onLanguageUpdated -= onUpdated;
  }

  /// <summary>
  /// Tries to set the language. This will load an entire language file everytime it's called.
  /// </summary>
  /// <param name="systemLanguage">The target language to set.</param>
  /// <returns>Returns if the language was found. This can also mean the language is defaulting
  /// because if the game's device language could not be found.
  /// </returns>
  public static bool SetLanguage(ELanguage systemLanguage)
  {
    // Verify whether the language exists.
    LanguageInformation information;
    // A language is set only when it is listed, marked as used, found to exist and its file loads;
    // on any failure the current language stays unchanged.
    if (_languages == null || !_languages.TryGet(systemLanguage, out information))
    {
      return false;
    }

    // Check for the usage on the information and the existence of the language.
    if (!information.Use || !information.Exists)
    {
      return false;
    }

    // Load the language.
    Language language = DataStorage.LoadFile<Language>("Language/" + systemLanguage.ToString());
    if (language == null)
    {
      return false;
    }

    // Set the language on success.
    Localization.language = language;

    // Set the current information.
    Localization.currentInformation = information;

    CurrentLanguage = systemLanguage;

    // Update the player's language.
    if (Prefs.GetLanguage() != Localization.CurrentLanguage)
    {
      // The choice is saved only when it differs from the stored preference.
      Prefs.SetLanguage(Localization.CurrentLanguage);
    }

    // Call the delegate to notify the listeners about the language change.
    if (onLanguageUpdated != null)
    {
      onLanguageUpdated();
    }

    return true;
  }

  /// <summary>
  /// Gets all language informations which can be previewed.
  /// </summary>
  /// <returns>Returns the informations which can be used and exist.</returns>
  public static LanguageInformation[] GetUsableLanguages()
  {
    ArrayList information = new ArrayList();

    if (_languages != null)
    {
      for (int i = 0; i < _languages.Count; i++)
      {
        LanguageInformation entry = _languages.GetAt(i);
        if (entry.Use && entry.Exists)
        {
          information.Add(entry);
        }
      }
    }

    // Keeps entry order and skips languages that are unused or have no file.
    return (LanguageInformation[]) information.ToArray(typeof(LanguageInformation));
  }

  public static void SetPreviousLanguage()
  {
    int currentLanguage = (int) CurrentLanguage;

    int previous = currentLanguage - 1;
    if (previous < 0)
    {
      // Wraps from 0 to 43, giving 44 values in the cycle, the same range as SetNextLanguage.
      // After a step, Unknown is skipped in this direction too.
      previous = 43;
    }

    while (previous != currentLanguage)
    {
      // Tries each earlier language until one loads; if none loads the loop stops when it reaches
      // the current language again.
      if (SetLanguage((ELanguage) previous))
      {
        break;
      }

      previous--;
      if (previous < 0)
      {
        previous = 43;
      }

      if (previous == (int) ELanguage.Unknown)
        previous--;
    }

  }

  public static void SetNextLanguage()
  {
    int currentLanguage = (int) CurrentLanguage;

    // Steps through values 0 to 43 and wraps to 0. After each failed step, Unknown is skipped.
    int next = (currentLanguage + 1) % 44;
    while (next != currentLanguage)
    {
      if (SetLanguage((ELanguage) next))
      {
        break;
      }

      next = (next + 1) % 44;
      if (next == (int) ELanguage.Unknown)
        next++;
    }
  }

  /// <summary>
  /// Tries to get a value from the current language by it's key, if the key is not found,
  /// an empty value will be applied. If the value is found, the actual value will be outputted.
  /// The return value depends on whether the key was found within the language.
  /// </summary>
  /// <param name="key">The key of the value</param>
  /// <param name="value">The out value which will be set if the key is available.</param>
  /// <returns></returns>
  public static bool TryGet(string key, out string value)
  {
    return TryGet(key, out value, string.Empty);
  }

  /// <summary>
  /// Tries to get a value from the current language by it's key, if the key is not found,
  /// the default value will be applied. If the value is found, the actual value will be outputted.
  /// The return value depends on whether the key was found within the language.
  /// </summary>
  /// <param name="key">The key of the value</param>
  /// <param name="value">The out value which will be set if the key is available.</param>
  /// <param name="defaultValue">The default value to use if the key is not found.</param>
  /// <returns></returns>
  public static bool TryGet(string key, out string value, string defaultValue, bool toUpper = true)
  {
    LVString found = null;

    if (language != null && language.TryGet(key, out found))
    {
      value = found.Value;
    }
    else
    {
      value = defaultValue;
    }

    // All caps runs after the fallback too, so default text is also upper-cased.
    if (toUpper && currentInformation != null && currentInformation.AllCaps)
    {
      value = value.ToUpper();
    }

    // True only when the key was found as a string value, even if the default text was used.
    return (found != null);
  }

  /// <summary>
  /// Tries to get a value from the specified language.
  /// </summary>
  /// <param name="key"></param>
  /// <param name="value"></param>
  /// <param name="language"></param>
  /// <returns></returns>
  public static bool TryGetInLanguage(string key, out string value, ELanguage language)
  {
    LVString found = null;

    // Load the file of the specified language.
    Language languageFile = DataStorage.LoadFile<Language>("Language/" + language.ToString());
    if (languageFile != null && languageFile.TryGet(key, out found))
    {
      value = found.Value;
    }
    else
    {
      // If the language file is not found or the key is not found,
      // default to the current language key.
      Localization.TryGet(key, out value);
    }

    return (found != null);
  }
}
