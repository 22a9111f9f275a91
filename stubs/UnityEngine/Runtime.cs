// Stand-in for the Unity engine's runtime services: Time, Input, Screen, Application, AudioListener,
// PlayerPrefs (a plain text file), the orthographic Camera and Social (sign-in and achievements).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum KeyCode { Escape, B, G, R }
	public enum RuntimePlatform { Android }
	public enum SystemLanguage { Chinese, English, Japanese }

	public static class Time
	{
		public static float deltaTime { get { return Engine.FrameTime; } }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool mouseDown, pendingMouse;
		internal static List<KeyCode> keys = new List<KeyCode>(), pendingKeys = new List<KeyCode>();

		/// <summary>
		/// Only button 0 ever reports a press in this stub, unlike Unity, where buttons 1 and 2
		/// report their own presses.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

		internal static void BeginFrame()
		{
			mouseDown = pendingMouse;
			pendingMouse = false;
			keys = pendingKeys;
			pendingKeys = new List<KeyCode>();
		}

		internal static void EndFrame()
		{
			mouseDown = false;
			keys.Clear();
		}
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed, settable fields in this stub; in Unity they are read-only properties
		/// giving the actual screen size.
		/// </summary>
		public static int width = 960;
		public static int height = 640;
	}

	public static class Application
	{
		/// <summary>The game's platform; the back key is Android's.</summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate = -1;

		/// <summary>From the process's language setting, LANG (ja, zh; otherwise English).</summary>
		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = Environment.GetEnvironmentVariable("LANG") ?? "";
				if (lang.StartsWith("ja")) return SystemLanguage.Japanese;
				if (lang.StartsWith("zh")) return SystemLanguage.Chinese;
				return SystemLanguage.English;
			}
		}

		public static void Quit() { Engine.QuitRequested = true; }
		/// <summary>
		/// In this stub the URL is only recorded through Engine.Report; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Engine.Report("open " + url); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	/// <summary>Saved values, kept as key=value lines in the file at path (a setting; the
	/// PLAYERPREFS environment variable, or PlayerPrefs.txt in the working folder).</summary>
	public static class PlayerPrefs
	{
		public static string path = Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "PlayerPrefs.txt";
		internal static Dictionary<string, string> values;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null) {
					values = !File.Exists(path) ? new Dictionary<string, string>() : File.ReadAllLines(path)
						.Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')), l => l.Substring(l.IndexOf('=') + 1));
				}
				return values;
			}
		}

		public static void SetString(string key, string value) { Values[key] = value; }
		public static string GetString(string key) { string v; return Values.TryGetValue(key, out v) ? v : ""; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		/// <summary>The active camera tagged MainCamera.</summary>
		public static Camera main
		{
			get { return Engine.Find<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); }
		}

		float HalfWidth() { return orthographicSize * Screen.width / Screen.height; }

		/// <summary>
		/// Ignores the camera's rotation and always assumes an orthographic view, unlike Unity,
		/// which projects through the camera's full transform and projection.
		/// </summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x + HalfWidth()) / (2 * HalfWidth()) * Screen.width,
				(p.y - c.y + orthographicSize) / (2 * orthographicSize) * Screen.height, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x / Screen.width * 2 - 1) * HalfWidth(),
				c.y + (p.y / Screen.height * 2 - 1) * orthographicSize, c.z + p.z);
		}
	}

	public static class Social
	{
		/// <summary>The platform a service activated; none signs nobody in.</summary>
		public static ISocialPlatform Active;

		public static ILocalUser localUser { get { return Active == null ? (ILocalUser)new Nobody() : Active.localUser; } }

		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			if (Active == null) callback(false);
			else Active.ReportProgress(id, progress, callback);
		}

		public static void ShowAchievementsUI()
		{
			if (Active != null) Active.ShowAchievementsUI();
		}

		class Nobody : ILocalUser
		{
			public bool authenticated { get { return false; } }
			public void Authenticate(Action<bool> callback) { callback(false); }
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string id, double progress, Action<bool> callback);
		void ShowAchievementsUI();
	}
}
