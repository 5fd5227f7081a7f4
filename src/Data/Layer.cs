/*
 * Generic named group of data objects that also carries an id. A layer counts as usable only when
 * the given layer information lists its id as active.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Layer<T> : AData where T : AData
	{
		[SerializeField] protected string _name = string.Empty;
		[SerializeField] protected T[] _objects = new T[0];

		public string Name { get { return _name; } }
		public T[] Objects { get { return _objects; } }
		public int Count { get { return _objects.Length; } }

		public Layer()
		{
		}

		public Layer(T[] objects)
		{
			_objects = objects;
		}

		/// <summary>
		/// Scans every entry. An entry with a matching id that is inactive does not count, and an
		/// empty list yields false.
		/// </summary>
		public bool IsUsable(LayerInformation information)
		{
			for (int index = 0; index < information.Layers.Length; index++)
			{
				LayerInformation.Information layer = information.Layers[index];

				if (layer.IsActive && layer.Id == _id)
					return true;
			}

			return false;
		}
	}
}
