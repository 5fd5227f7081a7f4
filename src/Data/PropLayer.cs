/*
 * A layer of Prop objects that adds no members of its own.
 */
using System;

namespace Data
{
	[Serializable]
	public class PropLayer : Layer<Prop>
	{
	}
}
