/*
 * Drop settings: a list of asset ids, a drop mode, and a condition with a condition chance and a
 * drop chance, all exposed read-only.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityDrop : Ability
	{
		#region Types
		public enum EDrop : byte
		{
			All,
			OneRandom,
			AllRandom,
		}

		public enum ECondition : byte
		{
			Chance,
			Always
		}
		#endregion


		#region Fields
		/// <summary>
		/// Has no initializer, so a new instance starts at the first member, All.
		/// </summary>
		[HeaderAttribute("Items")]
		[SerializeField]
		private EDrop 		_drop;

		[HeaderAttribute("Condition")]
		[SerializeField]
		private ECondition	_condition = ECondition.Always;
		
		/// <summary>
		/// The Range attribute limits inspector edits of both chances to 0..1; each defaults to 1.
		/// </summary>
		[Range(0.0f, 1.0f)]
		[SerializeField]
		private float			_conditionChance = 1;

		[Range(0.0f, 1.0f)]
		[SerializeField]
		private float	_dropChance = 1;

		[SerializeField]
		private int[]		_assetIds = new int[1];
		#endregion


		#region Constructors
		public AbilityDrop() : base()
		{
			_componentName = "AbilityControlDrop";
		}
		#endregion


		#region Properties
		public ECondition Condition { get { return _condition; } }
		public float ConditionChance { get { return _conditionChance; } }

		public EDrop Drop { get { return _drop; } }
		public float DropChance { get { return _dropChance; } }
		public int[] AssetIds { get { return _assetIds; } }
		#endregion
	}
}
