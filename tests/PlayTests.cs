using System;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test for each thing the game offers, played through the example's scene.</summary>
public class PlayTests : GameTest
{
	[Fact]
	public void ScreensWalkForwardAndBackByButtonsAndBackKey()
	{
		// The scene built by Launch registers its StageManager as the shared instance.
		Assert.Same(sm, StageManager.GetInstance);
		Assert.StartsWith("[title]", Status);
		Click("Start");
		Click("Stage1");
		Assert.StartsWith("[game] stage 1", Status);
		Click("Back");
		Assert.StartsWith("[stage select] stage 0", Status);
		Click("Back");
		Assert.StartsWith("[title]", Status);
		Click("Start");
		Click("Stage1");
		Key(KeyCode.Escape);
		Assert.StartsWith("[stage select]", Status);
		Key(KeyCode.Escape);
		Assert.StartsWith("[title]", Status);
		// Escape on the title calls Application.Quit, which in the stub only sets
		// Engine.QuitRequested, so the check before it proves the two earlier presses only stepped
		// back a screen.
		Assert.False(Engine.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ClearedStageOpensTheNextOneAcrossARestart()
	{
		Click("Start");
		Click("Stage2");
		// Stage 2 is locked on a fresh prefs file, so the click leaves the stage select in place.
		Assert.StartsWith("[stage select]", Status);
		ClearStage1();
		Assert.Equal(2, sm.GetNextLevel());
		// Launch rebuilds the scene from the saved file, so the repeated assertion proves the
		// progress was written, not just held in memory.
		Launch();
		Assert.Equal(2, sm.GetNextLevel());
		Click("Start");
		Click("Stage3");
		Assert.StartsWith("[stage select]", Status);
		Click("Stage2");
		Assert.StartsWith("[game] stage 2", Status);
	}

	[Fact]
	public void AudioSettingMutesIsSavedAndSurvivesPause()
	{
		Assert.True(Get<AudioSource>("GameBGM").isPlaying);
		Assert.True(Get<AudioSource>("EnvironmentBGM").isPlaying);
		Click("Start");
		Click("Settings");
		Click("Audio");
		Assert.True(AudioListener.pause);
		Assert.True(Active("AudioOff"));
		// After the restart the muted setting is read back from the saved file.
		Launch();
		Assert.False(sm.IsAudioOn());
		Assert.True(AudioListener.pause);
		// AudioListener.pause follows the saved setting through the engine's pause calls: it stays
		// true while audio is off, and it turns false only after the toggle and a later
		// Pause(false).
		Engine.Pause(false);
		Assert.True(AudioListener.pause);
		sm.ToggleAudioSetting();
		Engine.Pause(true);
		Assert.True(AudioListener.pause);
		Engine.Pause(false);
		Assert.False(AudioListener.pause);
	}

	[Fact]
	public void ControlPanelBlocksStageTapsWhileOpen()
	{
		Click("Start");
		Click("Settings");
		Assert.Contains("panel open", Status);
		// While the settings panel is open, the stage tap is ignored.
		Click("Stage1");
		Assert.StartsWith("[stage select]", Status);
		Click("Close");
		Click("Stage1");
		Assert.StartsWith("[game] stage 1", Status);
	}

	[Fact]
	public void TapLaunchesTheFishAndTheNextTrackCatchesIt()
	{
		Play(2);
		Wait(3.5f);
		Tap();
		Assert.Equal("flying", Track);
		Assert.True(Fish.touchSE.isPlaying);
		Assert.Equal("Base Layer.Moire", Get<Animator>("Ripple").state);
		Wait(1);
		Assert.Equal("TrackB", Track);
		Wait(1.5f);
		// The fish sits at distance 1 from the centre of its track's local space, checked to 2
		// decimal places.
		Assert.Equal(1f, ((Vector2)Fish.transform.localPosition).magnitude, 2);
		Assert.Contains("ToLeftMotion", Fish.GetComponent<Animator>().triggers);
		Fish.GetComponent<Animator>().state = "Base Layer.NormalState.straight";
		Fish.GetComponent<GoldFishMotion>().UpdateSkeletonMotion("ToRightMotion");
		Assert.False((bool)Get(Fish.GetComponent<GoldFishMotion>(), "changingBlend"));

		// The stage object is kept so that the tap from TrackB can be shown to reach the goal: the
		// active stage is replaced by another one and the fish starts again on TrackA.
		GameObject stage = sm.GetActiveStage();
		Tap();
		Wait(2);
		Assert.NotEqual(stage, sm.GetActiveStage());
		Assert.Equal("TrackA", Track);
	}

	[Fact]
	public void ColourChangersChangeTheStepOnceEachAndShowIt()
	{
		Play(2);
		Assert.True(Get<Animation>("ColorMark1").isPlaying);
		Assert.Equal(Find("ColorMark3").transform.position, Find("GoalMark").transform.position);
		// At step 1 the minus changer is off. After passing the plus changer the fish is at step
		// 2, that changer is spent and the minus changer is usable. A second pass reaches step 3,
		// removes OnceChanger from the stage and makes the plus changer usable again.
		Assert.False(Get<ColorChanger>("MinusChanger").isAble());
		Wait(3.5f);
		Tap();
		Wait(1);
		Assert.Equal(2, Fish.getStep());
		Assert.True(Get<Animation>("ColorMark2").isPlaying);
		Assert.False(Get<Animation>("ColorMark1").isPlaying);
		Assert.Contains("DestroyLineRed", Find("PlusChanger").transform.FindChild("InkDrop").GetComponent<Animator>().triggers);
		Assert.False(Get<ColorChanger>("PlusChanger").isAble());
		Assert.True(Get<ColorChanger>("MinusChanger").isAble());
		Assert.Contains("Show", Find("InkCircle").GetComponent<Animator>().triggers);
		Wait(2.25f);
		Tap();
		Wait(1);
		Assert.Equal(3, Fish.getStep());
		Assert.Null(sm.GetActiveStage().transform.FindChild("OnceChanger"));
		Assert.True(Get<ColorChanger>("PlusChanger").isAble());
		Assert.Equal("Base Layer.GoalGlowEffect", Get<Animator>("GoalGlow").state);
	}

	[Fact]
	public void SuperChangerColoursAColourlessFishAndFlipsEveryChanger()
	{
		Play(3);
		// Stage 3 waits for the Go button before play starts.
		Click("Go");
		Wait(3);
		Tap();
		Wait(0.8f);
		// One pass through the super changer turns the colourless fish black at step 1 and flips
		// the changers' colours: the super changer now gives red and the plus changer black.
		Assert.Equal("black", Fish.getColor());
		Assert.Equal(1, Fish.getStep());
		Assert.Equal("red", Get<ColorChangerSuper>("SuperChanger").getEnabledColor());
		Assert.Equal("black", Get<ColorChanger>("PlusChanger").getColor());
		Assert.True(Get<AudioSource>("SuperChanger").isPlaying);
		Wait(2.7f);
		Tap();
		Wait(0.9f);
		Assert.True(Fish.wallSE.isPlaying);
		Assert.True(Fish.GetComponent<Rigidbody2D>().velocity.x > 0);
		Wait(1);
		Assert.Equal("TrackB", Track);
		Assert.True(Get<BoxCollider2D>("SuperChanger").isTrigger);
	}

	[Fact]
	public void FlowTurnsTheFishToItsDirection()
	{
		Play(3);
		Click("Go");
		Wait(3);
		Tap();
		Wait(5.5f);
		Tap();
		Wait(1.5f);
		Vector2 v = Fish.GetComponent<Rigidbody2D>().velocity;
		// Velocity x must be 0 to 3 decimal places, so the flow has turned the fish fully upward.
		Assert.Equal(0, v.x, 3);
		Assert.True(v.y > 4);
	}

	[Fact]
	public void FishBouncesOffAWallWithSoundAndAQuickTurn()
	{
		Play(3);
		Click("Go");
		Wait(4);
		Tap();
		// The sign flip of velocity y between the tap and 0.7 s later is the bounce.
		Assert.True(Fish.GetComponent<Rigidbody2D>().velocity.y > 0);
		Wait(0.7f);
		Assert.True(Fish.wallSE.isPlaying);
		Assert.True(Fish.GetComponent<Rigidbody2D>().velocity.y < 0);
		Assert.Contains(Fish.GetComponent<Animator>().triggers, t => t.StartsWith("ToQuickTurn"));
		Wait(1);
		Assert.Equal("TrackA", Track);
	}

	[Fact]
	public void DisappearingTrackFadesReleasesTheFishAndHides()
	{
		Play(3);
		Click("Go");
		Wait(3);
		Tap();
		Wait(1);
		Assert.Equal("TrackB", Track);
		Wait(3);
		// Three seconds on TrackB, Piece0 has faded out while Piece9 is still opaque; three
		// seconds later the track is hidden and the fish is no longer on it.
		Assert.Equal(0, Get<SpriteRenderer>("Piece0").color.a, 3);
		Assert.Equal(1, Get<SpriteRenderer>("Piece9").color.a, 3);
		Wait(3);
		Assert.False(Active("Vanishing"));
		Assert.NotEqual("TrackB", Track);
	}

	[Fact]
	public void SwirlShrinksWithTheFishAndHandsItToTheOtherLayer()
	{
		Play(4);
		Wait(7);
		Tap();
		Wait(3.25f);
		Tap();
		Wait(1.5f);
		Assert.Equal("Swirl", Track);
		Assert.True(Find("Swirl").transform.localScale.x < 1);
		Wait(2);
		Assert.Equal("TrackD", Track);
		Assert.Equal(1, Find("Swirl").transform.localScale.x, 3);
		// After the hand-over Layer2 is at the origin and Layer1 sits 22.5 to the right, while the
		// camera is back at x 0.
		Assert.Equal(Vector3.zero, Find("Layer2").transform.position);
		Assert.Equal(22.5f, Find("Layer1").transform.position.x, 3);
		Assert.Equal(0, Camera.main.transform.position.x, 3);
		Assert.True(Find("InkWaterParticle").activeInHierarchy);
		Tap();
		Assert.Equal("flying", Track);
	}

	[Fact]
	public void GoalClearsTheStageSavesAndOffersShareRankAndNext()
	{
		ClearStage1();
		Assert.Contains("clear open", Status);
		Assert.Contains(AchievementList.achievements_wfs[0], PlayGamesPlatform.Instance.unlocked);
		// RankUs stays hidden with saved progress at 2. After Unlock(4), clearing stage 1 again
		// shows it.
		Assert.False(Active("RankUs"));
		Click("AirdropBtn");
		Assert.Contains("share: I cleared stage 1!", Engine.Reports);
		Click("Next");
		Assert.StartsWith("[game] stage 2", Status);

		Unlock(4);
		ClearStage1();
		Assert.True(Active("RankUs"));
		Click("RankUs");
		Assert.Contains("open market://details?id=PLACEHOLDER_WFS_BUILD", Engine.Reports);
	}

	[Fact]
	public void RetryRebuildsTheStageFromItsTemplate()
	{
		Play(2);
		GameObject stage = sm.GetActiveStage();
		Wait(3.5f);
		Tap();
		Wait(1);
		Assert.Equal(2, Fish.getStep());
		Click("Retry");
		Assert.Equal(2, sm.GetActiveLevel());
		Assert.NotEqual(stage, sm.GetActiveStage());
		Assert.Equal(1, Fish.getStep());
		Assert.Equal("TrackA", Track);
		// The fish's goal field must point to the rebuilt stage's Goal rather than the discarded
		// one.
		Assert.Same(Get<Goal>("Goal"), Get(Fish, "goal"));
		Assert.True(Get<ColorChanger>("PlusChanger").isAble());
	}

	[Fact]
	public void AdsRewardTheFishFromStage3()
	{
		Unlock(3);
		Play(1);
		// Ads are disabled on stage 1; Unlock(3) makes stage 3 reachable.
		Assert.False(Get<Button>("AdControl").interactable);
		Click("Back");
		Click("Stage3");
		Click("AdControl");
		Assert.Contains("ad open", Status);
		Click("adBtnNo1");
		Assert.NotEqual(0, Fish.getStep());
		Assert.Contains("video ad played", Engine.Reports);
		Assert.Contains("ad shut", Status);
		Assert.False(AudioListener.pause);
		Click("AdControl");
		Click("adBtnNo2");
		Assert.Equal("TrackB", Track);
		Click("AdControl");
		Click("adBtnNo3");
		Click("AdControl");
		Click("adBtnNo3");
		// The second adBtnNo3 in one attempt leaves the panel open, while after Retry the same
		// button works again and shuts it.
		Assert.Contains("ad open", Status);
		Click("Close");
		Click("Retry");
		Click("AdControl");
		Click("adBtnNo3");
		Assert.Contains("ad shut", Status);
	}

	[Fact]
	public void SignsInAtStartAndShowsAchievements()
	{
		Assert.True(Social.localUser.authenticated);
		// With Social.Active cleared, localUser is the stub's never-signed-in user, so
		// authenticated being true after the click shows that the Achievements button activates a
		// platform and signs in again.
		Social.Active = null;
		Click("Achievements");
		Assert.True(Social.localUser.authenticated);
		Assert.Contains(Engine.Reports, r => r.StartsWith("achievements:"));
	}

	[Fact]
	public void WideStageShowsTheMapThenFollowsTheFish()
	{
		Play(4);
		Wait(1);
		Assert.True(Active("MapPanel"));
		Assert.True(Camera.main.transform.position.x > 3);
		// The first tap only closes the map and brings the camera back to x 0; the fish stays on
		// TrackA.
		Tap();
		Assert.False(Active("MapPanel"));
		Assert.Equal(0, Camera.main.transform.position.x);
		Assert.Equal("TrackA", Track);
		// Subtracts the 1 s already waited and a further 2/60 s, so this tap comes at about the
		// moment of the 7 s tap in the swirl test, which has no map tap in between.
		Wait(7 - 1 - 2 / 60f);
		Tap();
		Wait(1.3f);
		float x = Camera.main.transform.position.x;
		Assert.True(x > 2 && x <= 14.5f);
		Wait(1);
		Assert.Equal("TrackB", Track);
	}

	[Fact]
	public void Stage1TutorialStopsTheTrackShowsTheHintAndAllowsOneLaunch()
	{
		Play(1);
		Assert.True(Active("TutorialPanel"));
		// The hint starts invisible and the first tap does not launch the fish; after 3 s the hint
		// is fully shown, the background animates and TrackA stops turning.
		Assert.Equal(0, Get<Text>("TutorialOne").color.a);
		Tap();
		Assert.Equal("TrackA", Track);
		Wait(3);
		Assert.Equal(1, Get<Text>("TutorialOne").color.a);
		Assert.True(Get<Animation>("TutorialBG").isPlaying);
		float z = Find("TrackA").transform.eulerAngles.z;
		Wait(0.5f);
		Assert.Equal(z, Find("TrackA").transform.eulerAngles.z);
		Tap();
		Wait(0.1f);
		Assert.Equal("flying", Track);
		Assert.True(Active("TutorialTwo"));
		Assert.False(Active("TutorialOne"));
		Assert.False(Get<Animation>("TutorialBG").isPlaying);
	}

	[Fact]
	public void TextsAndLogoFollowTheSystemLanguage()
	{
		Assert.Equal("Start", Get<Text>("Start").text);
		Assert.Equal(28, Get<Text>("Start").fontSize);
		Assert.Equal("LogoEN", Get<SpriteRenderer>("Logo").sprite.name);
		// LANG is read when the scene is built, so each change needs a Launch; Dispose clears it
		// for the next test.
		Environment.SetEnvironmentVariable("LANG", "ja_JP.UTF-8");
		Launch();
		Assert.Equal("スタート", Get<Text>("Start").text);
		Assert.Equal("LogoJP", Get<SpriteRenderer>("Logo").sprite.name);
		Environment.SetEnvironmentVariable("LANG", "zh_CN.UTF-8");
		Launch();
		Assert.Equal("开始", Get<Text>("Start").text);
		Assert.Equal("CNFont", Get<Text>("Start").font.name);
		Assert.Equal(Color.white, Get<Text>("Start").color);
		Assert.Equal("LogoCN", Get<SpriteRenderer>("Logo").sprite.name);
	}

	[Fact]
	public void StagePanelTurnsWithAVerticalDrag()
	{
		Click("Start");
		Engine.Drag(Find("StagePanel"), 100);
		// The panel turns 0.2 degrees per unit dragged, and the turn adds up across drags: 100
		// gives 20 degrees, then -50 takes 10 off, leaving 10.
		Assert.Equal(20, Find("StagePanel").transform.eulerAngles.z, 3);
		Engine.Drag(Find("StagePanel"), -50);
		Assert.Equal(10, Find("StagePanel").transform.eulerAngles.z, 3);
	}

	[Fact]
	public void SceneryAndEffectsRun()
	{
		Assert.Equal(60, Application.targetFrameRate);
		Wait(1.2f);
		// The colours are compared through ToString, so they only need to agree to two decimals.
		Assert.Equal(ColorManager.getInstance.getColor("red", 3).ToString(), Get<SpriteRenderer>("Body").color.ToString());
		Assert.NotEqual(0, Find("TitleTrack").transform.eulerAngles.z);
		Assert.True(Get<AudioSource>("Wind1").isPlaying || Get<AudioSource>("Wind2").isPlaying);

		Unlock(2);
		Click("Start");
		// The title's SelectTrack tween is kept so that the check after Back can show it was
		// replaced by a single new tween rather than resumed.
		iTween selectTurn = Get<iTween>("SelectTrack");
		Click("Stage2");
		// The ripple parameter may be either 1 or 2, so both are accepted.
		Assert.Contains(Get<Animator>("EnvRipple").parameters["EnvRipple"], new[] { 1f, 2f });
		Assert.Equal(0.25f, Fish.GetComponent<ParticleSystem>().startColor.a);
		Assert.Equal(98 / 255f, Fish.GetComponent<ParticleSystem>().startColor.r, 3);
		Wait(1.5f);
		Assert.True(Get<LineRenderer>("Trail1").startColor.a > 0);
		Assert.True(Get<CurveTrail>("Trail2").StartColor.a > 0);
		Key(KeyCode.B);
		Assert.Contains("DestroyLineBlack", Find("MinusChanger").transform.FindChild("InkDrop").GetComponent<Animator>().triggers);
		Wait(2);
		Tap();
		Wait(1);
		Transform ink = Find("PlusChanger").transform.FindChild("CurveInk");
		Assert.Contains("Hide", ink.GetComponent<Animator>().triggers);
		Assert.True((bool)Get(ink.FindChild("Effect").GetComponent<FadeOutParticleEffect>(), "fadingParticle"));
		Click("Back");
		Wait(0.5f);
		Assert.Equal(1, iTween.Count(Find("SelectTrack")));
		Assert.NotSame(selectTurn, Get<iTween>("SelectTrack"));
	}
}
