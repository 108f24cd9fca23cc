// Stand-in for the game engine's input, screen and camera: the host sets the touches, keys and
// mouse of each frame; an orthographic camera maps screen pixels to world points and back.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		internal static Touch[] touchList = new Touch[0];
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool mouseHeld;
		internal static bool mouseDown;
		internal static bool mouseUp;

		public static Touch[] touches
		{
			get { return (Touch[])touchList.Clone(); }
		}

		public static int touchCount
		{
			get { return touchList.Length; }
		}

		public static Vector3 mousePosition { get; internal set; }

		public static Touch GetTouch(int index)
		{
			return touchList[index];
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		public static bool GetKeyDown(KeyCode key)
		{
			return keysDown.Contains(key);
		}

		public static bool GetMouseButton(int button)
		{
			return button == 0 && mouseHeld;
		}

		public static bool GetMouseButtonDown(int button)
		{
			return button == 0 && mouseDown;
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && mouseUp;
		}

		internal static void Clear()
		{
			touchList = new Touch[0];
			keys.Clear();
			keysDown.Clear();
			mouseHeld = mouseDown = mouseUp = false;
		}
	}

	public static class Screen
	{
		public static int width { get; } = 480;
		public static int height { get; } = 800;
	}

	/// <summary>
	/// An orthographic camera: orthographicSize is half the height of the view in world units.
	/// </summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>
		/// The enabled camera on an active object tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}

		private float HalfWidth
		{
			get { return orthographicSize * Screen.width / Screen.height; }
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(
				origin.x + (position.x / Screen.width * 2f - 1f) * HalfWidth,
				origin.y + (position.y / Screen.height * 2f - 1f) * orthographicSize,
				origin.z + position.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 origin = transform.position;
			return new Vector3(
				((position.x - origin.x) / HalfWidth + 1f) * Screen.width / 2f,
				((position.y - origin.y) / orthographicSize + 1f) * Screen.height / 2f,
				position.z - origin.z);
		}
	}
}
