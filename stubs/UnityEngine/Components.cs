// Stand-in for the Unity engine's built-in components. Renderers, animation, audio and particles
// only keep the values they are given (nothing is drawn or heard); Physics2D is a plain overlap
// and bounce step; UI keeps text and button wiring.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class Font : Object { }
	public class AnimationClip : Object { }

	public class Renderer : Component
	{
		public bool enabled = true;
		public Bounds bounds;
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
		public Sprite sprite;
	}

	public class LineRenderer : Renderer
	{
		public Color startColor, endColor;
		public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
	}

	public struct AnimatorStateInfo { public int nameHash; }

	/// <summary>Keeps parameters and pending triggers. A trigger listed in transitions (set by the
	/// scene) is taken at once and moves the animator to that state.</summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, float> parameters = new Dictionary<string, float>();
		public HashSet<string> triggers = new HashSet<string>();
		public Dictionary<string, string> transitions = new Dictionary<string, string>();
		public string state = "";

		public static int StringToHash(string name)
		{
			int h = 17;
			foreach (char c in name) h = h * 31 + c;
			return h;
		}

		/// <summary>
		/// A listed trigger moves the state at once and is not stored, and any other trigger is
		/// stored without changing the state; in Unity a trigger waits for the animator's update to
		/// take a transition.
		/// </summary>
		public void SetTrigger(string name)
		{
			string next;
			if (transitions.TryGetValue(name, out next)) state = next;
			else triggers.Add(name);
		}
		public void ResetTrigger(string name) { triggers.Remove(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		/// <summary>
		/// The layer argument is ignored, so every layer reports the one state string, whereas
		/// Unity keeps a state per layer.
		/// </summary>
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { nameHash = StringToHash(state) };
		}
	}

	public class AnimationState { public float time; }

	public class Animation : Behaviour
	{
		public AnimationClip clip;
		public bool isPlaying;
		public string playedClip;
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public void Play() { isPlaying = true; playedClip = clip == null ? null : clip.name; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// A name with no state gets a new, empty state here; Unity returns null for a name the
		/// animation does not hold.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				AnimationState s;
				if (!states.TryGetValue(name, out s)) states[name] = s = new AnimationState();
				return s;
			}
		}
	}

	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
	}

	/// <summary>Play emits emitCount particles of the start lifetime and size if it has none.</summary>
	public class ParticleSystem : Component
	{
		public struct Particle { public float lifetime, size; }

		public Color startColor = Color.white;
		public int emitCount = 5;
		public bool isPlaying;
		Particle[] particles = new Particle[0];

		public int particleCount { get { return particles.Length; } }
		/// <summary>
		/// Unity emits particles over time and lets them age and die; here Play adds emitCount
		/// particles at once, each with lifetime 1 and size 1, and they stay until Clear or
		/// SetParticles.
		/// </summary>
		public void Play()
		{
			isPlaying = true;
			if (particles.Length == 0) particles = Enumerable.Repeat(new Particle { lifetime = 1, size = 1 }, emitCount).ToArray();
		}
		public void Stop() { isPlaying = false; }
		public void Clear() { particles = new Particle[0]; }
		public int GetParticles(Particle[] into)
		{
			int n = Math.Min(into.Length, particles.Length);
			Array.Copy(particles, into, n);
			return n;
		}
		public void SetParticles(Particle[] from, int count) { particles = from.Take(count).ToArray(); }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public bool isKinematic;
		public float drag;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		internal Vector2 WorldCenter(Vector2 center) { return transform.TransformPoint(center); }

		internal Rigidbody2D Body()
		{
			for (Transform t = transform; t != null; t = t.parent) {
				Rigidbody2D rb = t.GetComponent<Rigidbody2D>();
				if (rb != null) return rb;
			}
			return null;
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		public Vector2 center;
		internal float WorldRadius() { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); }
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 center;
		public Vector2 size = new Vector2(1, 1);

		/// <summary>The box in world space: its centre and its two half-axes.</summary>
		internal void World(out Vector2 c, out Vector2 ex, out Vector2 ey)
		{
			c = WorldCenter(center);
			ex = (Vector2)transform.TransformPoint(center + new Vector2(size.x / 2, 0)) - c;
			ey = (Vector2)transform.TransformPoint(center + new Vector2(0, size.y / 2)) - c;
		}
	}

	public class Collision2D
	{
		public Collider2D collider;
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>Moves non-kinematic bodies by their velocity, finds overlaps of body colliders with
	/// the others and sends the enter and exit messages; a solid contact reflects the moving body.</summary>
	internal static class Physics2D
	{
		internal static Dictionary<(Collider2D, Collider2D), bool> contacts = new Dictionary<(Collider2D, Collider2D), bool>();

		internal static void Step()
		{
			// No gravity is applied, unlike Unity, whose bodies fall by their gravity scale by
			// default.
			foreach (Rigidbody2D rb in Engine.Find<Rigidbody2D>().Where(b => !b.isKinematic).ToList()) {
				rb.velocity = rb.velocity * Math.Max(0, 1 - rb.drag * Time.deltaTime);
				rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
			}
			List<Collider2D> cols = Engine.Find<Collider2D>().Where(c => c.enabled).ToList();
			Rigidbody2D[] bodies = cols.Select(c => c.Body()).ToArray();
			Dictionary<(Collider2D, Collider2D), bool> now = new Dictionary<(Collider2D, Collider2D), bool>();
			for (int i = 0; i < cols.Count; i++) {
				for (int j = i + 1; j < cols.Count; j++) {
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = bodies[i], rb = bodies[j];
					bool trigger = a.isTrigger || b.isTrigger;
					if ((ra == null && rb == null) || ra == rb || !Overlap(a, b)) continue;
					if (!trigger && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
					now[(a, b)] = trigger;
					bool was;
					if (contacts.TryGetValue((a, b), out was) && was == trigger) continue;
					if (trigger) {
						Engine.Send(a.gameObject, "OnTriggerEnter2D", b);
						Engine.Send(b.gameObject, "OnTriggerEnter2D", a);
						continue;
					}
					Bounce(ra, a, b);
					Bounce(rb, b, a);
					Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
					Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
			foreach (KeyValuePair<(Collider2D, Collider2D), bool> c in contacts) {
				// Trigger contacts are skipped here, so OnTriggerExit2D is never sent, unlike
				// Unity.
				if (c.Value || now.ContainsKey(c.Key)) continue;
				Engine.Send(c.Key.Item1.gameObject, "OnCollisionExit2D", new Collision2D { collider = c.Key.Item2 });
				Engine.Send(c.Key.Item2.gameObject, "OnCollisionExit2D", new Collision2D { collider = c.Key.Item1 });
			}
			contacts = now;
		}

		/// <summary>Reflects body's velocity off other's surface, if it is moving into it.</summary>
		static void Bounce(Rigidbody2D body, Collider2D own, Collider2D other)
		{
			if (body == null || body.isKinematic) return;
			Vector2 p = Center(own), n;
			BoxCollider2D box = other as BoxCollider2D;
			if (box != null) {
				Vector2 c, ex, ey;
				box.World(out c, out ex, out ey);
				float dx = Vector2.Dot(p - c, ex) / Vector2.Dot(ex, ex), dy = Vector2.Dot(p - c, ey) / Vector2.Dot(ey, ey);
				n = Math.Abs(dx) > Math.Abs(dy) ? ex.normalized * Math.Sign(dx) : ey.normalized * Math.Sign(dy);
			} else {
				n = (p - Center(other)).normalized;
			}
			float into = Vector2.Dot(body.velocity, n);
			// The inward part of the velocity is fully reflected, as with a bounciness of 1, and
			// overlapping colliders are not pushed apart; Unity's default material does not
			// bounce.
			if (into < 0) body.velocity = body.velocity - n * (2 * into);
		}

		static Vector2 Center(Collider2D c)
		{
			BoxCollider2D box = c as BoxCollider2D;
			return c.WorldCenter(box != null ? box.center : ((CircleCollider2D)c).center);
		}

		static bool Overlap(Collider2D a, Collider2D b)
		{
			CircleCollider2D ca = a as CircleCollider2D, cb = b as CircleCollider2D;
			if (ca != null && cb != null) return (Center(a) - Center(b)).magnitude <= ca.WorldRadius() + cb.WorldRadius();
			if (ca != null || cb != null) return CircleBox(ca ?? cb, (BoxCollider2D)(ca != null ? b : a));
			Vector2 c1, x1, y1, c2, x2, y2;
			((BoxCollider2D)a).World(out c1, out x1, out y1);
			((BoxCollider2D)b).World(out c2, out x2, out y2);
			foreach (Vector2 axis in new[] { x1, y1, x2, y2 }) {
				Vector2 n = axis.normalized;
				float reach = Math.Abs(Vector2.Dot(x1, n)) + Math.Abs(Vector2.Dot(y1, n)) + Math.Abs(Vector2.Dot(x2, n)) + Math.Abs(Vector2.Dot(y2, n));
				if (Math.Abs(Vector2.Dot(c2 - c1, n)) > reach) return false;
			}
			return true;
		}

		static bool CircleBox(CircleCollider2D circle, BoxCollider2D box)
		{
			Vector2 c, ex, ey, p = Center(circle);
			box.World(out c, out ex, out ey);
			float hx = ex.magnitude, hy = ey.magnitude;
			Vector2 ux = ex.normalized, uy = ey.normalized;
			Vector2 closest = c + ux * Mathf.Clamp(Vector2.Dot(p - c, ux), -hx, hx) + uy * Mathf.Clamp(Vector2.Dot(p - c, uy), -hy, hy);
			return (p - closest).magnitude <= circle.WorldRadius();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
		public Color color = Color.black;
		public Font font;
		public int fontSize = 14;
	}

	public class Button : Behaviour
	{
		/// <summary>The listeners a click calls; they are the scene's wiring, copied with the scene.</summary>
		public class ButtonClickedEvent : List<Action>
		{
			public void AddListener(Action call) { Add(call); }
			public void Invoke() { ToArray().ToList().ForEach(a => a()); }
		}

		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();
		internal bool pointerOverUI;
		/// <summary>False unless the host says the pointer is over UI.</summary>
		public bool IsPointerOverGameObject(int pointerId) { return pointerOverUI; }
	}
}
