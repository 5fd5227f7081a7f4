using System;

/// <summary>
/// An inspector popup of the types that derive from the one given; it does nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PATypePopup : Attribute
{
	public PATypePopup(Type baseType)
	{
	}
}
