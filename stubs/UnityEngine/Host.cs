// Stand-in for the game engine's player: it runs the frame loop on typed commands and prints the
// screen as text. It knows nothing of the game; the program registers the scenes it can load.
//   frames N                  N frames with no input
//   key K [N]                 hold key K (a KeyCode name) for N frames
//   touch X Y [N] | NAME [N]  a finger at a screen pixel or at the object's screen point: Began,
//                             N frames Stationary, Ended
//   drag X1 Y1 X2 Y2 [N]      a finger moved over N frames: Began, Moved, Ended
//   click X Y | NAME          mouse button down, then up
//   send NAME METHOD [ARG]    SendMessage to the object (ARG as an int if it parses), after the
//                             Start calls still pending
//   load SCENE                Application.LoadLevel
//   show                      the main camera's position, then one line per active object with
//                             something to see or hear
//   quit                      OnApplicationQuit, then exit (as at the end of input)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Host
	{
		/// <summary>
		/// The scene builders Application.LoadLevel runs, by scene name.
		/// </summary>
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();

		public static void Run(TextReader input, TextWriter output)
		{
			string line;
			while ((line = input.ReadLine()) != null)
			{
				if (!Execute(line, output))
				{
					return;
				}
			}
			Engine.Quit();
		}

		/// <summary>
		/// Runs one command; false after quit.
		/// </summary>
		public static bool Execute(string line, TextWriter output)
		{
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0)
			{
				return true;
			}
			try
			{
				switch (words[0])
				{
					case "frames":
						Frames(Number(words, 1, 1), () => { });
						break;
					case "key":
						var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
						int held = 0;
						Frames(Number(words, 2, 1), () =>
						{
							Input.keys.Add(key);
							if (held++ == 0)
							{
								Input.keysDown.Add(key);
							}
						});
						break;
					case "touch":
						Touch(words, output);
						break;
					case "drag":
						Drag(words);
						break;
					case "click":
						Vector2 point;
						if (ScreenPoint(words, 1, output, out point))
						{
							Input.mousePosition = point;
							Frames(1, () => Input.mouseDown = Input.mouseHeld = true);
							Frames(1, () => Input.mouseUp = true);
						}
						break;
					case "send":
						Engine.StartPending();
						GameObject target = Find(words[1], output);
						if (target != null)
						{
							object argument = null;
							if (words.Length > 3)
							{
								argument = int.TryParse(words[3], out int number) ? (object)number : string.Join(" ", words.Skip(3));
							}
							target.SendMessage(words[2], argument);
						}
						break;
					case "load":
						Application.LoadLevel(words[1]);
						break;
					case "show":
						Show(output);
						break;
					case "quit":
						Engine.Quit();
						return false;
					default:
						output.WriteLine("unknown command: " + words[0]);
						break;
				}
			}
			catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
			{
				output.WriteLine("bad command: " + line);
			}
			return true;
		}

		private static int Number(string[] words, int index, int fallback)
		{
			return words.Length > index ? int.Parse(words[index], CultureInfo.InvariantCulture) : fallback;
		}

		/// <summary>
		/// Runs frames, setting the input of each before it.
		/// </summary>
		private static void Frames(int count, Action setInput)
		{
			for (int i = 0; i < count; i++)
			{
				Input.Clear();
				setInput();
				Engine.Frame();
			}
			Input.Clear();
		}

		private static GameObject Find(string name, TextWriter output)
		{
			GameObject found = GameObject.Find(name);
			if (found == null)
			{
				output.WriteLine("no active object " + name);
			}
			return found;
		}

		/// <summary>
		/// A pixel given as X Y, or the screen point of the named object through the main camera.
		/// </summary>
		private static bool ScreenPoint(string[] words, int index, TextWriter output, out Vector2 point)
		{
			point = Vector2.zero;
			if (float.TryParse(words[index], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
			{
				point = new Vector2(x, float.Parse(words[index + 1], CultureInfo.InvariantCulture));
				return true;
			}
			GameObject target = Find(words[index], output);
			if (target != null)
			{
				point = Camera.main.WorldToScreenPoint(target.transform.position);
			}
			return target != null;
		}

		private static void Finger(Vector2 position, TouchPhase phase)
		{
			Frames(1, () => Input.touchList = new[] { new Touch { position = position, phase = phase } });
		}

		private static void Touch(string[] words, TextWriter output)
		{
			Vector2 point;
			if (!ScreenPoint(words, 1, output, out point))
			{
				return;
			}
			int held = Number(words, float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out _) ? 3 : 2, 0);
			Finger(point, TouchPhase.Began);
			for (int i = 0; i < held; i++)
			{
				Finger(point, TouchPhase.Stationary);
			}
			Finger(point, TouchPhase.Ended);
		}

		private static void Drag(string[] words)
		{
			float[] p = words.Skip(1).Take(4).Select(w => float.Parse(w, CultureInfo.InvariantCulture)).ToArray();
			var from = new Vector2(p[0], p[1]);
			var to = new Vector2(p[2], p[3]);
			int steps = Number(words, 5, 10);
			Vector2 step = (to - from) / steps;
			Finger(from, TouchPhase.Began);
			for (int i = 1; i <= steps; i++)
			{
				Finger(from + step * i, TouchPhase.Moved);
			}
			Finger(to, TouchPhase.Ended);
		}

		/// <summary>
		/// The screen as text: the main camera's position, then each active object with a sprite,
		/// text, sound, animation or a stand-in component that describes itself, at its world position.
		/// </summary>
		private static void Show(TextWriter output)
		{
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "-- frame {0}, time {1:0.00}, camera {2} --", Engine.frameCount, Time.time, (Vector2)Camera.main.transform.position));
			foreach (GameObject go in Engine.objects.Where(o => o.activeInHierarchy))
			{
				List<string> parts = go.components
					.Where(c => typeof(Component).IsAssignableFrom(c.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType))
					.Select(c => c.ToString())
					.Where(s => !string.IsNullOrEmpty(s))
					.ToList();
				if (parts.Count > 0)
				{
					output.WriteLine(go.name + " " + (Vector2)go.transform.position + ": " + string.Join("; ", parts));
				}
			}
		}
	}
}
