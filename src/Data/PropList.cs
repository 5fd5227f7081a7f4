/*
 * Collection of prop atlases with lookups by atlas id, by position, and of a prop or its prefab by
 * atlas and prop id. Each lookup returns null at the first miss.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class PropList
	{
		#region Fields
		[SerializeField]
		private PropAtlas[] atlases = new PropAtlas[0];
		#endregion

		#region Properties
		public int Count { get { return atlases.Length; } }
		#endregion

		#region Methods
		public PropAtlas GetAtlas(int atlasId)
		{
			for(int i = 0; i < atlases.Length; i++)
			{
				PropAtlas atlas = atlases[i];
				if(atlas.Id == atlasId)
				{
					return atlas;
				}
			}
			return null;
		}

		public PropAtlas GetAtlasAt(int index)
		{
			// Indices at or past the end give null.
			return index < atlases.Length ? atlases[index] : null;
		}

		public PropAsset Get(int atlasId, int propId)
		{
			PropAtlas atlas = GetAtlas(atlasId);
			return atlas != null ? atlas.Get(propId) : null;
		}

		public GameObject GetPrefab(int atlasId, int propId)
		{
			PropAtlas atlas = GetAtlas(atlasId);
			if(atlas == null)
			{
				return null;
			}

			PropAsset asset = atlas.Get(propId);
			// PrefabIndex indexes the loaded atlas's prefabs, so the result stays null until that
			// atlas has been loaded.
			return asset != null ? atlas.GetPrefab(asset.PrefabIndex) : null;
		}
		#endregion
	}
}
