/*
 * After the base title update, and only once content is set, writes the product's energy-maximum
 * increase as a number into an extra text field.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIProductIAPEnergyIncrease : UIProductIAP
{
	[SerializeField]
	private Text _energyText;

	protected override void OnLanguageUpdate()
	{
		base.OnLanguageUpdate();

		if(_content == null)
		{
			return;
		}

		if(_energyText != null)
		{
			_energyText.text = _content.energyIncreaseAmount.ToString();
		}
	}
}
