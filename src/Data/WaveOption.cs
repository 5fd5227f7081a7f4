using System;

namespace Data
{
	/// <summary>
	/// An option that a level's waves run with.
	/// </summary>
	[Serializable]
	public abstract class WaveOption
	{
	}
}
