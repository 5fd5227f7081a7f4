using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// An objective of a level: which objective, and the value to reach.
	/// </summary>
	[Serializable]
	public class ObjectiveInfo : AData
	{
		[SerializeField] private float _value;

		public float Value { get { return _value; } }
	}
}
