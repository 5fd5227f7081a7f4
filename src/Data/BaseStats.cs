/*
 * Base stat table indexed by EUnitStat, where each Stat keeps its value and whether SetValue
 * changed it. GetValue reads the array and falls back to the global configuration past its end.
 */
using System;
using UnityEngine;

namespace Data
{
	[Serializable]
	public class BaseStats
	{
		#region Types
		[Serializable]
		public class Stat
		{
			#region Fields
			[SerializeField]
			private bool		_isModified = false;

			[SerializeField]
			private float		_value = 1.0f;
			#endregion


			#region Constructors
			public Stat()
			{
			}

			public Stat(float value)
			{
				_value = value;
			}
			#endregion


			#region Properties
			public bool IsModified { get { return _isModified; } }
			public float Value { get { return _value; } }
			#endregion


			#region Methods
			public void SetValue(float value)
			{
				// Once set, IsModified stays true; nothing here clears it.
				_isModified = true;
				_value = value;
			}
			#endregion
		}
		#endregion


		#region Fields
		[SerializeField]
		private Stat[]	_values = new Stat[0];
		#endregion


		#region Properties
		public Stat[] Values { get { return _values; } }
		public int Count { get { return _values.Length; } }
		#endregion


		#region Methods
		public float GetValue(EUnitStat stat)
		{
			return GetValue((int)stat);
		}

		public float GetValue(int index)
		{
			// With three entries, index 2 returns _values[2].Value and index 5 asks
			// DataStorage.Configuration; an empty array always defers.
			if(_values.Length <= index)
			{
				return DataStorage.Configuration.GetBaseStatValue((EUnitStat)index);
			}
			return _values[index].Value;
		}
		#endregion
	}
}
