/*
 * Drop element tied to a consumable. It can fire only when the consumable is unlocked or when the
 * id is -1; after that check, the base distribution rules decide.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class WODElementConsumable : WODElement
	{
		[SerializeField][Header("Consumable Id")] protected int _consumableId = -1;

		public int ConsumableId { get { return _consumableId; } }

		public override bool Evaluate()
		{
			if (!IsUnlocked())
				return false;

			return base.Evaluate();
		}

		private bool IsUnlocked()
		{
			if (_consumableId == -1)
				return true;

			Consumable consumable = DataStorage.Consumables.Get(_consumableId);
			return consumable.IsUnlocked();
		}
	}
}
