using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An item the player buys and uses in a level.
	/// </summary>
	[Serializable]
	public class Consumable : AData
	{
		[PALocalization][SerializeField] private string _name = string.Empty;

		public string Name { get { return _name; } }
	}
}
