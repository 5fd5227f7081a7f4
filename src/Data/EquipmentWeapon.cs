/*
 * Adds weapon values to equipment data: effect scale, damage, speed and size (each defaulting to
 * 1), plus a flag, on by default, that allows unit abilities. All fields are serialized and
 * exposed read-only.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class EquipmentWeapon : Equipment
	{
		[Header("Effect Scale")]
		[SerializeField] protected float _effectScale = 1F;

		[Header("Values")]
		[SerializeField] protected int _damage = 1;
		[SerializeField] protected float _speed = 1F;
		[SerializeField] protected float _size = 1F;

		[Header("Unit Abilities")]
		[SerializeField] protected bool _allowUnitAbilities = true;

		public float EffectScale { get { return _effectScale; } }
		public int Damage { get { return _damage; } }
		public float Speed { get { return _speed; } }
		public float Size { get { return _size; } }
		public bool AllowUnitAbilities { get { return _allowUnitAbilities; } }
	}
}
