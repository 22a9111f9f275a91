// Stand-in for the iTween tweening library: a small working replacement with the calls the game
// makes. Each tween is an iTween component on its target, advanced in Update and removed when done.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutSine }

	private string type, tweenName, onUpdate, onComplete;
	private object from, to, onCompleteParams;
	private float time, elapsed;
	private bool loop, isLocal, done;
	private EaseType ease;
	private SpriteRenderer[] renderers;
	private Color[] fromColors;

	/// <summary>Arguments by name, names in any case.</summary>
	public static Hashtable Hash(params object[] args)
	{
		Hashtable h = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	/// <summary>Sends each value from "from" to "to" (float, Vector2, Vector3 or Color) to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, "value", args, args["from"], args["to"]); }

	public static void MoveTo(GameObject target, Hashtable args)
	{
		Vector3 p = IsLocal(args) ? target.transform.localPosition : target.transform.position;
		Vector3 to = new Vector3(args.Contains("x") ? F(args["x"]) : p.x, args.Contains("y") ? F(args["y"]) : p.y, p.z);
		Launch(target, "move", args, p, to);
	}

	/// <summary>Turns to the angle "z" the shorter way round.</summary>
	public static void RotateTo(GameObject target, Hashtable args)
	{
		float z = (IsLocal(args) ? target.transform.localEulerAngles : target.transform.eulerAngles).z;
		float turn = ((F(args["z"]) - z) % 360 + 540) % 360 - 180;
		Launch(target, "rotate", args, z, z + turn);
	}

	/// <summary>Turns by "z" whole turns, in "time" or at "speed" degrees a second.</summary>
	public static void RotateBy(GameObject target, Hashtable args)
	{
		float z = target.transform.localEulerAngles.z, by = F(args["z"]) * 360;
		if (args.Contains("speed")) args["time"] = Math.Abs(by) / F(args["speed"]);
		args["islocal"] = true;
		Launch(target, "rotate", args, z, z + by);
	}

	/// <summary>Tweens the colour of the target's and its children's sprites.</summary>
	public static void ColorTo(GameObject target, Color color, float time) { Launch(target, "color", Hash("time", time), null, color); }

	/// <summary>Tweens the alpha of the target's and its children's sprites to "alpha".</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, "color", args, null, F(args["alpha"])); }

	/// <summary>Stops every tween, on inactive objects too.</summary>
	public static void Stop() { All().ForEach(t => t.End()); }
	public static void StopByName(string name) { All().Where(t => t.tweenName == name).ToList().ForEach(t => t.End()); }
	public static void Pause(GameObject target) { Tweens(target).ForEach(t => t.enabled = false); }
	public static void Resume(GameObject target) { Tweens(target).ForEach(t => t.enabled = true); }
	public static int Count(GameObject target) { return Tweens(target).Count; }

	static System.Collections.Generic.List<iTween> All()
	{
		return Engine.All().SelectMany(Tweens).ToList();
	}

	static System.Collections.Generic.List<iTween> Tweens(GameObject target)
	{
		return target.GetComponents<iTween>().Where(t => !t.done).ToList();
	}

	static float F(object o) { return Convert.ToSingle(o); }
	static bool IsLocal(Hashtable args) { return args["islocal"] is bool && (bool)args["islocal"]; }

	/// <summary>A new tween replaces one of the same kind on the target (a value tween: the same
	/// "onupdate").</summary>
	static void Launch(GameObject target, string type, Hashtable args, object from, object to)
	{
		string onUpdate = args["onupdate"] as string;
		Tweens(target).Where(t => t.type == type && t.onUpdate == onUpdate).ToList().ForEach(t => t.End());
		iTween tw = target.AddComponent<iTween>();
		tw.type = type;
		tw.from = from;
		tw.to = to;
		tw.time = args.Contains("time") ? F(args["time"]) : 1f;
		tw.tweenName = args["name"] as string;
		tw.onUpdate = onUpdate;
		tw.onComplete = args["oncomplete"] as string;
		tw.onCompleteParams = args["oncompleteparams"];
		tw.loop = "loop".Equals(Convert.ToString(args["looptype"]));
		tw.isLocal = IsLocal(args);
		tw.ease = args["easetype"] == null ? EaseType.linear : (EaseType)Enum.Parse(typeof(EaseType), args["easetype"].ToString());
		if (type == "color") {
			tw.renderers = target.GetComponentsInChildren<SpriteRenderer>(true);
			tw.fromColors = tw.renderers.Select(r => r.color).ToArray();
		}
	}

	void End()
	{
		done = true;
		Destroy(this);
	}

	void Update()
	{
		if (done) return;
		elapsed += Time.deltaTime;
		float t = time <= 0 ? 1 : Mathf.Min(1, elapsed / time);
		Apply(ease == EaseType.easeOutSine ? Mathf.Sin(t * Mathf.PI / 2) : t);
		if (t < 1) return;
		if (loop) {
			elapsed -= time;
			return;
		}
		End();
		if (onComplete != null) SendMessage(onComplete, onCompleteParams);
	}

	void Apply(float t)
	{
		if (type == "value") {
			if (onUpdate != null) SendMessage(onUpdate, Lerp(from, to, t));
		} else if (type == "move") {
			Vector3 p = Vector3.Lerp((Vector3)from, (Vector3)to, t);
			if (isLocal) transform.localPosition = p;
			else transform.position = p;
		} else if (type == "rotate") {
			Vector3 e = new Vector3(0, 0, Mathf.Lerp((float)from, (float)to, t));
			if (isLocal) transform.localEulerAngles = e;
			else transform.eulerAngles = e;
		} else {
			for (int i = 0; i < renderers.Length; i++) {
				Color c = fromColors[i];
				renderers[i].color = to is Color ? Color.Lerp(c, (Color)to, t) : new Color(c.r, c.g, c.b, Mathf.Lerp(c.a, (float)to, t));
			}
		}
	}

	static object Lerp(object a, object b, float t)
	{
		if (a is Vector2) return Vector2.Lerp((Vector2)a, (Vector2)b, t);
		if (a is Vector3) return Vector3.Lerp((Vector3)a, (Vector3)b, t);
		if (a is Color) return Color.Lerp((Color)a, (Color)b, t);
		return Mathf.Lerp(F(a), F(b), t);
	}
}
