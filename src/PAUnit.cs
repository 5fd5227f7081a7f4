using System;

/// <summary>
/// An inspector hint for the editor; it does nothing at run time.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class PAUnit : Attribute
{
}
