/*
 * Serialized placement of one prop: atlas and prop ids, position, rotation, uniform scale,
 * horizontal flip and an order value, all read-only through properties. Scale defaults to 1 and
 * rotation to identity.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Prop : AData
	{
		[SerializeField] private int _atlasId;
		[SerializeField] private bool _flipX;
		[SerializeField] private int _order;
		[SerializeField] private int _propId = -1;
		[SerializeField] private Vector3 _position = Vector3.zero;
		[SerializeField] private Quaternion _rotation = Quaternion.identity;
		[SerializeField] private float _scale = 1F;

		public int AtlasId { get { return _atlasId; } }
		public int PropId { get { return _propId; } }
		public Vector3 Position { get { return _position; } }
		public Quaternion Rotation { get { return _rotation; } }
		public float Scale { get { return _scale; } }
		public bool FlipX { get { return _flipX; } }
		public int Order { get { return _order; } }
	}
}
