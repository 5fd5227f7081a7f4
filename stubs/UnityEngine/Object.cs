// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour):
// written from what the game's scripts call, not from Unity's source.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Imitates Unity's object model: destroyed objects compare equal to null, each GameObject
	/// keeps its transform first in its component list and registers with EngineLoop, lookups walk
	/// that list and the transform's children, and message methods and coroutines are found by
	/// reflection through Messages and run on Coroutine objects.
	/// </summary>
	public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSave = 52, HideAndDontSave = 61 }

	/// <summary>
	/// Base of every engine object. A destroyed object compares equal to null.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		internal bool keepOnLoad;
		private string objectName = string.Empty;

		public virtual string name { get { return objectName; } set { objectName = value; } }
		public HideFlags hideFlags { get; set; }

		public static implicit operator bool(Object obj) { return !IsNull(obj); }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }
		/// <summary>
		/// Returns only the bare name, unlike Unity, whose ToString appends the object's type in
		/// parentheses after the name.
		/// </summary>
		public override string ToString() { return name; }
		private static bool IsNull(Object obj) { return ReferenceEquals(obj, null) || obj.destroyed; }

		public static void Destroy(Object obj) { Destroy(obj, 0F); }
		public static void Destroy(Object obj, float delay)
		{
			if (obj) EngineLoop.QueueDestroy(obj, Time.time + delay);
		}
		public static void DestroyImmediate(Object obj) { if (obj) EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object obj in FindObjectsOfType(type)) return obj;
			return null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return Array.ConvertAll(FindObjectsOfType(typeof(T)), o => (T)o); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in EngineLoop.Objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.components)
					if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
			}
			return found.ToArray();
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent); }
		/// <summary>
		/// worldPositionStays is ignored in this stub, so the clone is parented exactly as the
		/// two-argument overload does; Unity uses the flag to choose between keeping the clone's
		/// world position and rotation and keeping its local ones under the new parent.
		/// </summary>
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			T clone = (T)Cloner.Clone(original, null);
			Transform t = (clone as GameObject)?.transform ?? (clone as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}
		public static Object Instantiate(Object original) { return Cloner.Clone(original, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Instantiate<Object>(original, position, rotation); }
	}

	/// <summary>
	/// An object in the scene: a transform, components and an active flag.
	/// </summary>
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;
		private Transform objectTransform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			bool rect = Array.Exists(types, t => typeof(RectTransform).IsAssignableFrom(t));
			objectTransform = rect ? new RectTransform() : new Transform();
			objectTransform.Attach(this);
			components.Add(objectTransform);
			EngineLoop.Register(this);
			foreach (Type t in types)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return objectTransform; } }
		public GameObject gameObject { get { return this; } }
		public int layer { get; set; }
		public string tag { get; set; } = "Untagged";
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (objectTransform.parent == null || objectTransform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			List<GameObject> before = EngineLoop.ActiveSubtree(this);
			active = value;
			EngineLoop.ApplyActivation(this, before);
		}

		internal void SetActiveQuietly(bool value) { active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(objectTransform is RectTransform)) ReplaceTransform(new RectTransform());
				return objectTransform;
			}
			Component component = (Component)Activator.CreateInstance(type, true);
			component.Attach(this);
			components.Add(component);
			foreach (RequireComponent require in type.GetCustomAttributes<RequireComponent>(true))
				foreach (Type needed in require.Types)
					if (needed != null && GetComponent(needed) == null) AddComponent(needed);
			if (activeInHierarchy) EngineLoop.Activate(component);
			return component;
		}

		private void ReplaceTransform(Transform replacement)
		{
			Transform old = objectTransform;
			replacement.Attach(this);
			replacement.CopyFrom(old);
			components[components.IndexOf(old)] = replacement;
			objectTransform = replacement;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(this, false, true); }
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = Collect<T>(this, true, includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return Collect<T>(this, true, false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(this, true, includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> list = new List<Component>();
			Walk(this, true, includeInactive, c => { if (type.IsInstanceOfType(c)) list.Add(c); });
			return list.ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = objectTransform; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				T found = t.gameObject.GetComponent<T>();
				if (found != null) return found;
			}
			return default(T);
		}

		internal static T[] Collect<T>(GameObject root, bool children, bool includeInactive)
		{
			List<T> list = new List<T>();
			Walk(root, children, includeInactive, c => { if (c is T t) list.Add(t); });
			return list.ToArray();
		}

		private static void Walk(GameObject go, bool children, bool includeInactive, Action<Component> visit)
		{
			if (go.destroyed || (!includeInactive && children && !go.activeInHierarchy)) return;
			foreach (Component c in go.components.ToArray())
				if (!c.destroyed) visit(c);
			if (!children) return;
			foreach (Transform child in go.transform.Children) Walk(child.gameObject, true, includeInactive, visit);
		}
	}

	/// <summary>
	/// A part of a GameObject.
	/// </summary>
	public class Component : Object
	{
		private GameObject owner;
		internal bool awoken;

		internal void Attach(GameObject go) { owner = go; }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner != null ? owner.name : base.name; } set { if (owner != null) owner.name = value; else base.name = value; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }

		public T GetComponent<T>() { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public T[] GetComponents<T>() { return owner.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return owner.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return owner.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return owner.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) { return owner.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return owner.GetComponentInParent<T>(); }
	}

	/// <summary>
	/// A component that can be enabled and disabled.
	/// </summary>
	public class Behaviour : Component
	{
		private bool isEnabled = true;
		internal bool live;
		internal bool started;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				if (awoken && gameObject.activeInHierarchy)
				{
					if (value) EngineLoop.Enable(this); else EngineLoop.Disable(this);
				}
			}
		}

		internal void SetEnabledQuietly(bool value) { isEnabled = value; }

		public bool isActiveAndEnabled { get { return isEnabled && gameObject != null && gameObject.activeInHierarchy; } }
	}

	/// <summary>
	/// Base of the game's scripts: message methods are found by name and called by the frame driver.
	/// </summary>
	public class MonoBehaviour : Behaviour
	{
		internal readonly List<Coroutine> coroutines = new List<Coroutine>();

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) return null;
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine coroutine = new Coroutine(this, routine);
			coroutines.Add(coroutine);
			coroutine.Step();
			return coroutine;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo method = Messages.Find(GetType(), methodName);
			return method == null ? null : StartCoroutine((IEnumerator)method.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine coroutine) { if (coroutine != null) coroutine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.Runs(routine)) c.Stop(); }
		public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.MethodName == methodName) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

		/// <summary>
		/// The delayed call runs as a coroutine of this behaviour, so StopAllCoroutines also
		/// cancels a pending Invoke here, unlike Unity, where only CancelInvoke cancels invokes.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(InvokeLater(methodName, time)); }
		private IEnumerator InvokeLater(string methodName, float time)
		{
			yield return new WaitForSeconds(time);
			Messages.Send(this, methodName);
		}
	}

	/// <summary>
	/// Finds and calls message methods (Awake, Start, Update, ...) by name, whatever their access.
	/// </summary>
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

		public static MethodInfo Find(Type type, string name)
		{
			if (cache.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsAbstract) { found = m; break; }
				if (found != null) break;
			}
			cache[(type, name)] = found;
			return found;
		}

		public static string RoutineName(IEnumerator routine)
		{
			string typeName = routine.GetType().Name;
			int end = typeName.IndexOf('>');
			return typeName.StartsWith("<") && end > 0 ? typeName.Substring(1, end - 1) : typeName;
		}

		public static bool Has(Component c, string name) { return c is MonoBehaviour && Find(c.GetType(), name) != null; }

		public static void Send(Component c, string name, object argument = null)
		{
			if (!(c is MonoBehaviour)) return;
			MethodInfo m = Find(c.GetType(), name);
			if (m == null) return;
			try
			{
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { argument } : null);
				if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
