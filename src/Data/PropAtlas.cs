/*
 * Prop atlas record: an asset id, a name and its prop entries, plus the PropAtlasBehaviour held
 * once Load succeeds. Prefab lookups go through that behaviour, so GetPrefab returns null before
 * Load succeeds and after Unload.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class PropAtlas : AData
	{
		#region Fields
		[HeaderAttribute("Asset")]
		[SerializeField]
		private int _assetId = -1;
		[SerializeField]
		private string _name = string.Empty;

		[HeaderAttribute("Assets")]
		[SerializeField]
		private PropAsset[] assets = new PropAsset[0];

		/// <summary>
		/// Private without SerializeField, so it is not serialized; Unity's null comparison also
		/// treats a destroyed component as null.
		/// </summary>
		private PropAtlasBehaviour loadedAtlas = null;
		#endregion

		#region Properties
		public int AssetId { get { return _assetId; } }
		public string Name { get { return _name; } }
		public int Count { get { return assets.Length; } }
		public bool IsLoaded { get { return loadedAtlas != null; } }
		#endregion

		#region Methods
		/// <summary>
		/// Returns the first entry whose Id matches, or null.
		/// </summary>
		public PropAsset Get(int propId)
		{
			for(int i = 0; i < assets.Length; i++)
			{
				PropAsset asset = assets[i];
				if(asset.Id == propId)
				{
					return asset;
				}
			}
			return null;
		}

		public GameObject GetPrefab(int index)
		{
			return loadedAtlas != null ? loadedAtlas.Get(index) : null;
		}

		public void Load()
		{
			if(IsLoaded)
			{
				return;
			}

			// If the loaded object has no PropAtlasBehaviour, loadedAtlas stays null and a later
			// Load tries again.
			Asset asset = DataStorage.Assets.Get(_assetId);
			UnityEngine.Object obj = AssetLoader.Get(asset);

			if(obj != null)
			{
				loadedAtlas = ((GameObject)obj).GetComponent<PropAtlasBehaviour>();
			}
		}

		public void Unload()
		{
			if(!IsLoaded)
			{
				return;
			}

			AssetLoader.Unload(loadedAtlas);
			loadedAtlas = null;
		}
		#endregion
	}
}
