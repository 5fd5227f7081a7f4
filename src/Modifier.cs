/// <summary>
/// A change applied to a unit value.
/// </summary>
public class Modifier
{
	/// <summary>
	/// How the change combines with the value; the data names it by number.
	/// </summary>
	public enum ModType : byte
	{
	}
}
