/*
 * Plays the build and quake levels through Play with scripts joined from shared pieces and checks
 * the printed dumps of objects and GUI elements, the session log under Logs and the XML files
 * saved under StreamingAssets. The tests cover picking, carrying and placing blocks, checkpoints
 * charged by placed blocks, winning and losing with the UFO, saved progress with and without
 * login, the earthquake, the pause menu, edge scrolling, the alien and UFO reactions, pointer
 * effects and tutorials. Each test that reads the log plays in a fresh folder from Play.Folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests
{
	/// <summary>
	/// Loads the first build level and lets it run ten frames; the other pieces drag from its shelf
	/// at screen point 128,77.
	/// </summary>
	static readonly string[] build = { "load build_01", "frames 10" };
	/// <summary>
	/// Drags two blocks from the shelf to 666,600 and 666,500, giving each 40 frames to land; its
	/// first four commands place the first block alone.
	/// </summary>
	static readonly string[] twoBlocks = { "press 128 77", "move 666 600", "release 666 600", "frames 40", "press 128 77", "move 666 500", "release 666 500", "frames 40" };
	static readonly string[] thirdBlock = { "press 128 77", "move 358 600", "release 358 600", "frames 40" };
	/// <summary>
	/// Drags the UFO from 90,668 onto the tower top at 666,420 and waits 60 frames.
	/// </summary>
	static readonly string[] ufo = { "press 90 668", "move 666 420", "release 666 420", "frames 60" };

	/// <summary>
	/// Joins the script pieces end to end in the order given.
	/// </summary>
	static string[] With(params string[][] parts) { return parts.SelectMany(p => p).ToArray(); }

	/// <summary>
	/// Single throws unless the Logs folder holds exactly one file.
	/// </summary>
	static string Log(string data) { return File.ReadAllText(Directory.GetFiles(Path.Combine(data, "Logs")).Single()); }

	[Fact]
	public void BlocksArePickedFromTheShelfCarriedPlacedOrPutBack()
	{
		// Opens the level with a click, presses a block on the shelf, turns it with space while
		// held, drops it at 666,600, then picks the next block and lets go at 300,50, away from
		// the tower.
		string play = Play.Run("--no-login", With(build, new[] { "screen", "click 500 300", "show Block01", "press 128 77", "show Block01/LightPoint", "screen",
			"key space", "show Block01", "move 666 600", "release 666 600", "frames 40", "show Block01",
			"press 128 77", "move 300 50", "release 300 50", "frames 2", "show Block02", "screen" }));
		// The counter label drops from 4 to 3 once the first block is placed.
		Assert.Contains("Label 111 85 34 34 Buttons/counter4", play);
		Assert.Contains("Block01 active True tag Blocks position (-5.00, 4.00, 0.00) z 0.0", play);
		Assert.Contains("MeshRenderer enabled=True", play);
		Assert.Contains("Label 111 85 34 34 Buttons/counter3", play);
		// The space key turned the held block from z 0 to z 270, and it keeps that angle once
		// placed on the tower.
		Assert.Contains("Block01 active True tag Blocks position (-5.00, 4.00, 0.00) z 270.0", play);
		Assert.Contains("Block01 active True tag Tower position (2.01, -3.50, 0.00) z 270.0", play);
		Assert.Contains("constraints=FreezePositionZ, FreezeRotationX, FreezeRotationY ", play);
		Assert.Contains("Block02 active True tag Blocks position (-5.00, 4.00, 0.00)", play);
		// The last counter label drawn is still counter3, so the block let go at 300,50 did not
		// use up a block.
		Assert.EndsWith("Buttons/counter3", play.Split("Label 111 85 34 34 ").Last().Split('\n')[0].Trim());
	}

	[Fact]
	public void APlacedBlockReportsItsFallAndTheCentreOfMass()
	{
		string data = Play.Folder();
		string play = Play.In(data, "--no-login", With(build, twoBlocks));
		Assert.Contains("place 0.6875", play);
		// The session log records the centre of mass after the second block as a tab-separated
		// line.
		Assert.Contains("CenterOfMassChanged\t(2.01, -3.00, 0.00)\t2", Log(data));
	}

	[Fact]
	public void ALightPointRestingInACheckpointChargesItAndTheChargedOnesBoltToTheUfo()
	{
		string data = Play.Folder();
		// Both blocks are placed and the UFO carried over them before the two checkpoints are
		// dumped.
		string play = Play.In(data, "--no-login", With(build, twoBlocks, ufo, new[] { "show CheckPoint1", "show CheckPoint2" }));
		Assert.Contains("CheckpointActivated\tCheckPoint2", Log(data));
		// The charged checkpoint holds a LightningBolt clone as its child.
		Assert.Contains("CheckPoint2 active True tag Untagged position (2.00, -3.50, 0.00) z 0.0 scale (1.00, 1.00, 1.00) children [LightningBolt(Clone)]", play);
		Assert.Contains("colorAnimation=[RGBA(1.000, 0.655, 0.655, 0.500)", play);
		string moved = Play.Folder();
		// Places only the first block, then drags it from 666,652 to 500,652 with no UFO, which
		// the log must record as deactivating CheckPoint2.
		Play.In(moved, "--no-login", With(build, twoBlocks.Take(4).ToArray(), new[] { "press 666 652", "move 500 652", "release 500 652", "frames 10" }));
		Assert.Contains("CheckpointDeactivated\tCheckPoint2", Log(moved));
	}

	[Fact]
	public void TheUfoOnTheTowerInTheGoalWinsOnceEveryCheckpointIsCharged()
	{
		// Three blocks and the UFO, then three seconds for the win before dumping and clicking the
		// centre; the next button leads on to quake_01.
		string won = Play.Run("--no-login", With(build, twoBlocks, thirdBlock, ufo, new[] { "wait 3", "show Alien", "show GoalTrigger", "show World", "screen", "click 512 384", "frames 1" }));
		Assert.Contains("playing=\"happy\"", won);
		Assert.Contains("clip=Sounds/sfx_win loop=False volume=1 isPlaying=True", won);
		Assert.Contains("clip=Sounds/sfx_charging", won);
		Assert.Contains("Button 448 320 128 128 Buttons/next", won);
		Assert.Contains("scene quake_01", won);
		// With only two blocks the same UFO drop gives no next button.
		string short_ = Play.Run("--no-login", With(build, twoBlocks, ufo, new[] { "wait 4", "screen" }));
		Assert.DoesNotContain("Buttons/next", short_);
		string data = Play.Folder();
		string quake = Play.In(data, "--no-login", With(new[] { "frames 2", "load quake_01", "frames 10" }, twoBlocks, thirdBlock, ufo, new[] { "wait 4", "screen", "wait 3", "screen" }));
		Assert.Contains("EarthquakeStart\tTrue\t0.3\tTrue\t0.05", Log(data));
		Assert.Contains("EndState\tTrue", Log(data));
		// Skip(1) drops the text before the first match, so Single means the next button occurs
		// exactly once over both screen dumps.
		Assert.Single(quake.Split("Buttons/next").Skip(1));
		// Here only the first block and the third are placed and the UFO is let go at 666,500;
		// after nine seconds the alien plays its sad sound.
		string lost = Play.Run("--no-login", With(new[] { "frames 2", "load quake_01", "frames 10" }, twoBlocks.Take(4).ToArray(), thirdBlock, new[] { "press 90 668", "move 666 500", "release 666 500", "wait 9", "show GoalTrigger" }));
		Assert.Contains("clip=Sounds/sfx_alienSad loop=False volume=1 isPlaying=True", lost);
	}

	[Fact]
	public void ProgressIsSavedAndReadBackWithAndWithoutLogin()
	{
		string data = Play.Folder();
		// Winning build_01 saves atLevel 3 in levelSequence.xml, and a later run on the same
		// folder shows the level3 button in the Tier_1 menu.
		string won = Play.In(data, "--no-login", With(build, twoBlocks, thirdBlock, ufo, new[] { "wait 3", "show MusicManager" }));
		Assert.Contains("MusicBehaviour enabled=True", won);
		Assert.DoesNotContain("Exception", won);
		Assert.Contains("atLevel=\"3\"", File.ReadAllText(Path.Combine(data, "StreamingAssets", "levelSequence.xml")));
		Assert.Contains("Button 171 400 240 240 Buttons/level3", Play.In(data, "--no-login", "frames 2", "load Tier_1", "frames 1", "screen"));
		string login = Play.Folder();
		// Logs in as Ann with id 101 through the name field, the id field and the submit button,
		// then wins quake_01 and build_01; the saved player list must then show startLevel 4.
		Play.In(login, "", With(new[] { "frames 2", "click 450 365", "type Ann", "click 450 395", "type 101", "click 630 380", "frames 2", "load quake_01", "frames 10" }, twoBlocks, thirdBlock, ufo,
			new[] { "wait 7", "load build_01", "frames 10" }, twoBlocks, thirdBlock, ufo, new[] { "wait 3" }));
		Assert.Contains("id=\"101\" name=\"Ann\" condition=\"A\" startTier=\"1\" startLevel=\"4\"", File.ReadAllText(Path.Combine(login, "StreamingAssets", "playerIDList.xml")));
	}

	[Fact]
	public void AnEarthquakeShakesTheGroundAndCameraThenPutsThemBack()
	{
		string data = Play.Folder();
		// The key s starts the earthquake; during it the shelf is hidden and Block01 is gone, and
		// three seconds later the ground and camera are back at y -4.5 and y 0.
		string play = Play.In(data, "--no-login", With(build, new[] { "key s", "frames 5", "show Ground", "show Main Camera", "show shelf", "show Block01", "wait 3", "show Ground", "show Main Camera" }));
		Assert.Contains("Main Camera active True tag MainCamera position (0.00, 0.40, -20.00)", play);
		Assert.Contains("shelf active False", play);
		Assert.Contains("Block01: none", play);
		Assert.Contains("Ground active True tag Untagged position (0.00, -4.50, 0.00)", play);
		Assert.Contains("Main Camera active True tag MainCamera position (0.00, 0.00, -20.00)", play);
		Assert.Contains("EarthquakeEnd", Log(data));
	}

	[Fact]
	public void ThePauseMenuStopsTimeAndLeadsBackOrRestarts()
	{
		string data = Play.Folder();
		// The button at 30,730 pauses and, clicked again, resumes; from the pause menu 100,735
		// restarts the level and 160,735 goes back to Tier_1, and the log names each button.
		string play = Play.In(data, "--no-login", With(build, new[] { "click 30 730", "frames 20", "show World", "screen", "press 128 77", "release 128 77", "show Block01",
			"click 30 730", "frames 20", "click 30 730", "frames 20", "click 100 735", "frames 2", "click 30 730", "frames 20", "click 160 735", "frames 2", "load Intro_Tablet", "wait 3.1", "screen" }));
		Assert.Contains("Drag enabled=False", play);
		Assert.Contains("Button 134 704 64 64 Buttons/back", play);
		// While paused the press on the shelf leaves Block01 where it was.
		Assert.Contains("Block01 active True tag Blocks position (-5.00, 4.00, 0.00)", play);
		// Three pieces means the build_01 scene line twice: the first load and the restart.
		Assert.Equal(3, play.Split("scene build_01").Length);
		Assert.Contains("scene Tier_1", play);
		// After 3.1 seconds the tablet intro shows its second storyboard page.
		Assert.Contains("Intro_Storyboard/Intro_2", play);
		string log = Log(data);
		Assert.Contains("ButtonClicked\tPausedButton", log);
		Assert.Contains("ButtonClicked\tResumeButton", log);
		Assert.Contains("LevelRestart\tbuild_01", log);
		Assert.Contains("ButtonClicked\tBackButton", log);
	}

	[Fact]
	public void ThePointerAtTheEdgeScrollsTheViewUpToItsLimits()
	{
		// Holding the pointer on the bottom row scrolls the camera down to y -1, and Block01 moves
		// down with it from y 4 to y 3; on the top row the camera stops at y 3.
		string play = Play.Run("--no-login", With(build, new[] { "move 500 767", "wait 1", "show Main Camera", "show shelf", "show Block01", "move 500 0", "wait 3", "show Main Camera" }));
		Assert.Contains("Main Camera active True tag MainCamera position (0.00, -1.00, -20.00)", play);
		Assert.Contains("shelf active True tag Untagged position (-3.75, 3.00, 0.00)", play);
		Assert.Contains("Block01 active True tag Blocks position (-5.00, 3.00, 0.00)", play);
		Assert.Contains("Main Camera active True tag MainCamera position (0.00, 3.00, -20.00)", play);
	}

	[Fact]
	public void TheAlienAndTheUfoAnswerWhatTouchesThem()
	{
		// Drags a block onto the alien at 858,610 and holds it there before letting go, then
		// builds two blocks and lands the UFO to dump it and its lights.
		string play = Play.Run("--no-login", With(new[] { "frames 2", "load quake_01", "frames 30", "show Alien/Alien", "show UFO", "press 128 77", "move 858 610", "frames 2", "show Alien", "show ForceField", "release 858 610" },
			twoBlocks, ufo, new[] { "show UFO", "show UFO_lights" }));
		Assert.Contains("texture=Textures/Alien_6", play);
		Assert.Contains("clip=_Sounds/sfx_drop loop=False volume=1 isPlaying=True", play);
		Assert.Contains("clip=Sounds/sfx_alienHit loop=False volume=1 isPlaying=True", play);
		Assert.Contains("clip=Sounds/sfx_forcefield loop=True volume=1 isPlaying=True", play);
		Assert.DoesNotContain("CollisionSound", play);
		Assert.Contains("playing=\"don'thitme!\"", play);
		Assert.Contains("ForceField active True", play);
		Assert.Contains("overlap=True", play);
		Assert.Contains("AnimatedTextureUV enabled=True enabledAnim=True", play);
	}

	[Fact]
	public void PointerEffectsFollowThePointerOrTheFingers()
	{
		// On PC the pointer draws a 16 by 16 cursor label at its spot; on a tablet a press shows a
		// touch effect, and a second finger moved from 200,100 to 100,200 around the first at
		// 100,100 registers a turn of -90 with two touches.
		string pc = Play.Run("--no-login", With(build, new[] { "move 300 200", "screen", "show Main Camera" }));
		Assert.Contains("Label 300 200 16 16 cursor", pc);
		string tablet = Play.Run("--no-login --tablet", "frames 2", "load build_01", "frames 2", "press 666 614", "show TouchEffect", "release 666 614",
			"load build_02", "frames 2", "touch 0 100 100", "touch 1 200 100", "touch 1 100 200", "show AndroidRawInput");
		Assert.Contains("TouchEffect active True tag Untagged position (2.01, -2.99, 0.00)", tablet);
		Assert.Contains("emit=True", tablet);
		Assert.Contains("rotateAngle=-90 rotateTouchCount=2", tablet);
		// Objects of the last run stay findable after Play.Run returns; exactly one untagged
		// object is named AndroidRawInput.
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), go => go.name == "AndroidRawInput");
	}

	[Fact]
	public void TutorialsStepOnAsTheTaskIsDone()
	{
		// Places one block and waits, places the second and third, then clicks 800,100, dumping
		// the screen at each stage so all three tutorial pages appear.
		string[] steps = With(new[] { "frames 2", "load s_tutorial_pc", "frames 3", "screen", "show Tutorial" }, new[] { "press 128 77", "move 666 600", "release 666 600", "wait 3", "screen" },
			new[] { "press 128 77", "move 666 500", "release 666 500", "frames 40" }, thirdBlock, new[] { "wait 3", "screen", "click 800 100", "frames 30", "screen" });
		string pc = Play.Run("--no-login", steps);
		Assert.Contains("Texture 156 39 816 578 TutorialAssets/tut01_drag_pc", pc);
		Assert.Contains("TutorialAssets/tut02_chkpt_pc", pc);
		Assert.Contains("TutorialAssets/tut03_ufo_pc", pc);
		Assert.Contains("Window 93 19 890 640", pc);
		Assert.Contains("clip=Sounds/vo_tut01_drag_pc loop=False volume=1 isPlaying=True", pc);
		// The same steps on the tablet tutorial scene, which uses paged tablet images and the
		// tablet voice line.
		string tablet = Play.Run("--no-login --tablet", steps.Select(c => c.Replace("s_tutorial_pc", "s_tutorial_tablet")).ToArray());
		Assert.Contains("TutorialAssets/tut01_drag/tut01_drag01", tablet);
		Assert.Contains("TutorialAssets/tut02_chkpt/tut02_chkpt", tablet);
		Assert.Contains("TutorialAssets/tut03_ufo/tut03_ufo", tablet);
		Assert.Contains("clip=Sounds/vo_tut01_drag_tablet loop=False volume=1 isPlaying=True", tablet);
	}
}
