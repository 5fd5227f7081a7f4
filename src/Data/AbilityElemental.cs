/*
 * Element settings for an ability: an element value, an effect and an immunity flag, with HasValue
 * testing the element bit by bit.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class AbilityElemental : Ability
	{
		#region Fields
		[HeaderAttribute("Elemental")]
		[SerializeField]
		protected EElementType	_elementType = default(EElementType);

		[SerializeField]
		protected EEffectType	_effect = default(EEffectType);

		[SerializeField]
		protected bool			_isImmune = default(bool);
		#endregion


		#region Constructors
		public AbilityElemental() : base()
		{
			_componentName = "AbilityControlElemental";
		}
		#endregion


		#region Properties
		public EElementType ElementType { get { return _elementType; } }
		public EEffectType Effect { get { return _effect; } }
		public bool IsImmune { get { return _isImmune; } }
		#endregion


		#region Methods
		/// <summary>
		/// True when type and the stored element share a set bit: with stored bits 0101, passing
		/// 0100 gives true and 0010 gives false; zero always gives false.
		/// </summary>
		public bool HasValue(EElementType type)
		{
			return (type & _elementType) != 0;
		}
		#endregion
	}
}
