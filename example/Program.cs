using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine host's part: builds the scene, runs its frames and turns typed commands into clicks,
/// taps, keys and drags, printing a status line after each command.
/// </summary>
public static class Program
{
	public static void Main()
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		StageManager sm = Scene.Build();
		Engine.Frame();
		Console.WriteLine(Status(sm));
		string line;
		while ((line = Console.ReadLine()) != null) {
			string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			if (words[0] == "quit") break;
			if (!Run(words)) Console.WriteLine("? " + line);
			Console.WriteLine(Status(sm));
			if (Engine.QuitRequested) {
				Console.WriteLine("the game quit");
				break;
			}
		}
	}

	static float Number(string[] words, int i, float otherwise)
	{
		float value;
		return words.Length > i && float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : otherwise;
	}

	static bool Run(string[] words)
	{
		string arg = words.Length > 1 ? words[1] : "";
		switch (words[0]) {
		case "click":
			if (!Scene.Click(arg)) return false;
			break;
		case "tap":
			Engine.Tap(Number(words, 1, Screen.width / 2f), Number(words, 2, Screen.height / 2f));
			break;
		case "key":
			KeyCode key;
			if (!Enum.TryParse(arg, out key)) return false;
			Engine.Key(key);
			break;
		case "drag":
			GameObject g = Scene.Find(arg);
			if (g == null) return false;
			Engine.Drag(g, Number(words, 2, 0));
			return true;
		case "wait":
			Engine.RunSeconds(Number(words, 1, 1));
			return true;
		case "pause":
		case "resume":
			Engine.Pause(words[0] == "pause");
			break;
		case "look":
			return Look(arg);
		default:
			return false;
		}
		Engine.Frame();
		return true;
	}

	/// <summary>The screen, stages, audio, the fish, the open screens and the camera.</summary>
	public static string Status(StageManager sm)
	{
		string screen = Active("GameUI") ? "game" : Active("StageSelectUI") ? "stage select" : Active("TitleUI") ? "title" : "-";
		Colorball fish = UnityEngine.Object.FindObjectOfType<Colorball>();
		string fishText = fish == null ? "none" : string.Format("{0} {1} {2}", fish.getColor(), fish.getStep(),
			fish.IsInTrack() ? "on " + fish.transform.parent.name : "flying");
		return string.Format("[{0}] stage {1}, open up to {2} | audio {3}, listener {4} | fish {5} | clear {6}, ad {7}, panel {8} | camera x {9:0.00}",
			screen, sm.GetActiveLevel(), sm.GetNextLevel(), sm.IsAudioOn() ? "on" : "off", AudioListener.pause ? "paused" : "playing",
			fishText, YesNo("ClearUI"), YesNo("AdUI"), YesNo("ControlPanel"), Camera.main.transform.position.x);
	}

	static bool Active(string name)
	{
		GameObject g = Scene.Find(name);
		return g != null && g.activeInHierarchy;
	}

	static string YesNo(string name) { return Active(name) ? "open" : "shut"; }

	static bool Look(string name)
	{
		GameObject g = Scene.Find(name);
		if (g == null) return false;
		Console.WriteLine("{0}: {1}, at {2}, z {3:0.0}, scale {4}", g.name, g.activeInHierarchy ? "active" : "inactive",
			g.transform.position, g.transform.eulerAngles.z, g.transform.localScale);
		foreach (Component c in g.GetComponents<Component>()) {
			string text = Describe(c);
			if (text != null) Console.WriteLine("  " + c.GetType().Name + ": " + text);
		}
		return true;
	}

	static string Describe(Component c)
	{
		SpriteRenderer sr = c as SpriteRenderer;
		if (sr != null) return "colour " + sr.color + (sr.sprite != null ? ", sprite " + sr.sprite.name : "") + (sr.enabled ? "" : ", hidden");
		if (c is Text) return "\"" + ((Text)c).text + "\", colour " + ((Text)c).color + ", size " + ((Text)c).fontSize;
		if (c is Button) return ((Button)c).interactable ? "interactable" : "not interactable";
		if (c is AudioSource) return ((AudioSource)c).isPlaying ? "playing" : "silent";
		if (c is Animation) return (((Animation)c).isPlaying ? "playing " : "stopped ") + ((Animation)c).playedClip;
		if (c is ParticleSystem) return "start colour " + ((ParticleSystem)c).startColor + ", " + ((ParticleSystem)c).particleCount + " particles";
		Animator a = c as Animator;
		if (a != null) {
			return "state '" + a.state + "', triggers [" + string.Join(", ", a.triggers) + "], "
				+ string.Join(", ", a.parameters.Select(p => p.Key + "=" + p.Value));
		}
		return c is Transform ? null : "";
	}
}
