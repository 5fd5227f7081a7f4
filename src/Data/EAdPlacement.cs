namespace Data
{
	/// <summary>
	/// Where an ad shows.
	/// </summary>
	public enum EAdPlacement : byte
	{
		defaultPlacement = 0,
		startup = 1,
		revive = 2,
		energy = 3
	}
}
