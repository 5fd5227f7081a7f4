/*
 * Describes one piece of equipment as Unity-serialized data: unlock state, shop ordering and
 * pricing, localized text, asset id, type and abilities, all exposed through read-only properties.
 * The only state that changes at runtime is the unlock flag. LoadPrefsData pulls it from saved
 * preferences, and Unlock sets it in memory and saves it, so the serialized value acts only as the
 * default until prefs are loaded.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Equipment : AData
	{
		[SerializeField] protected bool _isUnlocked;
		[SerializeField] protected int _shopSortingOrder;
		[SerializeField] protected bool _isSpecialItem;
		[SerializeField] protected float _priceTagRotation;

		[Header("Type")]
		[SerializeField] protected EEquipmentType _type;

		[Header("Analytics")]
		[SerializeField] protected string _analyticsName = string.Empty;

		[Header("Asset")]
		[SerializeField] protected int _assetId = -1;

		[Header("Description")]
		[PALocalization][SerializeField] protected string _name = string.Empty;
		[PALocalization][SerializeField] protected string _description = string.Empty;
		[PALocalization][SerializeField] protected string _additional = string.Empty;
		[SerializeField] protected string _iconName = string.Empty;

		[Header("Price")]
		[SerializeField] protected bool _isBuyable = true;
		[SerializeField] protected Price _price = new Price();
		[SerializeField] protected Vector3 _priceTagOffset = Vector3.zero;

		[PATypePopup(typeof(EquipmentItem))]
		[SerializeField] protected string _componentType = "EquipmentItem";

		[Header("Abilities")]
		[SerializeField] protected EquipmentAbility[] _abilities = new EquipmentAbility[0];

		public string AnalyticsName { get { return _analyticsName; } }
		public int AssetId { get { return _assetId; } }
		public bool IsUnlocked { get { return _isUnlocked; } }
		public string Name { get { return _name; } }
		public string Description { get { return _description; } }
		public string Additional { get { return _additional; } }
		public string IconName { get { return _iconName; } }
		public int ShopSortingOrder { get { return _shopSortingOrder; } }
		public bool IsBuyable { get { return _isBuyable; } }
		public Price Price { get { return _price; } }
		public bool IsSpecialItem { get { return _isSpecialItem; } }
		public Vector3 PriceTagOffset { get { return _priceTagOffset; } }
		public float PriceTagRotation { get { return _priceTagRotation; } }
		public EEquipmentType Type { get { return _type; } }
		public string ComponentType { get { return _componentType; } }
		public EquipmentAbility[] Abilities { get { return _abilities; } }

		/// <summary>
		/// Replaces the unlock flag with the saved value for this id. The current flag is passed as
		/// the fallback, so an item that is unlocked in the serialized data stays unlocked when
		/// nothing has been saved for it.
		/// </summary>
		public void LoadPrefsData()
		{
			_isUnlocked = Prefs.GetEquipmentUnlocked(_id, _isUnlocked);
		}

		/// <summary>
		/// Sets the flag in memory and writes it to prefs in the same call, so the two agree
		/// without needing a later LoadPrefsData.
		/// </summary>
		public void Unlock()
		{
			_isUnlocked = true;
			Prefs.SetEquipmentUnlocked(_id, true);
		}
	}
}
