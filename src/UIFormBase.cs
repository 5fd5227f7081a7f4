using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the map and the forms: soft and hard currency, the shop and the energy buttons.
/// </summary>
public class UIFormBase : UIForm
{
	[SerializeField, Header("Currency")]
	private Text _softCurrencyText;
	[SerializeField]
	private Text _hardCurrencyText;
	[SerializeField]
	private float _countTime = 0.5F;

	[SerializeField, Header("Buttons")]
	private UIButton _iapButton;
	[SerializeField]
	private UIButton _energyButton;

	private float soft, hard;
	private int softTarget, hardTarget;

	protected override void Start()
	{
		base.Start();
		SetCurrency(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency(), true);
	}

	public void Show()
	{
		SetVisibility(true);
	}

	public void Hide()
	{
		SetVisibility(false);
	}

	/// <summary>
	/// Shows the amounts at once, or counts to them over the count time.
	/// </summary>
	public void SetCurrency(int soft, int hard, bool immediately)
	{
		softTarget = soft;
		hardTarget = hard;
		if (immediately)
		{
			this.soft = soft;
			this.hard = hard;
		}
		Refresh();
	}

	public void EnableIAPButton(bool enabled)
	{
		_iapButton.interactable = enabled;
	}

	public void EnableEnergyButton(bool enabled)
	{
		_energyButton.interactable = enabled;
	}

	private void Update()
	{
		float step = Time.deltaTime / _countTime;
		soft = Mathf.MoveTowards(soft, softTarget, Mathf.Max(1F, Mathf.Abs(softTarget - soft)) * step);
		hard = Mathf.MoveTowards(hard, hardTarget, Mathf.Max(1F, Mathf.Abs(hardTarget - hard)) * step);
		Refresh();
	}

	private void Refresh()
	{
		_softCurrencyText.text = Mathf.RoundToInt(soft).ToString();
		_hardCurrencyText.text = Mathf.RoundToInt(hard).ToString();
	}
}
