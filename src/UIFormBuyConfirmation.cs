using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the player to confirm paying a price; confirm and cancel answer the caller and close it.
/// </summary>
public class UIFormBuyConfirmation : UIForm
{
	[SerializeField, Header("Price")]
	private Text _priceText;
	[SerializeField, Header("Buttons")]
	private UIButton _confirmButton;
	[SerializeField]
	private UIButton _cancelButton;

	private Action<bool> callback;

	protected override void Awake()
	{
		base.Awake();
		_confirmButton.onClicked += parameters => Answer(true);
		_cancelButton.onClicked += parameters => Answer(false);
	}

	/// <summary>
	/// Shows the price; the callback hears whether the player confirmed.
	/// </summary>
	public void Set(int price, Action<bool> callback)
	{
		this.callback = callback;
		_priceText.text = price.ToString();
		SetVisibility(true);
	}

	private void Answer(bool confirmed)
	{
		Action<bool> answer = callback;
		callback = null;
		SetVisibility(false);
		if (answer != null)
		{
			answer(confirmed);
		}
	}
}
