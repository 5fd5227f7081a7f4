using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the tests share: a clean scene and saved settings, and serialized fields set the way
/// Unity's loader sets them.
/// </summary>
public static class Scene
{
	public static void Clear()
	{
		EngineLoop.Reset();
		PlayerPrefs.DeleteAll();
	}

	public static T Set<T>(T target, string field, object value)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null)
			{
				f.SetValue(target, value);
				return target;
			}
		}
		throw new ArgumentException(field);
	}

	public static object Get(object target, string field)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly | BindingFlags.Static);
			if (f != null) return f.GetValue(target);
		}
		throw new ArgumentException(field);
	}
}
