using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays the example's scene on the engine stand-in, with its own PlayerPrefs file.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected StageManager sm;
	readonly string prefs = Path.GetTempFileName();

	protected GameTest()
	{
		File.Delete(prefs);
		PlayerPrefs.path = prefs;
		Launch();
	}

	public void Dispose()
	{
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("LANG", null);
		Assert.Empty(Engine.Errors);
	}

	/// <summary>Starts the program (again): a new scene reading the saved values.</summary>
	protected void Launch()
	{
		Engine.Reset();
		sm = Scene.Build();
		Engine.Frame();
	}

	/// <summary>Saves progress up to level and restarts the program.</summary>
	protected void Unlock(int level)
	{
		SecurePlayerPrefs.SetString("next", level.ToString(), (string)Get(sm, "password"));
		PlayerPrefs.Save();
		Launch();
	}

	/// <summary>Starts the program and plays stage from the title.</summary>
	protected void Play(int stage)
	{
		if (sm.GetNextLevel() < stage) Unlock(stage);
		else Launch();
		Click("Start");
		Click("Stage" + stage);
	}

	protected static void Click(string name)
	{
		Scene.Click(name);
		Engine.Frame();
	}

	protected static void Tap()
	{
		Engine.Tap(Screen.width / 2f, Screen.height / 2f);
		Engine.Frame();
	}

	protected static void Key(KeyCode key)
	{
		Engine.Key(key);
		Engine.Frame();
	}

	protected static void Wait(float seconds) { Engine.RunSeconds(seconds); }
	protected static GameObject Find(string name) { return Scene.Find(name); }
	protected static bool Active(string name) { return Find(name).activeInHierarchy; }
	protected static T Get<T>(string name) where T : Component { return Find(name).GetComponent<T>(); }
	protected static Colorball Fish { get { return UnityEngine.Object.FindObjectOfType<Colorball>(); } }
	protected static string Track { get { return Fish.IsInTrack() ? Fish.transform.parent.name : "flying"; } }
	protected string Status { get { return Program.Status(sm); } }

	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

	/// <summary>A private member of a game object, as the inspector or the game itself sees it.</summary>
	protected static object Get(object target, string field) { return target.GetType().GetField(field, Any).GetValue(target); }
	protected static void Set(object target, string field, object value) { target.GetType().GetField(field, Any).SetValue(target, value); }
	protected static object Call(object target, string method, params object[] args)
	{
		return target.GetType().GetMethod(method, Any).Invoke(target, args);
	}

	/// <summary>Clears stage 1: the tutorial stops the track where a tap sends the fish to the goal.</summary>
	protected void ClearStage1()
	{
		Play(1);
		Wait(3);
		Tap();
		Wait(3);
	}
}
