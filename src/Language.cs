using System;
using UnityEngine;

/// <summary>
/// Language Class.
/// </summary>
[Serializable]
public class Language
{
  /// <summary>
  /// A key representing the language.
  /// </summary>
  [SerializeField]
  [Header("Key")]
  private ELanguage _key = ELanguage.Unknown;

  /// <summary>
  /// Language Values.
  /// </summary>
  [Header("Values")]
  [SerializeField]
  private LanguageValue[] _values = new LanguageValue[] { };

  /// <summary>
  /// Retrieves the language key.
  /// </summary>
  public ELanguage Key
  {
    get { return _key; }
  }

  /// <summary>
  /// Retrieves the language values.
  /// </summary>
  public LanguageValue[] Values
  {
    get { return _values; }
  }

  /// <summary>
  /// Retrieves the amount of language values.
  /// </summary>
  public int Count
  {
    get { return _values.Length; }
  }

  /// <summary>
  /// Tries to get the language value based on the key and casts the result to the generic value.
  /// </summary>
  /// <param name="key">The target hash key.</param>
  /// <param name="t">The variable to be returned.</param>
  /// <returns>Returns if the value is found.</returns>
  public bool TryGet<T>(string key, out T t) where T : LanguageValue
  {
    LanguageValue value = null;
    for (int i = 0; i < _values.Length; ++i)
    {
      value = _values[i];

      // Check if the key matches the target key.
      if (value.Key.Equals(key))
      {
        // Check if the value can be casted to the generic type.
        t = value as T;

        // Return if the result is not null. It will return false if the casting fails.
        return t != null;
      }
    }

    t = null;
    return false;
  }
}
