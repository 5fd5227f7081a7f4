using System;

namespace Data
{
	/// <summary>
	/// An option that a level's waves run with; it is set up against the waves, after the waves
	/// are ready, and again when they restart.
	/// </summary>
	[Serializable]
	public abstract class WaveOption
	{
		public virtual void Clear()
		{
		}

		public virtual void Setup(WaveLoaded[] waves)
		{
		}

		public virtual void PostSetup(WaveLoaded[] waves)
		{
		}

		public virtual void Restart(WaveLoaded[] waves)
		{
		}
	}
}
