/*
 * Bundles the layer switches for a level's waves. One LayerInformation covers the top wave layers,
 * and there is one more for each wave layer's object layers, found by that wave layer's id.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class WaveLayerInformation
	{
		[SerializeField] private LayerInformation _information = new LayerInformation();
		[SerializeField] private LayerInformation[] _objectLayers = new LayerInformation[0];
		
		public LayerInformation Information { get { return _information; } }
		public LayerInformation[] ObjectLayers { get { return _objectLayers; } }

		public LayerInformation.Information GetLayerInformation(int id)
		{
			return _information.GetLayer(id);
		}

		/// <summary>
		/// Returns the first object-layer information with a matching id, or null if none matches.
		/// </summary>
		public LayerInformation GetLayer(int id)
		{
			for (int index = 0; index < _objectLayers.Length; index++)
			{
				if (_objectLayers[index].Id == id)
					return _objectLayers[index];
			}

			return null;
		}
	}
}
