/*
 * Holds the configured objectives and finds one by id by scanning them in order, returning null
 * when no id matches.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class ObjectiveList
	{
		[SerializeField] private Objective[] _objectives = new Objective[0];

		public int Count { get { return _objectives.Length; } }

		/// <summary>
		/// The objective with this id, or null.
		/// </summary>
		public Objective Get(int id)
		{
			for (int index = 0; index < _objectives.Length; index++)
			{
				// With duplicate ids, the earliest entry wins.
				if (_objectives[index].Id == id)
					return _objectives[index];
			}

			return null;
		}
	}
}
