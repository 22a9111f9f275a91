// Stand-in for the Unity engine's player loop, as the host side that example/ and the tests drive:
// lifecycle calls by reflection, coroutines, cloning, plain 2D physics, input and frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> destroyQueue = new List<Object>();
		static bool building;

		/// <summary>What the stand-ins report (share text, opened links, achievements), in order.</summary>
		public static List<string> Reports = new List<string>();
		/// <summary>Exceptions thrown by scripts; the engine logs them and goes on, as Unity does.</summary>
		public static List<Exception> Errors = new List<Exception>();
		public static bool QuitRequested;

		internal class Routine { public IEnumerator body; public float wakeTime; public int frame = -1; public bool dead; }

		public static void Report(string text)
		{
			Reports.Add(text);
			Console.WriteLine(text);
		}

		/// <summary>Builds a scene without lifecycle calls; Awake and OnEnable follow once it is whole.</summary>
		public static void Build(Action build)
		{
			building = true;
			try { build(); } finally { building = false; }
			foreach (GameObject g in objects.Where(o => o.transform.parent == null).ToList()) Sync(g);
		}

		/// <summary>Brings each behaviour of g (and its children) in line with whether it is active:
		/// Awake once, OnEnable and OnDisable on change; coroutines stop when inactive.</summary>
		internal static void Sync(GameObject g, bool children = true)
		{
			if (building) return;
			bool active = g.activeInHierarchy;
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) {
				if (active && !mb.awoken) {
					mb.awoken = true;
					Call(mb, "Awake");
				}
				bool on = g.activeInHierarchy && mb.enabled && !mb.destroyed;
				if (on != mb.on) {
					mb.on = on;
					Call(mb, on ? "OnEnable" : "OnDisable");
				}
				if (!g.activeInHierarchy) {
					mb.routines.ForEach(r => r.dead = true);
					mb.routines.Clear();
				}
			}
			if (children) g.transform.children.ToList().ForEach(c => Sync(c.gameObject));
		}

		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			}
			return methods[(type, name)] = m;
		}

		/// <summary>Calls the named method if the behaviour has it, passing value when it takes one.</summary>
		internal static object Call(MonoBehaviour mb, string name, object value = null)
		{
			MethodInfo m = Method(mb.GetType(), name);
			if (m == null) return null;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new object[] { Convert(value, ps[0].ParameterType) };
			try {
				return m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				LogError(e.InnerException);
				return null;
			}
		}

		static void LogError(Exception e)
		{
			Errors.Add(e);
			Console.Error.WriteLine(e);
		}

		static object Convert(object v, Type to)
		{
			if (v is Vector3 && to == typeof(Vector2)) return (Vector2)(Vector3)v;
			if (v is Vector2 && to == typeof(Vector3)) return (Vector3)(Vector2)v;
			if (v is IConvertible && to == typeof(float)) return System.Convert.ToSingle(v);
			return v;
		}

		internal static void Send(GameObject g, string method, object value)
		{
			foreach (MonoBehaviour mb in g.components.OfType<MonoBehaviour>().ToList()) Call(mb, method, value);
		}

		internal static void Step(MonoBehaviour mb, Routine r)
		{
			r.frame = Time.frameCount;
			bool more;
			try {
				more = r.body.MoveNext();
			} catch (Exception e) {
				LogError(e);
				more = false;
			}
			if (!more) {
				mb.routines.Remove(r);
				return;
			}
			WaitForSeconds w = r.body.Current as WaitForSeconds;
			r.wakeTime = w == null ? 0 : Time.time + w.seconds;
		}

		internal static IEnumerable<T> Find<T>() where T : Object
		{
			IEnumerable<GameObject> active = objects.Where(g => g.activeInHierarchy).ToList();
			if (typeof(T) == typeof(GameObject)) return active.Cast<T>();
			return active.SelectMany(g => g.components.OfType<T>());
		}

		static List<MonoBehaviour> Behaviours()
		{
			return Find<MonoBehaviour>().ToList();
		}

		/// <summary>Copies g's whole hierarchy; references into it are pointed at the copies.</summary>
		internal static Object Clone(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject root = Copy(source, null, map);
			root.name = source.name + "(Clone)";
			root.transform.localPosition = source.transform.position;
			root.transform.eulerAngles = source.transform.eulerAngles;
			root.transform.localScale = source.transform.lossyScale;
			foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component)) CopyFields(pair.Key, pair.Value, map);
			building = wasBuilding;
			Sync(root);
			return map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(source.name) { tag = source.tag, active = source.active };
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) {
				g.transform.parentTransform = parent;
				parent.children.Add(g.transform);
			}
			foreach (Component c in source.components.Where(c => !(c is Transform))) {
				map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			}
			foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null; t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (!f.IsNotSerialized) f.SetValue(to, Remap(f.GetValue(from), map));
				}
			}
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			Object o = v as Object;
			Object mapped;
			if ((object)o != null) return map.TryGetValue(o, out mapped) ? mapped : v;
			Delegate d = v as Delegate;
			if (d != null && d.Target is Object) {
				return map.TryGetValue((Object)d.Target, out mapped) ? d.Method.CreateDelegate(d.GetType(), mapped) : v;
			}
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList) {
				IList copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) copy.Add(Remap(x, map));
				return copy;
			}
			if (v is IEnumerable && !(v is string)) return Activator.CreateInstance(v.GetType(), v);
			return v;
		}

		/// <summary>One frame of 1/60 s: new behaviours start, physics, Update, coroutines,
		/// LateUpdate, then the destroyed objects go.</summary>
		public static void Frame()
		{
			FlushDestroyed();
			Time.frameCount++;
			Time.time += FrameTime;
			Input.BeginFrame();
			foreach (MonoBehaviour mb in Behaviours().Where(b => !b.started)) {
				if (!mb.on) continue;
				mb.started = true;
				Call(mb, "Start");
			}
			Physics2D.Step();
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.on && mb.started) Call(mb, "Update");
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				foreach (Routine r in mb.routines.ToList()) {
					if (!r.dead && r.frame < Time.frameCount && Time.time >= r.wakeTime) Step(mb, r);
				}
			}
			foreach (MonoBehaviour mb in Behaviours()) {
				if (mb.on && mb.started) Call(mb, "LateUpdate");
			}
			FlushDestroyed();
			Input.EndFrame();
		}

		/// <summary>Destroys what was marked; at the frame's end, and before a frame for what the
		/// host's clicks destroyed between frames.</summary>
		static void FlushDestroyed()
		{
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
		}

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject g = o as GameObject;
			if (g == null) {
				Component c = (Component)o;
				c.destroyed = true;
				Sync(c.go, false);
				c.go.components.Remove(c);
				return;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			DestroyTree(g);
		}

		static void DestroyTree(GameObject g)
		{
			g.destroyed = true;
			Sync(g, false);
			foreach (Component c in g.components) c.destroyed = true;
			objects.Remove(g);
			foreach (Transform child in g.transform.children.ToList()) DestroyTree(child.gameObject);
		}

		/// <summary>Every object in the scene, inactive ones included.</summary>
		public static GameObject[] All() { return objects.ToArray(); }

		public static void RunSeconds(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FrameTime); i > 0; i--) Frame();
		}

		/// <summary>A touch at a screen point in the next frame.</summary>
		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.pendingMouse = true;
		}

		public static void Key(KeyCode key) { Input.pendingKeys.Add(key); }

		/// <summary>Presses on g and drags the mouse dy pixels up over ten frames.</summary>
		public static void Drag(GameObject g, float dy)
		{
			Input.mousePosition = Camera.main.WorldToScreenPoint(g.transform.position);
			Send(g, "OnMouseDown", null);
			for (int i = 0; i < 10; i++) {
				Input.mousePosition += new Vector3(0, dy / 10, 0);
				Send(g, "OnMouseDrag", null);
				Frame();
			}
		}

		/// <summary>The application is minimised (true) or restored (false).</summary>
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour mb in Behaviours()) Call(mb, "OnApplicationPause", paused);
		}

		/// <summary>Whether the host's pointer is over a UI element.</summary>
		public static bool PointerOverUI
		{
			get { return EventSystem.current.pointerOverUI; }
			set { EventSystem.current.pointerOverUI = value; }
		}

		/// <summary>Empties the scene and the engine's statics; PlayerPrefs is read again from its file.</summary>
		public static void Reset()
		{
			objects.Clear();
			destroyQueue.Clear();
			Physics2D.contacts.Clear();
			Reports.Clear();
			Errors.Clear();
			QuitRequested = false;
			PointerOverUI = false;
			Time.time = 0;
			Time.frameCount = 0;
			Input.EndFrame();
			Input.pendingMouse = false;
			Input.pendingKeys.Clear();
			AudioListener.pause = false;
			Application.targetFrameRate = -1;
			PlayerPrefs.values = null;
			Social.Active = null;
			GooglePlayGames.PlayGamesPlatform.ResetInstance();
		}
	}
}
