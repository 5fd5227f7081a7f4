using UnityEngine;

/// <summary>
/// String Utility Class.
/// </summary>
public static class StringUtility
{
  /// <summary>
  /// Replaces a character with another string.
  /// 
  /// This moves the replaces character to a custom index
  /// and it reamins the place instead of the default replace method.
  /// </summary>
  /// <param name="str">The target string to manipulate.</param>
  /// <param name="replace"></param>
  /// <param name="with"></param>
  /// <returns></returns>
  public static string Replace(string str, char replace, params string[] with)
  {
    for (int i = 0; i < with.Length; ++i)
    {
      // Each value replaces the next remaining occurrence in order; for "a_b_" with '_' and "1",
      // "2" the result is "a1b2". Extra values are ignored once no occurrence is left.
      int pos = str.IndexOf(replace);

      if (pos == -1)
      {
        break;
      }

      // A value that itself holds the character would be matched by the next search.
      str = str.Remove(pos, 1);
      str = str.Insert(pos, with[i]);
    }

    return str;
  }

  /// <summary>
  /// Reaplces all strings to as many key values as parameters.
  /// </summary>
  /// <param name="str"></param>
  /// <param name="keyValue"></param>
  /// <returns></returns>
  public static string Replace(string str, params string[] keyValue)
  {
    // Arguments come in key/value pairs; an odd count throws when the last key has no value.
    for (int i = 0; i < keyValue.Length; i += 2)
    {
      string key = keyValue[i];
      string value = keyValue[i + 1];

      // Only replace if the key exists within the string.
      if (str.Contains(key))
      {
        str = str.Replace(key, value);
      }
    }

    return str;
  }

  /// <summary>
  /// Appends a string a certain amount of times.
  /// </summary>
  /// <param name="str">The string to append to.</param>
  /// <param name="add">The string to add.</param>
  /// <param name="times">The amount of times to add.</param>
  /// <returns></returns>
  public static string Append(string str, string add, int times)
  {
    string temp = str;

    // Zero or negative times returns the string unchanged.
    for (int i = 0; i < times; ++i)
    {
      temp += add;
    }

    return temp;
  }
}
