using System;

namespace Data
{
	/// <summary>
	/// The wave option that decides item drops.
	/// </summary>
	[Serializable]
	public class WaveOptionDrop : WaveOption
	{
	}
}
