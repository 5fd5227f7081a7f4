using UnityEngine;

/// <summary>
/// Localization Helper Class.
/// </summary>
public class LocalizationHelper : MonoBehaviour
{

}
