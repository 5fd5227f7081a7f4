/*
 * Plain serializable record, with public fields, of what a product grants: currency amounts, ad
 * removal, energy, consumables and a special tag.
 */
using System;

namespace Data
{
	[Serializable]
	public class ProductContent
	{
		public enum ESpecialType : byte
		{
			None = 0,
			Value = 1,
			Seller = 2
		}

		public string id = string.Empty;
		public int currencySoftAmount;
		public int currencyHardAmount;
		public bool disableAds;
		public int energyAmount;
		public int energyIncreaseAmount;
		public ESpecialType tag;

		public ConsumableContent[] consumables = new ConsumableContent[0];
	}
}
