using UnityEngine;

/// <summary>
/// The component an equipment item is given; Equipment names it, or a type deriving from it.
/// </summary>
public class EquipmentItem : MonoBehaviour
{
}
