using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One day of the daily reward calendar: its number, its reward, and its state (past days grey,
/// today active, claimed days open).
/// </summary>
public class UIDailyElement : MonoBehaviour
{
	public enum EState : byte
	{
		Normal = 0,
		Active = 1,
		ActiveOpen = 2,
		Inactive = 3,
		InactiveOpen = 4
	}

	[SerializeField, Header("Texts")]
	private Text _dayText;
	[SerializeField]
	private Text _rewardText;
	[SerializeField, Header("States")]
	private GameObject _active;
	[SerializeField]
	private GameObject _inactive;
	[SerializeField]
	private GameObject _open;

	public int Day { get; private set; }
	public int SoftCurrency { get; private set; }
	public int EnergyValue { get; private set; }

	/// <summary>
	/// The id of the consumable given, or -1.
	/// </summary>
	public int Consumable { get; private set; }
	public int ConsumableAmount { get; private set; }
	public EState State { get; private set; }

	public void Setup(int day, Data.DailyProduct product)
	{
		Day = day;
		SoftCurrency = product.GetSoftCurrency();
		EnergyValue = product.GetEnergy();
		Data.DailyConsumable consumable = product.GetConsumable();
		Consumable = consumable != null ? consumable.Id : -1;
		ConsumableAmount = consumable != null ? consumable.GetAmount() : 0;

		_dayText.text = day.ToString();
		int amount = SoftCurrency != 0 ? SoftCurrency : EnergyValue != 0 ? EnergyValue : ConsumableAmount;
		_rewardText.text = "+" + amount.ToString("#,##0");
	}

	public void SetState(EState state)
	{
		State = state;
		_active.SetActive(state == EState.Active || state == EState.ActiveOpen);
		_inactive.SetActive(state == EState.Inactive || state == EState.InactiveOpen);
		_open.SetActive(state == EState.ActiveOpen || state == EState.InactiveOpen);
	}
}
