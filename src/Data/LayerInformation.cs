/*
 * Holds per-layer on/off switches. Each nested Information entry carries a layer id and an active
 * flag, and the outer record keeps an array of these entries.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class LayerInformation : AData
	{
		[Serializable]
		public class Information : AData
		{
			[SerializeField] private bool _active;

			public bool IsActive { get { return _active; } set { _active = value; } }

			public Information() : base()
			{
			}
		}

		[SerializeField] private Information[] _layers = new Information[0];

		public Information[] Layers { get { return _layers; } }

		/// <summary>
		/// Returns the first entry whose id matches, or null if none does.
		/// </summary>
		public Information GetLayer(int layerId)
		{
			for (int index = 0; index < _layers.Length; index++)
			{
				if (_layers[index].Id == layerId)
					return _layers[index];
			}

			return null;
		}

		public void SetLayers(Information[] layers)
		{
			_layers = layers;
		}
	}
}
