using System;

/// <summary>
/// The elements of units and powers, as bit flags: a unit may hold several.
/// </summary>
[Flags]
public enum EElementType : byte
{
	None = 0,
	Fire = 1,
	Ice = 2,
	Lightning = 4,
	Nature = 8,
	Death = 16
}
