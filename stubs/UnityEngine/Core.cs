// Stand-in for the game engine's small static services and enums: Time, Debug, Gizmos, LayerMask,
// Application, and the key, touch, language, platform and force-mode enums.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Every frame lasts 1/60 s of real time.
		/// </summary>
		internal const float FrameLength = 1f / 60f;

		public static float timeScale = 1f;
		public static float fixedDeltaTime = 0.02f;

		public static float deltaTime
		{
			get { return FrameLength * timeScale; }
		}

		/// <summary>
		/// Scaled seconds since the start.
		/// </summary>
		public static float time { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.Error.WriteLine("Warning: " + message);
		}

		public static void LogError(object message)
		{
			Console.Error.WriteLine("Error: " + message);
		}

		public static void LogException(Exception exception)
		{
			Console.Error.WriteLine("Exception: " + exception);
		}
	}

	/// <summary>
	/// Editor drawing; nothing is drawn here.
	/// </summary>
	public static class Gizmos
	{
		public static Color color { get; set; }

		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}

	public struct LayerMask
	{
		private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		private static readonly Dictionary<int, string> projectNames = new Dictionary<int, string>();

		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }

		/// <summary>
		/// Names a user layer, as the project settings do.
		/// </summary>
		public static void SetLayerName(int layer, string name)
		{
			projectNames[layer] = name;
		}

		/// <summary>
		/// -1 for an unknown name.
		/// </summary>
		public static int NameToLayer(string layerName)
		{
			int builtIn = Array.IndexOf(names, layerName);
			return builtIn >= 0 && layerName != "" ? builtIn : projectNames.Where(p => p.Value == layerName).Select(p => p.Key).DefaultIfEmpty(-1).First();
		}
	}

	public static class Application
	{
		private static string dataPath;

		/// <summary>
		/// By default a folder under the user's local application data; the host may point it elsewhere.
		/// </summary>
		public static string persistentDataPath
		{
			get
			{
				dataPath = dataPath ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "Game");
				Directory.CreateDirectory(dataPath);
				return dataPath;
			}
			set { dataPath = value; }
		}

		/// <summary>
		/// The language of the process's culture.
		/// </summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
				{
					case "de": return SystemLanguage.German;
					case "en": return SystemLanguage.English;
					case "es": return SystemLanguage.Spanish;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					default: return SystemLanguage.Unknown;
				}
			}
		}

		public static RuntimePlatform platform
		{
			get { return OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer; }
		}

		/// <summary>
		/// Destroys every root object not kept by DontDestroyOnLoad, then builds the scene the host
		/// registered under that name; called during a frame, it happens at the frame's end.
		/// </summary>
		public static void LoadLevel(string name)
		{
			Engine.LoadLevel(name);
		}
	}

	public enum KeyCode
	{
		Space = 32, A = 97, D = 100
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended }

	public enum SystemLanguage { English, French, German, Italian, Spanish, Unknown }

	public enum RuntimePlatform { OSXPlayer, WindowsPlayer, WindowsEditor, LinuxPlayer }

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }
}
