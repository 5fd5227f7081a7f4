using System;

namespace Data
{
	/// <summary>
	/// The contents of a daily reward or a gift.
	/// </summary>
	[Serializable]
	public class DailyProduct
	{
	}
}
