using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A prop of an atlas: its id and the index of its prefab in the atlas behaviour.
	/// </summary>
	[Serializable]
	public class PropAsset : AData
	{
		[SerializeField] private int _prefabIndex;

		public int PrefabIndex { get { return _prefabIndex; } }
	}
}
