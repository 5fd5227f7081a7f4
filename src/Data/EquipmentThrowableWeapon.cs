/*
 * Extends weapon data with settings for a thrown weapon: whether it returns to the thrower, an
 * optional effect asset id, the snap distance to the sender, the throw distance and the rotation
 * speed. All of these are serialized fields that are read-only through properties.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class EquipmentThrowableWeapon : EquipmentWeapon
	{
		[SerializeField] protected bool _returnToSender = false;

		[Header("Effect")]
		[PAAsset][SerializeField] protected bool _hasEffect = false;
		[SerializeField] protected int _effectAssetId;

		[Header("Throwable")]
		[SerializeField] protected float _snapDistanceToSender = 0.3F;
		[SerializeField] protected float _throwDistance = 30F;
		[SerializeField] protected float _rotationSpeed = 1080F;

		public float SnapDistanceToSender { get { return _snapDistanceToSender; } }
		public float ThrowDistance { get { return _throwDistance; } }
		public bool ReturnToSender { get { return _returnToSender; } }
		public float RotationSpeed { get { return _rotationSpeed; } }
		public bool HasEffect { get { return _hasEffect; } }
		public int EffectAssetId { get { return _effectAssetId; } }
	}
}
