/*
 * Static helpers that match layers to layer information by id. They provide existence checks, a
 * filter that keeps only layers marked active, and a way to flatten the objects of active layers
 * into one array.
 */
using System.Collections.Generic;

namespace Data
{
	public static class LayerUtility
	{
		public static bool Exists<T>(Layer<T>[] layers, int layerId) where T : AData
		{
			for (int index = 0; index < layers.Length; index++)
			{
				if (layers[index].Id == layerId)
					return true;
			}

			return false;
		}

		public static bool Exists(LayerInformation[] layers, int layerId)
		{
			for (int index = 0; index < layers.Length; index++)
			{
				if (layers[index].Id == layerId)
					return true;
			}

			return false;
		}

		public static Layer<T>[] GetAvailableLayers<T>(Layer<T>[] layers, LayerInformation information) where T : AData
		{
			List<Layer<T>> list = new List<Layer<T>>();
			for (int index = 0; index < layers.Length; index++)
			{
				Layer<T> layer = layers[index];
				if (layer.IsUsable(information))
				{
					list.Add(layer);
				}
			}

			return list.ToArray();
		}

		/// <summary>
		/// Walks the information list rather than the layers, so the result follows the information
		/// order. An active entry whose id has no layer is skipped, and a layer whose id appears
		/// twice as active contributes its objects twice.
		/// </summary>
		public static T[] GetActiveObjects<T>(Layer<T>[] layers, LayerInformation information) where T : AData
		{
			List<T> objects = new List<T>(64);

			for (int index = 0; index < information.Layers.Length; index++)
			{
				LayerInformation.Information information0 = information.Layers[index];
				Layer<T> layer = null;
				if (information0.IsActive && TryGet(layers, information0.Id, out layer))
				{
					objects.AddRange(layer.Objects);
				}
			}

			return objects.ToArray();
		}

		/// <summary>
		/// The first layer with a matching id wins.
		/// </summary>
		private static bool TryGet<T>(Layer<T>[] layers, int layerId, out Layer<T> layer) where T : AData
		{
			for (int index = 0; index < layers.Length; index++)
			{
				layer = layers[index];
				if (layer.Id == layerId)
					return true;
			}

			layer = null;
			return false;
		}
	}
}
