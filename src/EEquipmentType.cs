/// <summary>
/// The kinds of equipment.
/// </summary>
public enum EEquipmentType : byte
{
	Weapon = 0,
	Outfit = 1
}
