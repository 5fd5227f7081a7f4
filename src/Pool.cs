using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of units, each keyed by 1024 plus its unit's id: a pool holds copies of its template,
/// hands out one that is free (making another when none is) and takes them all back.
/// </summary>
public static class Pool
{
	private class Entry
	{
		public UnitController template;
		public readonly List<UnitController> items = new List<UnitController>();
	}

	private static readonly Dictionary<int, Entry> pools = new Dictionary<int, Entry>();

	/// <summary>
	/// Makes count copies of the template, hidden until they are handed out.
	/// </summary>
	public static void Create(UnitController template, int count)
	{
		Entry entry = new Entry { template = template };
		for (int i = 0; i < count; i++)
		{
			entry.items.Add(Copy(template));
		}
		pools[1024 + template.Unit.Id] = entry;
	}

	/// <summary>
	/// A free copy of the pool, shown and told that it is used.
	/// </summary>
	public static IPoolable Get(int key)
	{
		Entry entry = pools[key];
		entry.items.RemoveAll(item => item == null);
		UnitController free = entry.items.Find(item => !item.gameObject.activeSelf);
		if (free == null)
		{
			free = Copy(entry.template);
			entry.items.Add(free);
		}
		free.gameObject.SetActive(true);
		return free;
	}

	/// <summary>
	/// Takes back every copy in use, of every pool; on a restart of the level too.
	/// </summary>
	public static void ReturnAll(bool isRestart)
	{
		foreach (Entry entry in pools.Values)
		{
			foreach (UnitController item in entry.items)
			{
				if (item != null && item.gameObject.activeSelf)
				{
					item.Return();
				}
			}
		}
	}

	public static void Destroy(int key)
	{
		Entry entry;
		if (pools.TryGetValue(key, out entry))
		{
			foreach (UnitController item in entry.items)
			{
				if (item != null)
				{
					Object.Destroy(item.gameObject);
				}
			}
			pools.Remove(key);
		}
	}

	private static UnitController Copy(UnitController template)
	{
		UnitController copy = Object.Instantiate(template, template.transform.parent);
		copy.gameObject.SetActive(false);
		return copy;
	}
}
