using System;

namespace Data
{
	/// <summary>
	/// An amount of one consumable in a product.
	/// </summary>
	[Serializable]
	public class ConsumableContent
	{
		public int consumableId = -1;
		public int consumableAmount;
	}
}
