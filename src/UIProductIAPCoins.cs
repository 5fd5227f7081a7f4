using UnityEngine;
using UnityEngine.UI;

public class UIProductIAPCoins : UIProductIAP
{
	[SerializeField, Header("Formatting")]
	protected bool linebreakInText = true;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();

		if(_content == null)
		{
			return;
		}

		string str;
		if(!Localization.TryGet(titleKey, out str))
		{
			str = titleKey;
		}

		if(linebreakInText)
		{
			// Puts the soft-currency amount before the title, for example "500\nCoins" or "500
			// Coins".
			titleText.text = string.Format("{0}\n{1}", _content.currencySoftAmount, str);
		}
		else
		{
			titleText.text = string.Format("{0} {1}", _content.currencySoftAmount, str);
		}
	}
}
