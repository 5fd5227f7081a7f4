using System;
using UnityEngine;

/// <summary>
/// Language Value Class.
/// </summary>
[Serializable]
public abstract class LanguageValue
{
  /// <summary>
  /// A hash key.
  /// </summary>
  [SerializeField]
  protected string _key = string.Empty;

  /// <summary>
  /// Retrieves the key.
  /// </summary>
  public string Key
  {
    get { return _key; }
  }
}
