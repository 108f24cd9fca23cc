// Stand-in for the game engine's renderers, text, sound, animation and particles. Nothing is drawn
// or heard: each keeps the state the game sets and reads, advances its time each frame, and
// describes itself for the host's `show`.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object
	{
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public class AudioClip : Object
	{
		public float length { get; internal set; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;

		/// <summary>
		/// One unit times the object's scale, around its position.
		/// </summary>
		public Bounds bounds
		{
			get { return new Bounds(transform.position, new Vector3(System.Math.Abs(transform.localScale.x), System.Math.Abs(transform.localScale.y))); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		public int sortingOrder;

		public override string ToString()
		{
			// Unity's ToString gives the name and type; this one gives null for a disabled
			// renderer or one without a sprite.
			return enabled && sprite != null ? "sprite " + sprite.name + (color != Color.white ? " " + color : "") : null;
		}
	}

	public class MeshRenderer : Renderer
	{
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;

		public override string ToString()
		{
			return string.IsNullOrEmpty(text) ? null : "text \"" + text + "\"" + (color != Color.white ? " " + color : "");
		}
	}

	public static class AudioListener
	{
		/// <summary>
		/// Pauses all sound while true.
		/// </summary>
		public static bool pause;
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool mute;
		public float volume = 1f;
		public bool playOnAwake = true;

		private bool playing, paused;
		private float time;
		private readonly List<KeyValuePair<AudioClip, float>> oneShots = new List<KeyValuePair<AudioClip, float>>();

		/// <summary>
		/// True from Play until Stop, Pause or the end of a clip that does not loop.
		/// </summary>
		public bool isPlaying
		{
			get { return playing; }
		}

		public void Play()
		{
			playing = clip != null;
			paused = false;
			time = 0f;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			time = 0f;
		}

		public void Pause()
		{
			paused |= playing;
			playing = false;
		}

		/// <summary>
		/// Plays on from where Pause stopped; a source that was not playing stays silent.
		/// </summary>
		public void UnPause()
		{
			playing |= paused;
			paused = false;
		}

		public void PlayOneShot(AudioClip shot)
		{
			if (shot != null)
			{
				oneShots.Add(new KeyValuePair<AudioClip, float>(shot, shot.length));
			}
		}

		private void OnEnable()
		{
			if (playOnAwake)
			{
				Play();
			}
		}

		private void Update()
		{
			if (AudioListener.pause)
			{
				return;
			}
			for (int i = oneShots.Count - 1; i >= 0; i--)
			{
				float left = oneShots[i].Value - Time.FrameLength;
				oneShots[i] = new KeyValuePair<AudioClip, float>(oneShots[i].Key, left);
				if (left <= 0f)
				{
					oneShots.RemoveAt(i);
				}
			}
			if (playing)
			{
				time += Time.FrameLength;
				if (time >= clip.length)
				{
					time = loop ? time - clip.length : 0f;
					playing = loop;
				}
			}
		}

		public override string ToString()
		{
			IEnumerable<string> sounds = oneShots.Select(s => s.Key.name);
			if (playing)
			{
				sounds = new[] { clip.name + (loop ? " (loop)" : "") }.Concat(sounds);
			}
			string state = mute || AudioListener.pause ? " muted" : volume < 1f ? " volume " + volume.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) : "";
			return sounds.Any() ? "sound " + string.Join(", ", sounds) + state : null;
		}
	}

	/// <summary>
	/// Unity's WrapMode also has Default (0), PingPong and ClampForever; a clip left at 0 here is
	/// treated as playing once.
	/// </summary>
	public enum WrapMode { Once = 1, Loop = 2 }

	/// <summary>
	/// A clip; where it moves its object, localPositions are keys spread evenly over its length.
	/// </summary>
	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
		public Vector3[] localPositions;
	}

	public class AnimationState
	{
		internal readonly AnimationClip clip;
		internal bool playing;

		public float time;
		public float speed = 1f;

		internal AnimationState(AnimationClip clip)
		{
			this.clip = clip;
		}

		public string name
		{
			get { return clip.name; }
		}

		public float length
		{
			get { return clip.length; }
		}
	}

	public class Animation : Behaviour
	{
		[SerializeField]
		private AnimationClip defaultClip;
		public bool playAutomatically = true;

		private Dictionary<string, AnimationState> states;

		public AnimationClip clip
		{
			get { return defaultClip; }
			set { defaultClip = value; }
		}

		private Dictionary<string, AnimationState> States
		{
			get
			{
				states = states ?? new Dictionary<string, AnimationState>();
				if (defaultClip != null && !states.ContainsKey(defaultClip.name))
				{
					states[defaultClip.name] = new AnimationState(defaultClip);
				}
				return states;
			}
		}

		public AnimationState this[string name]
		{
			get { return States.TryGetValue(name, out AnimationState state) ? state : null; }
		}

		public bool isPlaying
		{
			get { return States.Values.Any(s => s.playing); }
		}

		/// <summary>
		/// Plays the default clip from its start.
		/// </summary>
		public bool Play()
		{
			if (defaultClip == null)
			{
				return false;
			}
			AnimationState state = this[defaultClip.name];
			state.playing = true;
			state.time = 0f;
			return true;
		}

		public void Stop()
		{
			foreach (AnimationState state in States.Values)
			{
				state.playing = false;
				state.time = 0f;
			}
		}

		public void Rewind()
		{
			foreach (AnimationState state in States.Values)
			{
				state.time = 0f;
			}
		}

		private void OnEnable()
		{
			if (playAutomatically)
			{
				Play();
			}
		}

		private void Update()
		{
			foreach (AnimationState state in States.Values.Where(s => s.playing))
			{
				state.time += Time.deltaTime * state.speed;
				if (state.time >= state.length && state.clip.wrapMode != WrapMode.Loop)
				{
					// The time stays at the end and the object keeps the last key, whereas Unity's
					// Once sets the time back to the start of the clip.
					state.time = state.length;
					state.playing = false;
				}
				Vector3[] keys = state.clip.localPositions;
				if (keys != null && keys.Length > 1)
				{
					float t = state.playing ? state.time % state.length : state.length;
					float at = t / state.length * (keys.Length - 1);
					int key = System.Math.Min((int)at, keys.Length - 2);
					transform.localPosition = keys[key] + (keys[key + 1] - keys[key]) * (at - key);
				}
			}
		}

		public override string ToString()
		{
			return isPlaying ? "animation " + string.Join(", ", States.Values.Where(s => s.playing).Select(s => s.name)) : null;
		}
	}

	public class Animator : Behaviour
	{
		/// <summary>
		/// Only speed is kept here, with no controller, states or parameters as on Unity's
		/// Animator.
		/// </summary>
		public float speed = 1f;
	}

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
		}

		public void Stop()
		{
			isPlaying = false;
		}

		private void Awake()
		{
			isPlaying = playOnAwake;
		}

		public override string ToString()
		{
			return isPlaying ? "particles" : null;
		}
	}
}
