/*
 * Checks the game's rules by driving stages through the shared test helpers. Each fact unlocks or
 * plays a stage, then reaches private fields and methods by name through Call, Set and Get to
 * force exact colours, steps and collider hits. It advances simulated time with Wait and asserts
 * on fish state, stage-manager results, status strings and which objects are active.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The rules, branches and error paths the game's play rests on.</summary>
public class RuleTests : GameTest
{
	[Fact]
	public void UnreadableSavedProgressFallsBackToStage1()
	{
		Unlock(3);
		Assert.Equal(3, sm.GetNextLevel());
		Assert.NotEqual("3", SecurePlayerPrefs.GetString("next", "another password"));
		// The save file must hold exactly one line. The hashed key is everything up to and
		// including the first '=', so the value can be swapped while the key stays the same.
		string line = File.ReadAllLines(PlayerPrefs.path).Single(), hashedKey = line.Substring(0, line.IndexOf('=') + 1);
		Assert.Equal(32, Convert.FromBase64String(line.Substring(hashedKey.Length + 4)).Length); // AES: a 16-byte IV and one block
		File.WriteAllText(PlayerPrefs.path, hashedKey + "RJXj0pyj50pLqk8ArvcNiA=="); // stage 2 as saved with DES before
		Launch();
		Assert.Equal(2, sm.GetNextLevel());
		// Every stored value is replaced by unreadable text while its key is kept, so the next
		// load has to fail to read the value and fall back.
		File.WriteAllLines(PlayerPrefs.path, File.ReadAllLines(PlayerPrefs.path).Select(l => l.Substring(0, l.IndexOf('=') + 1) + "tampered!"));
		Launch();
		// An unreadable value comes back as an empty string instead of throwing, and GetNextLevel
		// then falls back to stage 1.
		Assert.Equal("", SecurePlayerPrefs.GetString("next", (string)Get(sm, "password")));
		Assert.Equal(1, sm.GetNextLevel());
	}

	[Fact]
	public void StageManagerKeepsProgressLastStageAdsAndMuteInBounds()
	{
		Unlock(3);
		Play(1);
		sm.SetAdAble(true);
		sm.ShowAdUI(true);
		Assert.Contains("ad shut", Status);
		Wait(3);
		Tap();
		Wait(3);
		Assert.Contains("clear open", Status);
		// Clearing stage 1 must not lower saved progress below the level 3 that was already
		// unlocked.
		Assert.Equal(3, sm.GetNextLevel());

		Click("Back");
		Click("Stage3");
		sm.ShowClearUI(true);
		Click("AdControl");
		Assert.Contains("ad shut", Status);
		sm.ShowClearUI(false);
		// Muting before AdControl and Close leaves AudioListener paused, so closing the ad panel
		// must not undo the mute.
		sm.ToggleAudioSetting();
		Click("AdControl");
		Click("Close");
		Assert.True(AudioListener.pause);

		Unlock(4);
		Play(4);
		// Stage 4 is the last one played here, so asking for the next stage leaves the active
		// level at 4.
		sm.StartNextStage();
		Assert.Equal(4, sm.GetActiveLevel());
	}

	[Fact]
	public void ColourStepFollowsTheChangerTypeColourCapAndUse()
	{
		Play(2);
		Colorball fish = Fish;
		ColorChanger plus = Get<ColorChanger>("PlusChanger"), minus = Get<ColorChanger>("MinusChanger");
		// Forces a colour and step, then applies one changer. Black 0 plus goes to red 1, minus at
		// 0 stays, black 2 plus is unchanged, red 4 is the cap, and red 1 minus goes to 0 but
		// keeps red.
		void Check(ColorChanger c, string color, int step, string wantColor, int wantStep)
		{
			Set(fish, "currentColor", color);
			Set(fish, "currentStep", step);
			Call(fish, "changeColorStep", c);
			Assert.Equal(wantColor, fish.getColor());
			Assert.Equal(wantStep, fish.getStep());
		}
		Check(plus, "black", 0, "red", 1);
		Check(minus, "black", 0, "black", 0);
		Check(plus, "black", 2, "black", 2);
		Check(plus, "red", 4, "red", 4);
		Check(minus, "red", 1, "red", 0);

		Set(fish, "ableToChangeColor", true);
		Set(fish, "currentStep", 1);
		// Starting from step 1, the passes go plus to 2, a second plus stays at 2, minus goes to
		// 1, and plus returns to 2.
		foreach (var pass in new[] { (plus, 2), (plus, 2), (minus, 1), (plus, 2) }) {
			Call(fish, "PassColorChanger", pass.Item1.GetComponent<Collider2D>());
			Assert.Equal(pass.Item2, fish.getStep());
		}
	}

	[Fact]
	public void SuperChangerFlowWallTurnAndAdRewardsFollowTheirRules()
	{
		Play(3);
		Colorball fish = Fish;
		ColorChangerSuper super = Get<ColorChangerSuper>("SuperChanger");
		Collider2D superCollider = super.GetComponent<Collider2D>();
		Set(fish, "currentStep", 2);
		// At step 2 the super changer turns solid and the fish becomes red. The trigger is reset
		// afterwards so the next pass can enter it.
		Call(fish, "PassColorChangerSuper", superCollider);
		Assert.False(superCollider.isTrigger);
		Assert.Equal("red", fish.getColor());
		superCollider.isTrigger = true;
		Set(fish, "currentStep", 0);
		Call(fish, "PassColorChangerSuper", superCollider);
		Assert.Equal("black", fish.getColor());
		Assert.Equal(1, fish.getStep());
		Assert.Equal("red", super.getEnabledColor());

		Collider2D flow = Get<Collider2D>("Flow");
		// Entering the flow sets inFlow, and the flag must clear again within half a second.
		Call(fish, "OnTriggerEnter2D", flow);
		Assert.True((bool)Get(fish, "inFlow"));
		Wait(0.5f);
		Assert.False((bool)Get(fish, "inFlow"));

		// Pairs on either side of 360/0 check the wraparound: 10 against 300 turns right just like
		// 350 does, while 200 does not.
		Assert.True((bool)Call(fish, "ShouldTurnRight", 350f, 300f));
		Assert.True((bool)Call(fish, "ShouldTurnRight", 10f, 300f));
		Assert.False((bool)Call(fish, "ShouldTurnRight", 200f, 300f));
		Assert.True((bool)Call(fish, "ShouldTurnRight", 100f, 90f));
		Assert.False((bool)Call(fish, "ShouldTurnRight", 300f, 90f));

		// Forty draws in a row must each land on a different step from the current one.
		for (int i = 0; i < 40; i++) {
			int step = fish.getStep();
			fish.ChangeStepRandom();
			Assert.NotEqual(step, fish.getStep());
		}
		for (int i = 0; i < 4; i++) {
			string track = Track;
			fish.ChangePosRandom();
			Assert.NotEqual(track, Track);
		}
	}

	[Fact]
	public void SlowFishRestartsTheStage()
	{
		Play(2);
		GameObject stage = sm.GetActiveStage();
		Wait(3.5f);
		Tap();
		// Forcing horizontal speed down to 1.4 must reload the stage, so a new active stage object
		// appears.
		Fish.GetComponent<Rigidbody2D>().velocity = new Vector2(1.4f, 0);
		Wait(0.1f);
		Assert.NotEqual(stage, sm.GetActiveStage());
	}

	[Fact]
	public void GoalLetsOtherColoursPassAndClearsWithEitherClearType()
	{
		Play(3);
		Goal goal = Get<Goal>("Goal");
		Collider2D fishCollider = Fish.GetComponent<Collider2D>();
		// Neither case clears the stage: the clear panel stays shut and the track resets to
		// TrackA.
		foreach (var (color, step) in new[] { ("red", 1), ("black", 0) }) {
			Set(Fish, "currentColor", color);
			Set(Fish, "currentStep", step);
			Call(goal, "OnTriggerEnter2D", fishCollider);
			Wait(2);
			Assert.Contains("clear shut", Status);
			Assert.Equal("TrackA", Track);
		}
		// A black fish at step 1 clears, and the clear panel opens between 1.4 and 1.6 seconds
		// after the hit.
		Set(Fish, "currentStep", 1);
		Call(goal, "OnTriggerEnter2D", fishCollider);
		Wait(1.4f);
		Assert.Contains("clear shut", Status);
		Wait(0.2f);
		Assert.Contains("clear open", Status);

		Play(4);
		Call(Get<Goal>("Goal"), "OnTriggerEnter2D", Fish.GetComponent<Collider2D>());
		Wait(1);
		Assert.Equal(2f, Get<Animator>("GoalEffect").parameters["SetGoalEffect"]);
		Assert.True(Find("GoalParticle").GetComponent<ParticleSystem>().isPlaying);
		// The stage-4 goal plays its effect first, so the panel opens only between 3.9 and 4.1
		// seconds.
		Wait(2.9f);
		Assert.Contains("clear shut", Status);
		Wait(0.2f);
		Assert.Contains("clear open", Status);
	}

	[Fact]
	public void TutorialsStepAsTheirCountsSay()
	{
		Play(1);
		// With rotateCount forced to 2, the first tutorial text is still hidden at 3 seconds and
		// fully shown by 7.
		Set(Get<Tutorial_Stopper>("Stopper"), "rotateCount", 2);
		Wait(3);
		Assert.Equal(0, Get<Text>("TutorialOne").color.a);
		Wait(4);
		Assert.Equal(1, Get<Text>("TutorialOne").color.a);

		Play(2);
		Fish.disableTouch();
		// Index 0 stays unused, so clips[i] holds the clips played after tap i.
		string[] clips = new string[15];
		for (int i = 1; i <= 14; i++) {
			Tap();
			clips[i] = Get<Animation>("Stuff0").playedClip + " " + Get<Animation>("Stuff1").playedClip + " " + Get<Animation>("Stuff5").playedClip;
		}
		Assert.Equal("Clip0 Clip1 ", clips[1]);
		Assert.Equal("Clip0 Clip2nd ", clips[2]);
		Assert.Equal("Clip0 Clip2nd Clip2nd", clips[6]);
		Assert.Equal("FishClip2nd Clip2nd Clip2nd", clips[12]);
		Assert.False(Active("Stuff0"));
		Assert.False(Active("Stuff10"));
		Assert.True(Active("Stuff11"));
		Assert.True(Active("Stuff12"));

		TutorialController02 guide = Get<TutorialController02>("Guide02");
		Call(guide, "OnTriggerEnter2D", Get<Collider2D>("MinusChanger"));
		Assert.True(Active("Layer1Text"));
		Call(guide, "OnTriggerEnter2D", Fish.GetComponent<Collider2D>());
		Assert.True(Active("Layer2Text") && Active("LineLeft") && !Active("LineRight"));
		Call(guide, "OnTriggerEnter2D", Fish.GetComponent<Collider2D>());
		Assert.True(Active("Layer3Text") && Active("GoalGlow") && !Active("ChangerText"));
		Assert.True(Get<SpriteRenderer>("Goal").enabled);
		Call(guide, "OnTriggerEnter2D", Fish.GetComponent<Collider2D>());
		Assert.False(Active("LineLeft") || Active("LineRight"));

		// Stage 3 keeps the fish on TrackA until Go hides Panel21; only after that does a tap make
		// it fly.
		Play(3);
		Tap();
		Assert.Equal("TrackA", Track);
		Click("Go");
		Assert.False(Active("Panel21"));
		Tap();
		Assert.Equal("flying", Track);
	}

	[Fact]
	public void UnknownTextKeyShowsTheKey()
	{
		// A missing key is returned unchanged as its own text.
		Assert.Equal("no such text", Localization.LocalizeLanguage.Get("no such text"));
	}
}
