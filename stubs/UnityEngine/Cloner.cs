// Stand-in for Unity's Instantiate: copies an object tree with its components' serialized fields,
// pointing references inside the tree at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		/// <summary>
		/// Always centred on the origin at 100 pixels per unit, unlike Unity, whose Sprite.bounds
		/// follows the sprite's pivot and its own pixelsPerUnit.
		/// </summary>
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100F, rect.height / 100F, 0)); } }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect, pivot = pivot };
		}
		/// <summary>
		/// The pixelsPerUnit argument is ignored here, so bounds stays at 100 pixels per unit;
		/// Unity's Sprite.Create sizes the sprite by it.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) { return Create(texture, rect, pivot); }
	}

	/// <summary>
	/// A set of sprites looked up by name.
	/// </summary>
	public class SpriteAtlas : Object
	{
		public Sprite[] sprites = new Sprite[0];

		public Sprite GetSprite(string name)
		{
			// Hands back the stored sprite itself; Unity's SpriteAtlas.GetSprite returns a clone
			// of the matching sprite.
			foreach (Sprite sprite in sprites) if (sprite.name == name) return sprite;
			return null;
		}
	}

	internal static class Cloner
	{
		public static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			// Any other Object, such as a ScriptableObject, comes back as the same instance here;
			// Unity's Instantiate copies it.
			if (source == null) return original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			List<GameObject> before = new List<GameObject>();
			copy.transform.SetParent(parent, false);
			EngineLoop.ApplyActivation(copy, before);
			return map[original];
		}

		private static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			copy.SetActiveQuietly(source.activeSelf);
			copy.layer = source.layer;
			copy.tag = source.tag;
			map[source] = copy;
			map[source.transform] = copy.transform;
			CopyTransform(source.transform, copy.transform);
			foreach (Component c in source.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component added = (Component)Activator.CreateInstance(c.GetType(), true);
				added.Attach(copy);
				copy.components.Add(added);
				map[c] = added;
			}
			foreach (Transform child in source.transform.Children)
			{
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParentQuietly(copy.transform);
			}
			return copy;
		}

		private static void CopyTransform(Transform from, Transform to)
		{
			to.localPosition = from.localPosition;
			to.localRotation = from.localRotation;
			to.localScale = from.localScale;
			if (from is RectTransform a && to is RectTransform b)
			{
				// Only sizeDelta and pivot follow the local position, rotation and scale; Unity's
				// copy keeps every RectTransform setting, anchors included.
				b.sizeDelta = a.sizeDelta; b.pivot = a.pivot;
			}
		}

		private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour fb) ((Behaviour)to).SetEnabledQuietly(fb.enabled);
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f) || t.Assembly == typeof(Object).Assembly) f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		private static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), false);
		}

		private static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum) return value;
			if (value is Object obj) return map.TryGetValue(obj, out Object mapped) ? mapped : obj;
			if (depth > 8 || value is Delegate) return value;
			// Listeners added at run time are not copied, as in Unity: the copy's event starts empty.
			if (value is Events.UnityEvent || value.GetType().BaseType is Type b && b.IsGenericType && b.GetGenericTypeDefinition() == typeof(Events.UnityEvent<>))
				return Activator.CreateInstance(value.GetType());
			if (value is Array array)
			{
				Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			Type type = value.GetType();
			if (value is IList list && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list) copy.Add(CopyValue(item, map, depth + 1));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType || (type.IsValueType && !type.IsPrimitive))
			{
				if (!type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return value;
				object copy = type.IsValueType ? value : Activator.CreateInstance(type, true);
				for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsInitOnly && !f.IsLiteral) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
