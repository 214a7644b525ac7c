/*
 * xUnit tests that start the game afresh for each test through Program.Start, drive it with the
 * example's commands and frame runs, and check scene objects, status lines and the console lines
 * the run writes. xUnit makes a new GameTests for each test, so the constructor resets static
 * fields a previous test changed before starting again. The engine keeps its scene and level in
 * statics as well, which is why parallel runs are turned off. Do captures the console around an
 * action and appends it to output, so assertions can search or count lines across a whole test.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
	/// <summary>
	/// Everything every Do call caught during this test, in order.
	/// </summary>
	string output = "";

	/// <summary>
	/// A fresh start of the game, as the example makes it; what it writes is kept in output.
	/// </summary>
	public GameTests()
	{
		// Config and Program keep these in statics that survive from test to test; they go back to
		// the values a first start sees.
		Config.Initialized = false;
		Config.CurrentBallIndex = 0;
		Program.lifted = true;
		// Start loads level 0 and sends Awake; what that writes lands in output too.
		Do(Program.Start);
	}

	string Do(Action a)
	{
		StringWriter w = new StringWriter();
		TextWriter o = Console.Out;
		Console.SetOut(w);
		// The finally puts the real console back even when the action throws, so later writes are
		// not lost in this writer.
		try { a(); } finally { Console.SetOut(o); }
		output += w;
		return w.ToString();
	}

	/// <summary>
	/// What a command writes, its status line last.
	/// </summary>
	string Command(string line)
	{
		string status = null;
		// The captured text comes first and the returned status last, with nothing between them,
		// which is what the EndsWith checks rely on.
		return Do(() => status = Program.Command(line)) + status;
	}

	static int Count(string text, string line)
	{
		// Escaping makes the line a literal pattern, so "sound: bawlSound" (pins) and "sound:
		// bowlSound" are counted apart.
		return Regex.Matches(text, Regex.Escape(line)).Count;
	}

	static GameObject Tagged(string tag)
	{
		return GameObject.FindWithTag(tag);
	}

	void ToLane()
	{
		Do(() => Program.Run(60));
		// After 60 menu frames the click runs 150 more; by then the status must be the lane's,
		// with only total and name filled.
		Assert.EndsWith("level 1: total 0 name Player", Command("click PLAY"));
	}

	[Fact]
	public void MenuFadesInThenCyclesBallsAndPlayLoadsTheLaneOnceAfterTheFadeOut()
	{
		Transform overlay = Tagged("light.effect").transform;
		// The overlay covers the 1024 by 768 screen and sits at its centre, 512 by 384.
		Assert.Equal(new Vector3(1024, 768, 0), overlay.localScale);
		Assert.Equal(new Vector3(512, 384, 0), overlay.position);
		Assert.Single(Engine.scene, o => o.GetComponent<Config>() != null);

		Assert.EndsWith("level 0: ball Ball1; buttons: PLAY, Prev Ball, Next Ball", Command("click PLAY"));
		Assert.Contains("ball Ball2;", Command("click Next Ball"));
		Assert.Contains("ball Ball3;", Command("click Next Ball"));
		// Next Ball wraps from Ball3 to Ball1, and Prev Ball from Ball1 back to Ball3.
		Assert.Contains("ball Ball1;", Command("click Next Ball"));
		Assert.Contains("ball Ball3;", Command("click Prev Ball"));
		Assert.Equal("Ball3", Tagged("ball").renderer.material.mainTexture.name);

		int loads = 0;
		Action lane = Engine.levels[1];
		// Engine.Load calls levels[level](), so wrapping the lane's builder counts how often the
		// lane is built.
		Engine.levels[1] = () => { loads++; lane(); };
		Engine.click = "PLAY";
		Do(() => Program.Run(95));
		Assert.Equal(0, Application.loadedLevel);
		// Through 95 frames after the click the menu is still loaded and its last OnGUI drew no
		// button.
		Assert.Empty(Engine.drawn);
		Do(() => Program.Run(60));
		// Within the next 60 frames the lane is built exactly once.
		Assert.Equal(1, loads);
		Assert.Equal(1, Application.loadedLevel);

		// The lane's sheet is printed on unloading, so the status after the last newline is the
		// menu's.
		Assert.StartsWith("level 0", Command("click Menu").Split('\n').Last());
		Assert.DoesNotContain(Engine.scene, o => o.GetComponent<Config>() != null);
	}

	[Fact]
	public void ConfigDressesTheMenu()
	{
		Material slot0 = Tagged("alley").renderer.materials[0];
		// One frame runs Start on every component of the menu.
		Do(Engine.Frame);
		Assert.Equal(10, Config.EndShotDelay);
		Assert.Equal(new[] { "Back", "Roof", "Walls", "Walls" }, Tagged("room").renderer.materials.Select(m => m.name));
		Assert.Equal("Colons", Tagged("colons").renderer.materials[0].name);
		// Slot 0 of the alley keeps the same material object, and a second slot follows it.
		Assert.Same(slot0, Tagged("alley").renderer.materials[0]);
		Assert.Equal("Alley", Tagged("alley").renderer.materials[1].name);
		Assert.Equal("Floor", Tagged("ball_area").renderer.materials[0].name);
		Assert.Equal("AlleyBorderCap", Tagged("alley.border.cap").renderer.materials[0].name);
		Assert.Equal("AlleyBorder", Tagged("alley.border").renderer.materials[0].name);
		Assert.Equal("AlleyTopBorder", Tagged("alley.border.top").renderer.materials[0].name);
		Assert.Equal("Ball1", Tagged("ball").renderer.materials[0].mainTexture.name);
		Assert.Equal("FrontBanner", Tagged("banner.front").renderer.materials[0].mainTexture.name);
		Assert.Equal("RightBanner3", Tagged("banner.right.3").renderer.materials[0].mainTexture.name);
		Assert.Equal("LeftBanner1", Tagged("banner.left.1").renderer.materials[0].mainTexture.name);
		Assert.Contains("sound: StartClip", output);
	}

	[Fact]
	public void ConfigDressesTheLaneWithThePlayerAndTheMainMusic()
	{
		ToLane();
		Assert.Equal("PlayersPhoto", Tagged("photo").guiTexture.texture.name);
		Assert.Equal("Player", Tagged("name").guiText.text);
		Assert.Equal("MainClip", Tagged("ball").audio.clip.name);
		Assert.Contains("sound: MainClip", output);
	}

	[Fact]
	public void AdsStartOnTheMenu()
	{
		Do(Engine.Frame);
		Assert.Contains("AdMob init: YOUR_ADMOB_AD_UNIT_ID\nAdMob banner: smartBanner BottomLeft", output);
		Assert.Contains("Chartboost init: YOUR_CHARTBOOST_APP_ID YOUR_CHARTBOOST_APP_SIGNATURE\nChartboost interstitial shown\nChartboost interstitial cached", output);
	}

	[Fact]
	public void MenuBallKeepsSpinning()
	{
		// 250 frames of 0.02 s are 5 s; with the 2 s spin clip set in Program.Menu, three plays
		// are expected.
		Assert.Equal(3, Count(Do(() => Program.Run(250)), "animation: spin"));
	}

	[Fact]
	public void BallFollowsThePointerAndADragTowardThePinsLaunchesItOnce()
	{
		ToLane();
		Transform ball = Tagged("ball").transform, cam = Tagged("MainCamera").transform;
		Program.lifted = false;
		// z 21.6 is past 21 and x -5 is inside the strip (-6, -4.6), so the ray hits ball_area and
		// the ball follows; x -4 is outside it, so the ball stays at -5.
		Program.pointer = new Vector3(-5, 0, 21.6f);
		Do(Engine.Frame);
		Assert.Equal(-5, ball.position.x);
		Program.pointer = new Vector3(-4, 0, 21.6f);
		Do(Engine.Frame);
		Assert.Equal(-5, ball.position.x);

		// The drag ends at z 20.9, under 21, on the push zone.
		Do(() => Program.Drag(0));
		Assert.Equal(-17, ball.rigidbody.velocity.z);
		Do(() => Program.Run(80));
		Assert.InRange(cam.position.z, 5.1f, 5.5f);
		// A second drag while the ball rolls starts no second throw: one ballSound in all.
		Do(() => Program.Drag(0.3f));
		Assert.Equal(999, ball.position.x);
		Assert.Equal(1, Count(output, "sound: ballSound"));

		Do(Program.Settle);
		// Settle puts the camera and ball back to the spots Program.Lane gave them, at rest.
		Assert.Equal(new Vector3(-5.3f, 1.2f, 23), cam.position);
		Assert.Equal(new Vector3(-5.3f, 0.437f, 21.5f), ball.position);
		Assert.Equal(new Vector3(0, 0, 0), ball.rigidbody.velocity);
	}

	[Fact]
	public void DragAwayFromThePinsLaunchesNothing()
	{
		ToLane();
		Program.lifted = false;
		for (int i = 0; i < 12; i++)
		{
			// The pointer moves from z 21.3 to 21.85, away from the pins, before it reaches the
			// push zone.
			Program.pointer = new Vector3(-5.3f, 0, 21.3f + 0.05f * i);
			Do(Engine.Frame);
		}
		Program.pointer = new Vector3(-5.3f, 0, 20.9f);
		Do(() => Program.Run(10));
		Assert.False(Player.pushed);
		Assert.Equal(new Vector3(0, 0, 0), Tagged("ball").rigidbody.velocity);
	}

	[Fact]
	public void RollingBallSoundsEndsTheThrowOnceAndGoesBack()
	{
		ToLane();
		GameObject ball = Tagged("ball");
		Program.pinsToFall = 7;
		Do(() => Program.Drag(0));
		ball.rigidbody.velocity = new Vector3(0, 0, -0.5f);
		Do(Engine.Frame);
		// A ball at -0.5 along z is raised to -2 within one frame.
		Assert.Equal(-2, ball.rigidbody.velocity.z);
		ball.rigidbody.velocity = new Vector3(0, 0, -17);
		Do(() => Program.Run(70));
		Do(() => Program.Touch(ball, Tagged("room")));
		Assert.Equal(999, ball.transform.position.x);
		Assert.Equal(1, Count(output, "animation: block down"));
		// The order asserted: the launch sound, then the pin sound, then the block going down.
		Assert.Matches("sound: ballSound\n(.*\n)*sound: bowlSound3\n(.*\n)*animation: block down", output);
		Assert.Contains("f1_1 7", Command("throw 3"));
	}

	[Fact]
	public void PinSoundGoesByTheBallsSpeed()
	{
		ToLane();
		GameObject ball = Tagged("ball"), pin = Tagged("bawl");
		// Each speed picks its sound: -8 gives bowlSound3, -6 bowlSound2, -3 bowlSound1, -0.5
		// none; a second touch stays silent until isOtherSoundPlay is cleared again.
		foreach ((float speed, string sound) in new[] { (-8f, "sound: bowlSound3\n"), (-6f, "sound: bowlSound2\n"), (-3f, "sound: bowlSound1\n"), (-0.5f, "") })
		{
			ball.GetComponent<Ball>().isOtherSoundPlay = false;
			ball.rigidbody.velocity = new Vector3(0, 0, speed);
			Assert.Equal(sound, Do(() => Program.Touch(ball, pin)));
			Assert.Equal("", Do(() => Program.Touch(ball, pin)));
		}
	}

	[Fact]
	public void BorderSoundsAtMostFourAThrow()
	{
		ToLane();
		// Contacts reverses the ball's sideways velocity each time it leaves the strip outward,
		// and each reversal touches the border.
		Assert.Equal(4, Count(Command("throw 3 0.3"), "sound: borderSound"));
		Assert.Equal(4, Count(Command("throw 3 -0.3"), "sound: borderSound"));
	}

	[Fact]
	public void PinsTipCountOnceLeaveBetweenRollsAndStandAgainOnANewFrame()
	{
		ToLane();
		GameObject[] pins = GameObject.FindGameObjectsWithTag("bawl");
		Vector3[] start = pins.Select(p => p.transform.position).ToArray();
		Assert.Equal(4, Count(Command("throw 4"), "sound: bawlSound"));
		Do(() => Program.Run(20));
		Assert.Equal(4, Game.countOfBowls);
		// Between rolls the four tipped pins sit at z 2000.
		Assert.Equal(4, pins.Count(p => p.transform.position.z == 2000));

		Assert.Contains("f1_2 3 f1 7", Command("throw 3"));
		// A new frame stands every pin back at its starting spot.
		Assert.Equal(start, pins.Select(p => p.transform.position));

		Transform pin = pins[0].transform;
		for (int i = 0; i < 4; i++)
		{
			pin.rotation = new Quaternion(0, 0, 0.7f, 0.7f);
			Do(Engine.Frame);
			pin.rotation = Quaternion.identity;
			Do(Engine.Frame);
		}
		Assert.Equal(3, pins[0].GetComponent<Bowl>().counter);
	}

	[Fact]
	public void BlockPanelGoesDownAfterAThrowAndUpWhenTheLaneIsReady()
	{
		ToLane();
		Assert.Matches("animation: block down\n(.*\n)*animation: block up\n", Command("throw 5"));
	}

	[Fact]
	public void ScoresOpenFrameSpareAndStrikeAndMenuGoesBack()
	{
		ToLane();
		foreach (string pins in new[] { "3", "4", "6", "4", "10", "2" }) Command("throw " + pins);
		string sheet = Command("throw 5");
		// Frame 1 is 3+4=7, frame 2 a spare, 10 plus the strike's 10 for 20, frame 3 a strike,
		// 10+2+5=17, frame 4 2+5=7; 7+20+17+7=51.
		Assert.EndsWith("level 1: f1_1 3 f1_2 4 f1 7 f2_1 6 f2_2 / f2 20 f3_1 X f3 17 f4_1 2 f4_2 5 f4 7 f5 0 total 51 name Player", sheet);
		Assert.Matches("animation: spare\n(.*\n)*sound: applaus\n(.*\n)*animation: strike\n(.*\n)*sound: applaus\n", output);
		Assert.StartsWith("level 0", Command("click Menu").Split('\n').Last());
	}

	[Fact]
	public void TenthFrameStrikeBonusRollsGoToF10_2AndF11_1ThenTheMenu()
	{
		ToLane();
		for (int i = 0; i < 18; i++) Command("throw 0");
		Command("throw 10");
		Command("throw 7");
		string last = Command("throw 2");
		// Eighteen zeros fill frames 1 to 9; after the tenth-frame strike, 7 goes to f10_2 and 2
		// to f11_1, so f10 is 10+7+2=19.
		Assert.Contains("f10_1 X f10_2 7 f10 19 f11_1 2 total 19 name Player\n", last);
		Assert.StartsWith("level 0", last.Split('\n').Last());
	}

	[Fact]
	public void TwelveStrikesScore300()
	{
		ToLane();
		for (int i = 0; i < 11; i++) Command("throw 10");
		// Ten frames of 30 each give 300; the twelfth strike shows in f11_1.
		Assert.Contains("f10 30 f11_1 X total 300 name Player\n", Command("throw 10"));
	}
}
