/*
 * Adds one label per consumable in the product content, pairing each amount with a localized name.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProductIAPStarter : UIProductIAPCoins
{
	[SerializeField, Header("Consumable")]
	private Text[] consumableTexts = null;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();

		if(_content == null)
		{
			return;
		}


		Data.ConsumableContent[] consumables = _content.consumables;
		for(int i = 0; i < consumables.Length; i++)
		{
			Data.ConsumableContent consumable = consumables[i];

			// The consumable's name, upper-cased, is both the localization key and the fallback
			// text, so Bomb becomes BOMB; consumableTexts needs a slot for every index.
			string name = DataStorage.Consumables.Get(consumable.consumableId).Name.ToUpper();

			string consumableName;
			if(!Localization.TryGet(name, out consumableName))
			{
				consumableName = name;
			}

			if(linebreakInText)
			{
				consumableTexts[i].text = string.Format("{0}\n{1}", _content.consumables[i].consumableAmount, consumableName);
			}
			else
			{
				consumableTexts[i].text = string.Format("{0} {1}", _content.consumables[i].consumableAmount, consumableName);
			}
		}
	}
}
