/*
 * Loads JSON text assets from Resources under "Data/" and deserializes them with FFJson. Each
 * loader builds a path, loads the TextAsset, deserializes its text and then unloads it; a missing
 * asset yields default(T), which is null for classes. Paths come from the type name, a given file
 * name, or the type name plus a numeric id.
 */
using UnityEngine;

namespace Data
{
	public static class Storage
	{
		#region Constants
		private const string		dataPath = "Data/";
		private const string		extension = ".txt";
		#endregion


		#region Methods
		public static T Get<T>() where T : new()
		{
			string	fullPath = GetPath<T>();
			TextAsset	asset = Resources.Load<TextAsset>(fullPath);

			T		data = default(T);
			if(asset != null)
			{
				data = FFJson.Json.Deserialize<T>(asset.text);
				// The text has already been deserialized into data, so the asset can be released
				// at once.
				Resources.UnloadAsset(asset);
			}
			return data;
		}

		public static T Get<T>(string filename) where T : new()
		{
			string		fullPath = GetPath<T>(filename);
			TextAsset	asset = Resources.Load<TextAsset>(fullPath);

			T		data = default(T);
			if(asset != null)
			{
				data = FFJson.Json.Deserialize<T>(asset.text);
				Resources.UnloadAsset(asset);
			}

			return data;
		}

		/// <summary>
		/// For a type named Foo and id 3, the path is "Data/Foo/Foo3".
		/// </summary>
		public static T Get<T>(int id) where T : new()
		{
			// Passes false to override the overload's true default, since Resources paths carry no
			// extension.
			string		fullPath = GetPath<T>(id, false);
			TextAsset	asset = Resources.Load<TextAsset>(fullPath);

			T		data = default(T);
			if(asset != null)
			{
				data = FFJson.Json.Deserialize<T>(asset.text);
				Resources.UnloadAsset(asset);
			}

			return data;
		}

		public static T[] GetAll<T>() where T : new()
		{
			string			fullPath = GetPath<T>();
			// Loads every TextAsset Resources finds at "Data/" plus the type name; the result has
			// one element per asset and is empty when none match.
			TextAsset[]		assets = Resources.LoadAll<TextAsset>(fullPath);

			T[] data = new T[assets.Length];
			for(int i = 0; i < assets.Length; i++)
			{
				data[i] = FFJson.Json.Deserialize<T>(assets[i].text);
				Resources.UnloadAsset(assets[i]);
			}
			return data;
		}

		private static string GetPath<T>(bool includeExtension = false)
		{
			return GetPath<T>(typeof(T).Name, includeExtension);
		}

		private static string GetPath<T>(string filename, bool includeExtension = false)
		{
			string path = dataPath + filename;
			if(includeExtension)
			{
				path += extension;
			}
			return path;
		}

		private static string GetPath<T>(int id, bool includeExtension = true)
		{
			string type = typeof(T).Name;

			string path = dataPath + type + '/' + type + id.ToString();
			if(includeExtension)
			{
				path += extension;
			}
			return path;
		}
		#endregion
	}
}
