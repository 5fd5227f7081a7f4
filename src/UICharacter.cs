using UnityEngine;

/// <summary>
/// The character of the title screen; its animation and attachments are on its children.
/// </summary>
public class UICharacter : MonoBehaviour
{
}
