// Stand-in for the game engine's Resources: assets are read from the Resources folder beside the
// running program. Text files are TextAssets, images Sprites (a sprite sheet is a folder of
// images), WAV files AudioClips, and JSON files ScriptableObjects of the asked type, fields by
// name. Prefabs are not files: the host registers them under a folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
	public static class Resources
	{
		private static readonly Dictionary<string, List<GameObject>> prefabs = new Dictionary<string, List<GameObject>>();

		private static string Root
		{
			get { return Path.Combine(AppContext.BaseDirectory, "Resources"); }
		}

		private static string Normalize(string path)
		{
			return path.Trim('/');
		}

		/// <summary>
		/// Makes a prefab the host built loadable from that folder.
		/// </summary>
		public static void Register(string folder, GameObject prefab)
		{
			string key = Normalize(folder);
			if (!prefabs.ContainsKey(key))
			{
				prefabs[key] = new List<GameObject>();
			}
			prefabs[key].Add(prefab);
		}

		public static T Load<T>(string path) where T : Object
		{
			return (T)Load(path, typeof(T));
		}

		/// <summary>
		/// The asset of that type at the path, without its extension; null if there is none.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			string full = Path.Combine(Root, Normalize(path));
			string folder = Path.GetDirectoryName(full);
			if (!Directory.Exists(folder))
			{
				return null;
			}
			return Directory.GetFiles(folder)
				.Where(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full))
				.Select(f => LoadFile(f, systemTypeInstance))
				.FirstOrDefault(a => a != null);
		}

		/// <summary>
		/// Every asset of that type in the folder.
		/// </summary>
		public static T[] LoadAll<T>(string path) where T : Object
		{
			string folder = Path.Combine(Root, Normalize(path));
			IEnumerable<Object> assets = Directory.Exists(folder)
				? Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal).Select(f => LoadFile(f, typeof(T)))
				: Enumerable.Empty<Object>();
			if (prefabs.TryGetValue(Normalize(path), out List<GameObject> registered))
			{
				assets = assets.Concat(registered);
			}
			return assets.OfType<T>().ToArray();
		}

		private static Object LoadFile(string file, Type type)
		{
			string name = Path.GetFileNameWithoutExtension(file);
			Object asset;
			switch (Path.GetExtension(file).ToLowerInvariant())
			{
				case ".png":
				case ".jpg":
					asset = new Sprite();
					break;
				case ".wav":
					asset = new AudioClip { length = WavLength(File.ReadAllBytes(file)) };
					break;
				case ".json":
					asset = typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract
						? (Object)FromJson(JsonDocument.Parse(File.ReadAllText(file)).RootElement, type)
						: new TextAsset { text = File.ReadAllText(file) };
					break;
				case ".txt":
				case ".xml":
				case ".bytes":
					asset = new TextAsset { text = File.ReadAllText(file) };
					break;
				default:
					return null;
			}
			asset.name = name;
			return type.IsInstanceOfType(asset) ? asset : null;
		}

		/// <summary>
		/// Seconds of sound: the data chunk's size over the format's bytes per second.
		/// </summary>
		private static float WavLength(byte[] wav)
		{
			int byteRate = 0;
			for (int at = 12; at + 8 <= wav.Length;)
			{
				string chunk = Encoding.ASCII.GetString(wav, at, 4);
				int size = BitConverter.ToInt32(wav, at + 4);
				if (chunk == "fmt ")
				{
					byteRate = BitConverter.ToInt32(wav, at + 16);
				}
				else if (chunk == "data")
				{
					return byteRate > 0 ? (float)size / byteRate : 0f;
				}
				at += 8 + size + (size & 1);
			}
			return 0f;
		}

		private static object FromJson(JsonElement json, Type type)
		{
			object target = Activator.CreateInstance(type, true);
			foreach (JsonProperty property in json.EnumerateObject())
			{
				FieldInfo field = type.GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				if (field != null)
				{
					field.SetValue(target, Convert(property.Value, field.FieldType));
				}
			}
			return target;
		}

		private static object Convert(JsonElement value, Type type)
		{
			if (type == typeof(string))
			{
				return value.GetString();
			}
			if (type.IsEnum)
			{
				return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
			}
			if (type == typeof(Sprite))
			{
				return Load<Sprite>(value.GetString());
			}
			if (type.IsPrimitive)
			{
				return JsonSerializer.Deserialize(value.GetRawText(), type);
			}
			return FromJson(value, type);
		}
	}
}
