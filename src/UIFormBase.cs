using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the map and the forms: soft and hard currency, which count to each change, and the
/// buttons that open the in-app shop and the energy shop.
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
	private float softSpeed, hardSpeed;

	protected override void Awake()
	{
		base.Awake();
		_iapButton.onClicked += parameters => MonoSingleton<UIManager>.Instance.GetForm<UIFormShopIAP>().SetVisibility(true);
		_energyButton.onClicked += parameters => MonoSingleton<UIManager>.Instance.GetForm<UIFormShopEnergy>().SetVisibility(true);
		Prefs.onSoftCurrencyChanged += OnSoftCurrencyChanged;
	}

	protected override void Start()
	{
		base.Start();
		SetCurrency(Prefs.GetSoftCurrency(), Prefs.GetHardCurrency(), true);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Prefs.onSoftCurrencyChanged -= OnSoftCurrencyChanged;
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
		softSpeed = Mathf.Abs(softTarget - this.soft) / _countTime;
		hardSpeed = Mathf.Abs(hardTarget - this.hard) / _countTime;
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
		soft = Mathf.MoveTowards(soft, softTarget, softSpeed * Time.deltaTime);
		hard = Mathf.MoveTowards(hard, hardTarget, hardSpeed * Time.deltaTime);
		Refresh();
	}

	/// <summary>
	/// Counts to the saved amounts.
	/// </summary>
	private void OnSoftCurrencyChanged(int amount)
	{
		SetCurrency(amount, Prefs.GetHardCurrency(), false);
	}

	private void Refresh()
	{
		_softCurrencyText.text = Mathf.RoundToInt(soft).ToString();
		_hardCurrencyText.text = Mathf.RoundToInt(hard).ToString();
	}
}
