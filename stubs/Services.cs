// Stand-ins for the ad services (ADCAdManager for video ads, AdMobManager), the device's share
// sheet and the CurveTrail trail renderer. Plain stand-ins: nothing is shown; they report instead.
using System;
using UnityEngine;

public class ADCAdManager
{
	public static readonly ADCAdManager Instance = new ADCAdManager();
	public bool initiated;

	public void ForceInitiate() { initiated = true; }

	/// <summary>Plays a video ad; the stand-in reports it and calls back at once, finished.</summary>
	public void PlayVideoAd(Action onFinished)
	{
		Engine.Report("video ad played");
		onFinished();
	}
}

public class AdMobManager
{
	public static readonly AdMobManager Instance = new AdMobManager();
	public bool initiated;

	public void ForceInitiate() { initiated = true; }
}

public static class ShareSheet
{
	/// <summary>Opens the device's share sheet with text; the stand-in prints it.</summary>
	public static void Share(string text) { Engine.Report("share: " + text); }
}

/// <summary>A trail renderer; keeps its colours.</summary>
public class CurveTrail : MonoBehaviour
{
	public Color StartColor;
	public Color EndColor;
}
