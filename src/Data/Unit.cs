using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// A unit that waves spawn, or the player: its icon and its control behaviour.
	/// </summary>
	[Serializable]
	public class Unit : AData
	{
		[SerializeField] private string _iconName = string.Empty;
		[SerializeField] private ControlBehaviour _behaviour = new ControlBehaviour();

		public string IconName { get { return _iconName; } }
		public ControlBehaviour Behaviour { get { return _behaviour; } }
	}
}
