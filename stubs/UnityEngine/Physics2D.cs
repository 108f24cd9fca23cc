// Stand-in for the game engine's 2D physics, plain: dynamic bodies fall and move by their
// velocity, solid boxes push each other out along the shallower axis, and pairs that start to
// touch get OnTriggerEnter2D or OnCollisionEnter2D. Boxes only, no rotation.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1f;
		public bool isKinematic;

		internal Vector2 force;

		/// <summary>
		/// The force acts over the next fixed step.
		/// </summary>
		public void AddForce(Vector2 force)
		{
			this.force += force;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;

		public virtual Bounds bounds
		{
			get { return new Bounds(transform.position, Vector3.zero); }
		}

		internal bool IsLive
		{
			get { return enabled && gameObject.activeInHierarchy && !destroyed; }
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		public Vector2 offset;

		/// <summary>
		/// The box around the position plus the offset, both scaled by the object's scale.
		/// </summary>
		public override Bounds bounds
		{
			get
			{
				Vector3 scale = transform.localScale;
				float sx = System.Math.Abs(scale.x);
				float sy = System.Math.Abs(scale.y);
				Vector3 center = transform.position + new Vector3(offset.x * sx, offset.y * sy);
				return new Bounds(center, new Vector3(size.x * sx, size.y * sy));
			}
		}
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }

		public GameObject gameObject
		{
			get { return collider.gameObject; }
		}
	}

	public static class Physics2D
	{
		public const int DefaultRaycastLayers = ~(1 << 2);

		public static Vector2 gravity = new Vector2(0f, -9.81f);

		private static readonly HashSet<int> ignoredLayers = new HashSet<int>();
		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			foreach (int pair in new[] { layer1 * 32 + layer2, layer2 * 32 + layer1 })
			{
				if (ignore)
				{
					ignoredLayers.Add(pair);
				}
				else
				{
					ignoredLayers.Remove(pair);
				}
			}
		}

		public static bool GetIgnoreLayerCollision(int layer1, int layer2)
		{
			return ignoredLayers.Contains(layer1 * 32 + layer2);
		}

		private static IEnumerable<Collider2D> Live(int layerMask)
		{
			return Object.FindObjectsOfType<Collider2D>().Where(c => c.IsLive && (layerMask & (1 << c.gameObject.layer)) != 0);
		}

		private static float DistanceToBox(Vector2 point, Bounds box)
		{
			float dx = System.Math.Max(0f, System.Math.Max(box.min.x - point.x, point.x - box.max.x));
			float dy = System.Math.Max(0f, System.Math.Max(box.min.y - point.y, point.y - box.max.y));
			return (float)System.Math.Sqrt(dx * dx + dy * dy);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return Live(layerMask).Where(c => DistanceToBox(point, c.bounds) <= radius).ToArray();
		}

		/// <summary>
		/// The first collider in the circle, or null.
		/// </summary>
		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = DefaultRaycastLayers)
		{
			return OverlapCircleAll(point, radius, layerMask).FirstOrDefault();
		}

		public static Collider2D OverlapPoint(Vector2 point, int layerMask = DefaultRaycastLayers)
		{
			return OverlapCircle(point, 0f, layerMask);
		}

		private static bool Ignored(Collider2D a, Collider2D b)
		{
			return a.gameObject == b.gameObject || GetIgnoreLayerCollision(a.gameObject.layer, b.gameObject.layer);
		}

		/// <summary>
		/// One fixed step: moves the dynamic bodies, resolves solid overlaps and sends the contact
		/// messages of pairs that started touching.
		/// </summary>
		internal static void Step(float dt)
		{
			Rigidbody2D[] bodies = Object.FindObjectsOfType<Rigidbody2D>();
			foreach (Rigidbody2D body in bodies)
			{
				if (!body.isKinematic)
				{
					body.velocity += (gravity + body.force / body.mass) * dt;
					body.transform.position += (Vector3)(body.velocity * dt);
				}
				body.force = Vector2.zero;
			}
			List<Collider2D> colliders = Live(~0).ToList();
			foreach (Rigidbody2D body in bodies.Where(b => !b.isKinematic))
			{
				// Only colliders on the body's own object move with it; in Unity, colliders on
				// child objects belong to the parent's Rigidbody2D as well.
				foreach (Collider2D own in colliders.Where(c => c.gameObject == body.gameObject && !c.isTrigger))
				{
					foreach (Collider2D other in colliders.Where(c => !c.isTrigger && !Ignored(own, c)))
					{
						// Only this body is moved and mass plays no part, whereas Unity shares the
						// correction between two dynamic bodies.
						PushOut(body, own, other);
					}
				}
			}
			var touching = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < colliders.Count; i++)
			{
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider2D a = colliders[i];
					Collider2D b = colliders[j];
					// Any body is enough here, so a kinematic body meeting a static collider gets
					// OnCollisionEnter2D; Unity by default sends no collision messages for that
					// pair.
					bool hasBody = a.rigidbody2D != null || b.rigidbody2D != null;
					if (hasBody && !Ignored(a, b) && a.bounds.Intersects(b.bounds))
					{
						touching.Add((a, b));
						if (!contacts.Contains((a, b)))
						{
							Touch(a, b);
						}
					}
				}
			}
			// Pairs that stay in contact or stop touching get no message, as there is no Stay or
			// Exit callback as in Unity.
			contacts = touching;
		}

		private static void PushOut(Rigidbody2D body, Collider2D own, Collider2D other)
		{
			Bounds a = own.bounds;
			Bounds b = other.bounds;
			float overlapX = System.Math.Min(a.max.x - b.min.x, b.max.x - a.min.x);
			float overlapY = System.Math.Min(a.max.y - b.min.y, b.max.y - a.min.y);
			if (overlapX <= 0f || overlapY <= 0f)
			{
				return;
			}
			if (overlapX < overlapY)
			{
				float direction = a.center.x < b.center.x ? -1f : 1f;
				body.transform.position += new Vector3(direction * overlapX, 0f);
				body.velocity.x = body.velocity.x * direction < 0f ? 0f : body.velocity.x;
			}
			else
			{
				float direction = a.center.y < b.center.y ? -1f : 1f;
				body.transform.position += new Vector3(0f, direction * overlapY);
				body.velocity.y = body.velocity.y * direction < 0f ? 0f : body.velocity.y;
			}
		}

		private static void Touch(Collider2D a, Collider2D b)
		{
			if (a.isTrigger || b.isTrigger)
			{
				a.gameObject.SendMessage("OnTriggerEnter2D", b);
				b.gameObject.SendMessage("OnTriggerEnter2D", a);
			}
			else
			{
				a.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = b });
				b.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D { collider = a });
			}
		}
	}
}
