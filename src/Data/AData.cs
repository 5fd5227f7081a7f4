using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// Base of the data objects that are looked up by id.
	/// </summary>
	[Serializable]
	public abstract class AData
	{
		[SerializeField] protected int _id;

		public int Id { get { return _id; } }
	}
}
