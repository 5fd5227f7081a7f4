using System;

namespace Data
{
	/// <summary>
	/// A goal of a level.
	/// </summary>
	[Serializable]
	public class Objective : AData
	{
	}
}
