using System;

/// <summary>
/// Helpers for the arrays that the inspector holds.
/// </summary>
public static class ArrayUtility
{
	/// <summary>
	/// Copies the items into the array from the index on, over what stands there; the array grows
	/// when they run past its end.
	/// </summary>
	public static void InsertRange<T>(ref T[] array, T[] items, int index)
	{
		if (index + items.Length > array.Length)
		{
			Array.Resize(ref array, index + items.Length);
		}
		Array.Copy(items, 0, array, index, items.Length);
	}

	public static bool Exists<T>(T[] array, T item)
	{
		return Array.IndexOf(array, item) >= 0;
	}
}
