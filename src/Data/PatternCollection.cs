using System;

namespace Data
{
	/// <summary>
	/// Patterns that the level generator builds new levels from.
	/// </summary>
	[Serializable]
	public class PatternCollection
	{
	}
}
