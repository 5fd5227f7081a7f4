using System;
using UnityEngine;

/// <summary>
/// LV String Class.
/// </summary>
[Serializable]
public class LVString : LanguageValue
{
  /// <summary>
  /// The string value.
  /// </summary>
  [SerializeField]
  protected string _value;

  /// <summary>
  /// Retrieves the value.
  /// </summary>
  public string Value
  {
    get { return _value; }
  }

  /// <summary>
  /// Replaces the stored text of this value.
  /// </summary>
  public void SetValue(string value)
  {
    this._value = value;
  }
}
