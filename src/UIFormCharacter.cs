using System;
using Data;

/// <summary>
/// The character's equipment screen. When its scene starts it looks for equipment that the player
/// can buy with the coins at hand and has not been told of yet, and tells its listeners once.
/// </summary>
public class UIFormCharacter : UIForm
{
	public Action onFoundNewItems;

	protected override void Start()
	{
		bool found = false;
		for (int i = 0; i < DataStorage.Equipment.Count; i++)
		{
			Equipment equipment = DataStorage.Equipment.GetAt(i);
			string key = "FoundItem" + equipment.Id;
			if (equipment.IsBuyable && !equipment.IsUnlocked && CPlayerPrefs.GetInt(key) == 0 &&
				equipment.Price.IsAffordable(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency()))
			{
				CPlayerPrefs.SetInt(key, 1);
				found = true;
			}
		}

		if (found && onFoundNewItems != null)
		{
			onFoundNewItems();
		}
		base.Start();
	}
}
