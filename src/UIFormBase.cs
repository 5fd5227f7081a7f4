using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The bar over the map and the forms: soft and hard currency and energy, which count to each
/// change, and the buttons that open the in-app shop and the energy shop.
/// </summary>
public class UIFormBase : UIForm
{
	/// <summary>
	/// A number on the bar that counts to its target over the count time.
	/// </summary>
	private class Counter
	{
		private float shown;
		private int target;
		private float speed;

		public bool IsCounting { get { return shown != target; } }

		public void Set(int target, bool immediately, float countTime)
		{
			this.target = target;
			if (immediately)
			{
				shown = target;
			}
			speed = Mathf.Abs(target - shown) / countTime;
		}

		public void Update(Text text, float deltaTime)
		{
			shown = Mathf.MoveTowards(shown, target, speed * deltaTime);
			if (text != null)
			{
				text.text = Mathf.RoundToInt(shown).ToString();
			}
		}
	}

	[SerializeField, Header("Currency")]
	private Text _softCurrencyText;
	[SerializeField]
	private Text _hardCurrencyText;
	[SerializeField]
	private float _countTime = 0.5F;
	[SerializeField, Header("Energy")]
	private Text _energyText;

	[SerializeField, Header("Buttons")]
	private UIButton _iapButton;
	[SerializeField]
	private UIButton _energyButton;

	private readonly Counter soft = new Counter();
	private readonly Counter hard = new Counter();
	private readonly Counter energy = new Counter();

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
		if (MonoSingleton<Energy>.Instance != null)
		{
			energy.Set(MonoSingleton<Energy>.Instance.Value, true, _countTime);
			MonoSingleton<Energy>.Instance.onEnergyCountChanged += OnEnergyCountChanged;
		}
		Refresh(0F);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		Prefs.onSoftCurrencyChanged -= OnSoftCurrencyChanged;
		if (MonoSingleton<Energy>.Instance != null)
		{
			MonoSingleton<Energy>.Instance.onEnergyCountChanged -= OnEnergyCountChanged;
		}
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
		this.soft.Set(soft, immediately, _countTime);
		this.hard.Set(hard, immediately, _countTime);
		Refresh(0F);
	}

	public void EnableIAPButton(bool enabled)
	{
		_iapButton.interactable = enabled;
	}

	public void EnableEnergyButton(bool enabled)
	{
		_energyButton.interactable = enabled;
	}

	/// <summary>
	/// Where coins fly to: the soft currency.
	/// </summary>
	public Transform GetCoinTarget()
	{
		return _softCurrencyText.transform;
	}

	/// <summary>
	/// True while the shown energy counts to a change.
	/// </summary>
	public bool IsEnergyIsAnimating()
	{
		return gameObject.activeInHierarchy && energy.IsCounting;
	}

	private void Update()
	{
		Refresh(Time.deltaTime);
	}

	/// <summary>
	/// Counts to the saved amounts.
	/// </summary>
	private void OnSoftCurrencyChanged(int amount)
	{
		SetCurrency(amount, Prefs.GetHardCurrency(), false);
	}

	private void OnEnergyCountChanged(int count)
	{
		energy.Set(count, false, _countTime);
	}

	private void Refresh(float deltaTime)
	{
		soft.Update(_softCurrencyText, deltaTime);
		hard.Update(_hardCurrencyText, deltaTime);
		energy.Update(_energyText, deltaTime);
	}
}
