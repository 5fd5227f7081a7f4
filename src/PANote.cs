using System;

/// <summary>
/// An inspector note for the editor; it does nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PANote : Attribute
{
	public PANote(string note, bool isWarning)
	{
	}
}
