/*
 * Holds serialized environment data: a description and an array of prop layers, both exposed
 * read-only. A new instance starts with id -1.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class Environment : AData
	{
		[SerializeField] private string _description = string.Empty;
		[SerializeField] private PropLayer[] _layers = new PropLayer[0];

		public string Description { get { return _description; } }
		public PropLayer[] Layers { get { return _layers; } }

		public Environment() : base()
		{
			_id = -1;
		}
	}
}
