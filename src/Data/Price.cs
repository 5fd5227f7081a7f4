using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A price in soft and hard currency.
	/// </summary>
	[Serializable]
	public class Price
	{
		[SerializeField] private int _soft;
		[SerializeField] private int _hard;

		public int Soft { get { return _soft; } }
		public int Hard { get { return _hard; } }

		/// <summary>
		/// True when both amounts cover the price.
		/// </summary>
		public bool IsAffordable(int soft, int hard)
		{
			return soft >= _soft && hard >= _hard;
		}
	}
}
