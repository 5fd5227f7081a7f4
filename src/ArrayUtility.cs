using System;

/// <summary>
/// Helpers for the arrays that the inspector holds.
/// </summary>
public static class ArrayUtility
{
	/// <summary>
	/// Inserts the items at the index; what stood from there on moves up behind them.
	/// </summary>
	public static void InsertRange<T>(ref T[] array, T[] items, int index)
	{
		T[] grown = new T[array.Length + items.Length];
		Array.Copy(array, 0, grown, 0, index);
		Array.Copy(items, 0, grown, index, items.Length);
		Array.Copy(array, index, grown, index + items.Length, array.Length - index);
		array = grown;
	}

	public static bool Exists<T>(T[] array, T item)
	{
		return Array.IndexOf(array, item) >= 0;
	}

	public static void Add<T>(ref T[] array, T item)
	{
		Insert(ref array, item, array.Length);
	}

	public static void Insert<T>(ref T[] array, T item, int index)
	{
		T[] grown = new T[array.Length + 1];
		Array.Copy(array, 0, grown, 0, index);
		grown[index] = item;
		Array.Copy(array, index, grown, index + 1, array.Length - index);
		array = grown;
	}

	public static void RemoveAt<T>(ref T[] array, int index)
	{
		T[] shrunk = new T[array.Length - 1];
		Array.Copy(array, 0, shrunk, 0, index);
		Array.Copy(array, index + 1, shrunk, index, shrunk.Length - index);
		array = shrunk;
	}

	public static void Remove<T>(ref T[] array, T item)
	{
		RemoveAt(ref array, Array.IndexOf(array, item));
	}

	public static void Resize<T>(ref T[] array, int length)
	{
		Array.Resize(ref array, length);
	}

	/// <summary>
	/// Shuffles the array in place, the same way for the same seed.
	/// </summary>
	public static void Shuffle<T>(T[] array, int seed)
	{
		System.Random random = new System.Random(seed);
		for (int i = array.Length - 1; i > 0; i--)
		{
			int j = random.Next(i + 1);
			T item = array[i];
			array[i] = array[j];
			array[j] = item;
		}
	}
}
