// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Behaviour,
// MonoBehaviour and a 2D Transform (rotation about z only). Plain stand-in; Engine runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	public class Object
	{
		public virtual string name { get; set; }
		[NonSerialized] internal bool destroyed;

		/// <summary>A destroyed object equals null, as in the engine.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static void Destroy(Object o) { if (o != null) Engine.destroyQueue.Add(o); }
		public static Object Instantiate(Object original) { return Engine.Clone(original); }
		public static T FindObjectOfType<T>() where T : Object { return Engine.Find<T>().FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return Engine.Find<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		public string tag = "Untagged";
		internal bool active = true;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(new Transform());
			Engine.objects.Add(this);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			Engine.Sync(this);
		}

		public bool CompareTag(string t) { return tag == t; }

		internal Component Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component AddComponent(Type type)
		{
			Component c = Attach((Component)Activator.CreateInstance(type, true));
			Engine.Sync(this, false);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() where T : Component { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }

		/// <summary>This object's and its children's components, depth first; active objects only
		/// unless includeInactive.</summary>
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			if (!includeInactive && !activeInHierarchy) return new T[0];
			return components.OfType<T>()
				.Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)))
				.ToArray();
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public bool CompareTag(string t) { return go.tag == t; }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
		{
			return go.GetComponentsInChildren<T>(includeInactive);
		}
		public void SendMessage(string method, object value = null) { Engine.Send(go, method, value); }

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Behaviour : Component
	{
		private bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set { isEnabled = value; if (go != null) Engine.Sync(go, false); }
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, on;
		[NonSerialized] internal List<Engine.Routine> routines = new List<Engine.Routine>();

		/// <summary>Runs the named method as a coroutine: at once to its first yield, then on later
		/// frames (null: the next frame; WaitForSeconds: once that time has passed).</summary>
		public void StartCoroutine(string methodName, object value = null)
		{
			IEnumerator e = Engine.Call(this, methodName, value) as IEnumerator;
			if (e == null) return;
			Engine.Routine r = new Engine.Routine { body = e };
			routines.Add(r);
			Engine.Step(this, r);
		}
	}

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentTransform;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		private float localRotation;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 p = position, s = lossyScale;
				float r = WorldRotation();
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
				localPosition = value == null ? p : value.InverseTransformPoint(p);
				localRotation = r - (value == null ? 0 : value.WorldRotation());
				Vector3 ps = value == null ? Vector3.one : value.lossyScale;
				localScale = new Vector3(s.x / ps.x, s.y / ps.y, s.z / ps.z);
				Engine.Sync(gameObject);
			}
		}

		public Vector3 position
		{
			get { return TransformPoint(Vector3.zero); }
			set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
		}
		public Vector3 localEulerAngles
		{
			get { return new Vector3(0, 0, Normalize(localRotation)); }
			// Only z is kept and x and y are dropped, unlike Unity, which rotates about all three
			// axes; Rotate below also uses z alone.
			set { localRotation = value.z; }
		}
		public Vector3 eulerAngles
		{
			get { return new Vector3(0, 0, Normalize(WorldRotation())); }
			set { localRotation = value.z - (parentTransform == null ? 0 : parentTransform.WorldRotation()); }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 ps = parentTransform == null ? Vector3.one : parentTransform.lossyScale;
				return new Vector3(ps.x * localScale.x, ps.y * localScale.y, ps.z * localScale.z);
			}
		}

		public void Rotate(Vector3 eulers) { localRotation += eulers.z; }

		public Vector3 TransformPoint(Vector3 p)
		{
			// z is added without localScale.z, whereas Unity scales z too; InverseTransformPoint
			// likewise does not divide z by it.
			float rad = localRotation * Mathf.Deg2Rad, x = p.x * localScale.x, y = p.y * localScale.y;
			Vector3 local = new Vector3(
				localPosition.x + x * Mathf.Cos(rad) - y * Mathf.Sin(rad),
				localPosition.y + x * Mathf.Sin(rad) + y * Mathf.Cos(rad),
				localPosition.z + p.z);
			return parentTransform == null ? local : parentTransform.TransformPoint(local);
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (parentTransform != null) p = parentTransform.InverseTransformPoint(p);
			float rad = -localRotation * Mathf.Deg2Rad, x = p.x - localPosition.x, y = p.y - localPosition.y;
			return new Vector3(
				(x * Mathf.Cos(rad) - y * Mathf.Sin(rad)) / localScale.x,
				(x * Mathf.Sin(rad) + y * Mathf.Cos(rad)) / localScale.y,
				p.z - localPosition.z);
		}

		/// <summary>The child at a path of names such as "Effect/Ripple", inactive ones included.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/')) {
				t = t == null ? null : t.children.FirstOrDefault(c => c.name == part);
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal float WorldRotation()
		{
			return localRotation + (parentTransform == null ? 0 : parentTransform.WorldRotation());
		}

		private static float Normalize(float a) { a %= 360f; return a < 0 ? a + 360f : a; }
	}

	/// <summary>
	/// An empty body: unlike Unity's RectTransform, there are no anchors, pivot or rect size, so it
	/// acts as a plain Transform.
	/// </summary>
	public class RectTransform : Transform { }
}
