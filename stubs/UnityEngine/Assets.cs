// A stand-in for the Unity engine: Resources, placeholder assets and the audio source, which
// writes what it plays to the console in place of a speaker.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

		/// <summary>
		/// Registers a prefab: Instantiate runs build to make each copy.
		/// </summary>
		public static void AddPrefab(string name, Func<GameObject> build)
		{
			prefabs[name] = new GameObject(name, build);
		}

		/// <summary>
		/// A registered prefab, else the asset Resources/name.json beside the program, else null.
		/// </summary>
		public static Object Load(string path)
		{
			GameObject prefab;
			if (prefabs.TryGetValue(path, out prefab))
				return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file))
				return null;
			using (JsonDocument json = JsonDocument.Parse(File.ReadAllText(file)))
			{
				string script = json.RootElement.GetProperty("m_Script").GetString();
				Type type = AppDomain.CurrentDomain.GetAssemblies().Select(assembly => assembly.GetType(script)).First(found => found != null);
				Object asset = (Object)Activator.CreateInstance(type, true);
				asset.name = path;
				foreach (JsonProperty property in json.RootElement.EnumerateObject().Where(property => property.Name != "m_Script"))
				{
					FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					field.SetValue(asset, Read(property.Value, field.FieldType));
				}
				return asset;
			}
		}

		static object Read(JsonElement value, Type type)
		{
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(type.GetElementType(), value.GetArrayLength());
				int i = 0;
				foreach (JsonElement item in value.EnumerateArray())
					array.SetValue(Read(item, type.GetElementType()), i++);
				return array;
			}
			if (type.IsEnum)
				return Enum.Parse(type, value.GetString());
			if (type == typeof(Sprite))
				return new Sprite { name = value.GetString() };
			if (type == typeof(AudioClip))
				return new AudioClip { name = value.GetString() };
			if (type == typeof(GameObject))
				return Load(value.GetString());
			return value.Deserialize(type, new JsonSerializerOptions { IncludeFields = true });
		}
	}

	/// <summary>
	/// A named placeholder for an image.
	/// </summary>
	public class Sprite : Object
	{
	}

	/// <summary>
	/// A named placeholder for a sound.
	/// </summary>
	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			Console.WriteLine(name + ": " + clip.name);
		}

		public void Stop()
		{
			isPlaying = false;
		}
	}
}
