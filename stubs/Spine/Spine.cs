// Stand-in for the Spine skeleton animation runtime: it reads a Spine-format skeleton JSON into
// slots, skins with their attachments and animations with their durations, and plays animations on
// track 0 with a queue. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Spine
{
	/// <summary>
	/// Reads a Spine skeleton JSON into slot names with their setup attachments, skins keyed by
	/// slot index and attachment name, and animations whose duration is the largest time key found
	/// anywhere inside them; Skeleton gives each slot its setup attachment from the skin named
	/// default, and AnimationState keeps a current entry and a queue that Update advances.
	/// </summary>
	public class Attachment
	{
		public string Name { get; private set; }

		public Attachment(string name)
		{
			Name = name;
		}
	}

	public class Slot
	{
		public string Name { get; internal set; }
		public Attachment attachment;
	}

	public class Skin
	{
		internal readonly Dictionary<KeyValuePair<int, string>, Attachment> attachments = new Dictionary<KeyValuePair<int, string>, Attachment>();

		public string Name { get; internal set; }

		/// <summary>
		/// Null when the skin has no attachment of that name in that slot.
		/// </summary>
		public Attachment GetAttachment(int slotIndex, string name)
		{
			Attachment attachment;
			attachments.TryGetValue(new KeyValuePair<int, string>(slotIndex, name), out attachment);
			return attachment;
		}
	}

	public class Animation
	{
		public string Name { get; internal set; }

		/// <summary>
		/// The time of the animation's last key.
		/// </summary>
		public float Duration { get; internal set; }
	}

	public class SkeletonData
	{
		internal readonly List<string> slotNames = new List<string>();
		internal readonly List<KeyValuePair<string, string>> setupAttachments = new List<KeyValuePair<string, string>>();
		internal readonly List<Skin> skins = new List<Skin>();
		internal readonly List<Animation> animations = new List<Animation>();

		public Skin FindSkin(string skinName)
		{
			return skins.FirstOrDefault(s => s.Name == skinName);
		}

		public Animation FindAnimation(string animationName)
		{
			return animations.FirstOrDefault(a => a.Name == animationName);
		}

		/// <summary>
		/// Reads slots, skins and animations of a Spine skeleton JSON.
		/// </summary>
		public static SkeletonData FromJson(string json)
		{
			var data = new SkeletonData();
			JsonElement root = JsonDocument.Parse(json).RootElement;
			foreach (JsonElement slot in root.GetProperty("slots").EnumerateArray())
			{
				data.slotNames.Add(slot.GetProperty("name").GetString());
				JsonElement attachment;
				data.setupAttachments.Add(new KeyValuePair<string, string>(slot.GetProperty("name").GetString(),
					slot.TryGetProperty("attachment", out attachment) ? attachment.GetString() : null));
			}
			foreach (JsonProperty skinJson in root.GetProperty("skins").EnumerateObject())
			{
				var skin = new Skin { Name = skinJson.Name };
				foreach (JsonProperty slot in skinJson.Value.EnumerateObject())
				{
					foreach (JsonProperty attachment in slot.Value.EnumerateObject())
					{
						JsonElement name;
						string attachmentName = attachment.Value.TryGetProperty("name", out name) ? name.GetString() : attachment.Name;
						skin.attachments[new KeyValuePair<int, string>(data.slotNames.IndexOf(slot.Name), attachment.Name)] = new Attachment(attachmentName);
					}
				}
				data.skins.Add(skin);
			}
			foreach (JsonProperty animation in root.GetProperty("animations").EnumerateObject())
			{
				data.animations.Add(new Animation { Name = animation.Name, Duration = LastKeyTime(animation.Value) });
			}
			return data;
		}

		private static float LastKeyTime(JsonElement element)
		{
			float last = 0f;
			if (element.ValueKind == JsonValueKind.Object)
			{
				foreach (JsonProperty property in element.EnumerateObject())
				{
					last = property.Name == "time" ? Mathf.Max(last, property.Value.GetSingle()) : Mathf.Max(last, LastKeyTime(property.Value));
				}
			}
			else if (element.ValueKind == JsonValueKind.Array)
			{
				foreach (JsonElement item in element.EnumerateArray())
				{
					last = Mathf.Max(last, LastKeyTime(item));
				}
			}
			return last;
		}
	}

	public class Skeleton
	{
		private readonly List<Slot> slots;

		public SkeletonData data { get; private set; }

		public SkeletonData Data
		{
			get { return data; }
		}

		public Skeleton(SkeletonData data)
		{
			this.data = data;
			Skin setup = data.FindSkin("default");
			slots = data.setupAttachments.Select((pair, index) => new Slot
			{
				Name = pair.Key,
				attachment = pair.Value != null && setup != null ? setup.GetAttachment(index, pair.Value) : null
			}).ToList();
		}

		public IEnumerable<Slot> Slots
		{
			get { return slots; }
		}

		public int FindSlotIndex(string slotName)
		{
			return slots.FindIndex(s => s.Name == slotName);
		}

		public Slot FindSlot(string slotName)
		{
			return slots.FirstOrDefault(s => s.Name == slotName);
		}
	}

	public class TrackEntry
	{
		public Animation Animation { get; internal set; }
		public float Time { get; internal set; }
		internal float Delay;
	}

	/// <summary>
	/// Track 0 only: the current entry and the queue of entries added after it.
	/// </summary>
	public class AnimationState
	{
		private readonly SkeletonData data;
		private readonly List<TrackEntry> queue = new List<TrackEntry>();

		public AnimationState(SkeletonData data)
		{
			this.data = data;
		}

		public TrackEntry Current { get; private set; }

		/// <summary>
		/// The track index and loop flag are ignored here and in AddAnimation, and an unknown name
		/// gives an entry with a null animation; the Spine runtime keeps entries per track, loops
		/// when asked and throws for an animation that is not found.
		/// </summary>
		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			queue.Clear();
			Current = new TrackEntry { Animation = data.FindAnimation(animationName) };
			return Current;
		}

		/// <summary>
		/// Queues an entry that starts delay seconds after the one before it starts; a delay of 0
		/// or less counts from the end of the one before.
		/// </summary>
		public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
		{
			TrackEntry previous = queue.Count > 0 ? queue[queue.Count - 1] : Current;
			var entry = new TrackEntry { Animation = data.FindAnimation(animationName), Delay = delay };
			if (delay <= 0f && previous != null)
			{
				entry.Delay += previous.Animation.Duration;
			}
			if (Current == null)
			{
				Current = entry;
			}
			else
			{
				queue.Add(entry);
			}
			return entry;
		}

		public void Update(float delta)
		{
			if (Current == null)
			{
				return;
			}
			Current.Time += delta;
			while (queue.Count > 0 && Current.Time >= queue[0].Delay)
			{
				float over = Current.Time - queue[0].Delay;
				Current = queue[0];
				queue.RemoveAt(0);
				Current.Time = over;
			}
		}
	}
}
