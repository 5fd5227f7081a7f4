/*
 * A layer of WaveObject entries whose constructors pass straight to the base layer.
 */
using System;

namespace Data
{
	[Serializable]
	public class WaveObjectLayer : Layer<WaveObject>
	{
		public WaveObjectLayer() : base()
		{
		}

		public WaveObjectLayer(WaveObject[] objects) : base(objects)
		{
		}
	}
}
