/*
 * Puts the soft-currency amount before the localized title, either on its own line or separated by
 * a space, so 500 and "Coins" give "500\nCoins".
 */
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

		string title;
		if(!Localization.TryGet(titleKey, out title))
		{
			title = titleKey;
		}

		if(linebreakInText)
		{
			titleText.text = string.Format("{0}\n{1}", _content.currencySoftAmount, title);
		}
		else
		{
			titleText.text = string.Format("{0} {1}", _content.currencySoftAmount, title);
		}
	}
}
