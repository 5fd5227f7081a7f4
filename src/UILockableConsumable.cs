using System;
using UnityEngine;

/// <summary>
/// A consumable for sale in the consumables form: locked while the consumable is, its button
/// tells the form, and its effects play on a purchase.
/// </summary>
public class UILockableConsumable : UILockable
{
	[SerializeField, Header("Consumable")]
	private int _consumableId;
	[SerializeField]
	private UIButton _button;
	[SerializeField]
	private ParticleSystem _effects;

	public Action<UILockableConsumable, int> onClicked;

	public int ConsumableId { get { return _consumableId; } }

	private void Awake()
	{
		_button.onClicked += parameters =>
		{
			if (onClicked != null)
			{
				onClicked(this, _consumableId);
			}
		};
	}

	private void Start()
	{
		SetLock(!DataStorage.Consumables.Get(_consumableId).IsUnlocked());
	}

	public void PlayEffects()
	{
		_effects.Play();
	}
}
