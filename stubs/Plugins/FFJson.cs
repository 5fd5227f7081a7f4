// Replacement for the FFJson JSON library: Json.Deserialize hands on to Newtonsoft.Json, reading the
// fields that Unity would serialize (public ones and private ones marked [SerializeField]). Where a
// field holds a base type, the data names the subclass with "$type" (the type's full name).
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace FFJson
{
	public static class Json
	{
		private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
		{
			ContractResolver = new UnityFieldResolver(),
			TypeNameHandling = TypeNameHandling.Auto,
			SerializationBinder = new TypeByNameBinder(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
			MissingMemberHandling = MissingMemberHandling.Ignore
		};

		public static T Deserialize<T>(string json)
		{
			return JsonConvert.DeserializeObject<T>(json, settings);
		}

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, settings);
		}

		/// <summary>
		/// Unity's rule: public fields and [SerializeField] private fields, base classes included;
		/// properties are not serialized.
		/// </summary>
		private class UnityFieldResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				for (Type t = objectType; t != null && t != typeof(object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsNotSerialized && !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
							members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty property = base.CreateProperty(member, memberSerialization);
				property.Readable = true;
				property.Writable = true;
				return property;
			}
		}

		/// <summary>
		/// Finds a "$type" name among the loaded assemblies, whatever assembly the data names.
		/// </summary>
		private class TypeByNameBinder : ISerializationBinder
		{
			public Type BindToType(string assemblyName, string typeName)
			{
				foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				{
					Type type = assembly.GetType(typeName);
					if (type != null) return type;
				}
				throw new JsonSerializationException("Unknown type " + typeName);
			}

			public void BindToName(Type serializedType, out string assemblyName, out string typeName)
			{
				assemblyName = null;
				typeName = serializedType.FullName;
			}
		}
	}
}
