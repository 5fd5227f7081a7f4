// Stand-in for Unity's runtime services: Debug, Application, Screen, SystemInfo, Resources,
// PlayerPrefs, LayerMask, the inspector attributes and the scene manager. Fixed, plain values;
// nothing here talks to a device.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Debug
	{
		/// <summary>
		/// A development build; false as in a release build unless the host or a test sets it.
		/// </summary>
		public static bool isDebugBuild { get; set; }

		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogException(Exception exception) { Console.Error.WriteLine(exception); }
	}

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }
	public enum SystemLanguage { English = 10, French = 14, German = 15, Spanish = 34, Dutch = 9, Italian = 21, Unknown = 42 }

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		public static string persistentDataPath { get { return AppContext.BaseDirectory; } }
		public static string loadedLevelName { get { return SceneManagement.SceneManager.GetActiveScene().name; } }
		public static bool HasProLicense() { return true; }
		public static void Quit() { EngineLoop.SendApplicationQuit(); PlayerPrefs.Save(); }
	}

	public static class Screen
	{
		public static int width { get; set; } = 1280;
		public static int height { get; set; } = 720;
	}

	/// <summary>
	/// The pointer: its position and its button, which the host or a test sets with SetPointer. A
	/// press or a release is seen in the first frame after it.
	/// </summary>
	public static class Input
	{
		private static bool held, heldBefore;

		public static Vector3 mousePosition { get; private set; }

		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !heldBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && heldBefore; }

		/// <summary>
		/// Host-facing: the button held or not, at this screen position.
		/// </summary>
		public static void SetPointer(bool down, Vector3 position)
		{
			held = down;
			mousePosition = position;
		}

		internal static void EndFrame() { heldBefore = held; }
		internal static void Reset() { held = heldBefore = false; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return true; } }
	}

	public static class LayerMask
	{
		private static readonly string[] builtIn = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

		/// <summary>
		/// The built-in layers only; a name the project would define gives -1, as Unity does for an
		/// undefined layer.
		/// </summary>
		public static int NameToLayer(string layerName) { return Array.IndexOf(builtIn, layerName); }
	}

	public class TextAsset : Object
	{
		public TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public class Texture : Object
	{
		public int width { get; set; } = 1;
		public int height { get; set; } = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public void Apply() { }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	/// <summary>
	/// Reads the Resources folder beside the built game library: a text file gives a TextAsset,
	/// an image a Texture2D (or a Sprite when one is asked for). The host hands in the objects that
	/// are not files (prefabs) with Add.
	/// </summary>
	public static class Resources
	{
		private static readonly Dictionary<string, Object> added = new Dictionary<string, Object>();
		private static readonly string[] textExtensions = { ".txt", ".json", ".bytes", ".xml", ".csv" };
		private static readonly string[] imageExtensions = { ".png", ".jpg" };

		public static string Folder { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

		/// <summary>
		/// Host-facing: hands an object to Resources under a path, as a prefab in the folder would be.
		/// A GameObject leaves the scene and becomes an active asset that only Instantiate copies; build
		/// it inactive so that none of its scripts wake first.
		/// </summary>
		public static void Add(string path, Object obj)
		{
			if (obj is GameObject go) EngineLoop.MakeAsset(go);
			added[path] = obj;
		}

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			if (added.TryGetValue(path, out Object obj) && obj && type.IsInstanceOfType(obj)) return obj;
			string file = FindFile(path);
			return file == null ? null : FromFile(file, type);
		}

		public static T[] LoadAll<T>(string folder) where T : Object
		{
			List<T> list = new List<T>();
			string dir = Path.Combine(Folder, folder);
			if (Directory.Exists(dir))
			{
				string[] files = Directory.GetFiles(dir, "*", SearchOption.AllDirectories);
				Array.Sort(files, StringComparer.Ordinal);
				foreach (string file in files)
					if (FromFile(file, typeof(T)) is T t) list.Add(t);
			}
			foreach (KeyValuePair<string, Object> pair in added)
				if (pair.Key.StartsWith(folder + "/") && pair.Value is T t) list.Add(t);
			return list.ToArray();
		}

		public static ResourceRequest LoadAsync(string path) { return LoadAsync(path, typeof(Object)); }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return LoadAsync(path, typeof(T)); }
		public static ResourceRequest LoadAsync(string path, Type type) { return new ResourceRequest { asset = Load(path, type) }; }

		public static void UnloadAsset(Object asset) { }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }

		private static string FindFile(string path)
		{
			string dir = Path.GetDirectoryName(Path.Combine(Folder, path));
			if (!Directory.Exists(dir)) return null;
			string name = Path.GetFileName(path);
			foreach (string file in Directory.GetFiles(dir))
				if (Path.GetFileNameWithoutExtension(file) == name) return file;
			return null;
		}

		private static Object FromFile(string file, Type type)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			Object obj = null;
			if (Array.IndexOf(textExtensions, ext) >= 0) obj = new TextAsset(File.ReadAllText(file));
			else if (Array.IndexOf(imageExtensions, ext) >= 0)
			{
				Texture2D texture = new Texture2D(1, 1);
				obj = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, 1, 1), new Vector2(0.5F, 0.5F)) : (Object)texture;
			}
			if (obj == null || !type.IsInstanceOfType(obj)) return null;
			obj.name = Path.GetFileNameWithoutExtension(file);
			return obj;
		}
	}

	/// <summary>
	/// Saved settings, held in memory and written to a file beside the built library on Save and
	/// when the application quits.
	/// </summary>
	public static class PlayerPrefs
	{
		private static Dictionary<string, string> values;

		public static string FilePath { get { return Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int tab = line.IndexOf('\t');
						if (tab > 0) values[Unescape(line.Substring(0, tab))] = Unescape(line.Substring(tab + 1));
					}
				return values;
			}
		}

		public static void DeleteAll() { Values.Clear(); }

		public static void SetInt(string key, int value) { Set(key, "i" + value.ToString(CultureInfo.InvariantCulture)); }

		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith("i") ? int.Parse(v.Substring(1), CultureInfo.InvariantCulture) : defaultValue;
		}

		public static void SetString(string key, string value) { Set(key, "s" + value); }

		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out string v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		}

		public static void Save()
		{
			StringBuilder builder = new StringBuilder();
			foreach (KeyValuePair<string, string> pair in Values) builder.Append(Escape(pair.Key)).Append('\t').Append(Escape(pair.Value)).Append('\n');
			File.WriteAllText(FilePath, builder.ToString());
		}

		private static void Set(string key, string value) { Values[key] = value; }
		private static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n"); }
		private static string Unescape(string s)
		{
			StringBuilder builder = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] == '\\' && i + 1 < s.Length)
				{
					char next = s[++i];
					builder.Append(next == 't' ? '\t' : next == 'n' ? '\n' : next);
				}
				else builder.Append(s[i]);
			}
			return builder.ToString();
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : Attribute { public SpaceAttribute() { } public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Field)] public sealed class TextAreaAttribute : Attribute { public TextAreaAttribute() { } public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
	public sealed class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { Types = new[] { type }; }
		public RequireComponent(Type type, Type type2) { Types = new[] { type, type2 }; }
		public Type[] Types { get; }
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public sealed class FormerlySerializedAs : Attribute
	{
		public FormerlySerializedAs(string oldName) { this.oldName = oldName; }
		public string oldName { get; }
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single = 0, Additive = 1 }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	/// <summary>
	/// Loads a scene by name at the start of the next frame: every object that was not kept with
	/// DontDestroyOnLoad is destroyed, and sceneLoaded lets the host build the new scene's objects.
	/// </summary>
	public static class SceneManager
	{
		private static Scene active = new Scene { name = string.Empty };
		private static readonly List<(string name, AsyncOperation operation)> pending = new List<(string, AsyncOperation)>();

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return active; }

		public static void LoadScene(string sceneName) { LoadSceneAsync(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation operation = new AsyncOperation { isDone = false };
			pending.Add((sceneName, operation));
			return operation;
		}

		internal static void ClearPending() { pending.Clear(); }

		internal static void ProcessPending()
		{
			while (pending.Count > 0)
			{
				(string name, AsyncOperation operation) = pending[0];
				pending.RemoveAt(0);
				foreach (GameObject go in EngineLoop.Objects)
					if (go.transform.parent == null && !go.keepOnLoad) EngineLoop.DestroyNow(go);
				active = new Scene { name = name };
				operation.isDone = true;
				sceneLoaded?.Invoke(active, LoadSceneMode.Single);
			}
		}
	}
}

namespace UnityEngine
{
	/// <summary>
	/// A download; the stand-in reads a local file at once and calls no address.
	/// </summary>
	public class WWW
	{
		public WWW(string url)
		{
			this.url = url;
			if (File.Exists(url)) bytes = File.ReadAllBytes(url);
		}

		public string url { get; }
		public bool isDone { get { return true; } }
		public byte[] bytes { get; }
		public string text { get { return bytes != null ? Encoding.UTF8.GetString(bytes) : string.Empty; } }
	}
}
