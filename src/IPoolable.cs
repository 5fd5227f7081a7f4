/// <summary>
/// An object that a pool hands out again and again.
/// </summary>
public interface IPoolable
{
	/// <summary>
	/// Called when the pool hands the object out.
	/// </summary>
	void OnPoolUsed();
}
