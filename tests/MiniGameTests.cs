/*
 * Plays the tower-comparison and block-removal mini games through Play and, for narrower checks,
 * builds tiny scenes straight in the runtime through Load. The comparison tests measure each
 * tower, react to the pointer over the arrows and land the UFO on the chosen tower; the removal
 * tests take out blocks until the tower stands or falls; the last test follows progress to the
 * next tier and the ending. Log here joins every file under Logs, so no check depends on how many
 * files there are.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MiniGameTests
{
	static string Log(string data) { return string.Concat(Directory.GetFiles(Path.Combine(data, "Logs")).Select(File.ReadAllText)); }

	[Fact]
	public void TheUfoPutDownOnTheChosenTowerWinsOnTheStableOneOnly()
	{
		string data = Play.Folder();
		// After 30 frames the towers are measured; the pointer is moved over each arrow, then the
		// tower at 282,576 is chosen, and after 6.2 seconds the UFO has landed and the centre
		// click goes on to mini_02.
		string stable = Play.In(data, "--no-login", "frames 2", "load select_02cc", "frames 30", "show Ground", "click 512 200", "frames 2", "show Ground", "move 220 560", "wait 0.5", "show Arrow_High", "show Arrow_Low/b_ArrowLow",
			"move 800 500", "wait 0.5", "show Arrow_Low", "show Arrow_High/b_ArrowHigh", "move 512 100", "wait 0.5", "show Arrow_High",
			"click 282 576", "wait 6.2", "show UFO_active", "show World", "screen", "click 512 384", "frames 2");
		Assert.Contains("Stable  0.46837497, 3", stable);
		Assert.Contains("horizonOffset=0.039131347 verticalOffset=0.039131347", stable);
		// An arrow under the pointer grows to 1.5 by 1.5 and its child b_ArrowLow or b_ArrowHigh
		// is hidden.
		Assert.Contains("Arrow_High active True tag Untagged position (-3.00, 1.00, 0.00) z 0.0 scale (1.50, 1.50, 1.00)", stable);
		Assert.Contains("b_ArrowLow active False", stable);
		Assert.Contains("Arrow_Low active True tag Untagged position (3.00, 1.00, 0.00) z 0.0 scale (1.50, 1.50, 1.00)", stable);
		Assert.Contains("b_ArrowHigh active False", stable);
		// Once the pointer leaves, Arrow_High is back at scale 1 with its child and plays
		// bounce_High.
		Assert.Contains("scale (1.00, 1.00, 1.00) children [b_ArrowHigh]\n  Animation enabled=True wrapMode=Default playing=\"bounce_High\" states=[[bounce_High, speed 1]]", stable.Replace("\r", ""));
		Assert.Contains("ComparisonSelection\tStable", Log(data));
		// Only one selection is logged even though the scene runs on after the click.
		Assert.Single(Log(data).Split("ComparisonSelection").Skip(1));
		Assert.Contains("UFO_active active True tag Untagged position (-3.00, -1.70, 0.00)", stable);
		Assert.Contains("clip=Sounds/sfx_minigameCorrect", stable);
		Assert.Contains("scene mini_02", stable);
		// Choosing the other tower at 742,499 gives sparks, the wrong sound and a next button.
		string unstable = Play.Run("--no-login", "frames 2", "load select_02cc", "frames 30", "click 742 499", "wait 6.2", "show Sparks", "show World", "screen");
		Assert.Contains("Sparks active True tag Untagged position (3.00, -0.70, 0.00) z 0.0 scale (1.00, 1.00, 1.00) children [SparkSecondary]\n  ParticleEmitter enabled=True", unstable.Replace("\r", ""));
		Assert.Contains("Buttons/next", unstable);
		Assert.Contains("clip=Sounds/sfx_minigameWrong", unstable);
		// A click after only five frames leaves the printed measurement and the shake offsets at
		// zero.
		string early = Play.Run("--no-login", "frames 2", "load select_02cc", "frames 5", "click 282 576", "wait 0.5", "show Ground");
		Assert.Contains("Stable  0, 3", early);
		Assert.Contains("horizonOffset=0 verticalOffset=0", early);
	}

	// Loads a scene that the test builds and returns what the game prints as it runs.
	static List<string> Load(Action build)
	{
		// Output is hooked before the load so prints made while the scene is built are captured;
		// LoadNow(0) builds the one registered scene with the test's action.
		List<string> printed = new List<string>();
		Runtime.Reset();
		Application.dataPath = Play.Folder();
		Runtime.Output = printed.Add;
		Runtime.RegisterScenes(new[] { "scene" }, name => build());
		Runtime.LoadNow(0);
		return printed;
	}

	[Fact]
	public void TheTippingHeightIsMeasuredFromTheFloorAndTheFootEdgesOnEitherSideOfZero()
	{
		List<string> printed = Load(() =>
		{
			new GameObject("World");
			GameObject ground = Scenes.Box("Ground", 0, -1, 14, 1);
			ground.AddComponent<ShakeTheGround>();
			TheMath math = ground.AddComponent<TheMath>();
			math.TowerTag1 = math.TowerTag2 = "Stable";
			GameObject block = Scenes.Box("Block", 0.5f, 0.5f, 2, 2, new GameObject("Tower01") { tag = "Stable" }.transform);
			block.AddComponent<Rigidbody>();
			block.AddComponent<BlockCollision>();
		});
		// Fifteen frames run before the printed measurement is checked.
		for (int i = 0; i < 15; i++) Runtime.Frame();
		Assert.Contains("Stable  0.41421354, 1", printed);
	}

	[Fact]
	public void TheUfoNoLongerOverlapsOnceItLeavesTheStableTower()
	{
		GameObject ufo = null;
		Load(() =>
		{
			Scenes.Box("TopTower1Block", 0, 0, 1, 1, new GameObject("Tower01") { tag = "Stable" }.transform).tag = "TopTower1";
			ufo = Scenes.Box("UFO_active", 0, 0.8f, 1, 0.6f);
			ufo.AddComponent<Rigidbody>();
			ufo.AddComponent<UFOCollision>();
		});
		Runtime.Frame();
		// One frame after the load the UFO overlaps the top block tagged TopTower1.
		Assert.True(ufo.GetComponent<UFOCollision>().overlap);
		// Moving the UFO away and running one frame must clear overlap.
		ufo.transform.position = new Vector3(3, 3, 0);
		Runtime.Frame();
		Assert.False(ufo.GetComponent<UFOCollision>().overlap);
	}

	[Fact]
	public void TheTutorialShakesShowsTheMarksAndOnlyThenTakesAClick()
	{
		string data = Play.Folder();
		// A click at 2.1 seconds is ignored while TowerSelect is off; after the marks appear
		// TowerSelect is on, and the second click gives the one logged selection.
		string play = Play.In(data, "--no-login", "frames 2", "load select_01cc", "wait 2.1", "show Main Camera", "click 282 576", "wait 2", "show UFO_active",
			"show MarksMiniGame/questionMark_Minigame", "show World", "wait 5", "show World", "show MarksMiniGame/Arrow_Low/b_ArrowLow", "click 282 576", "frames 2");
		Assert.Contains("Main Camera active True tag MainCamera position (0.00, 0.20, -20.00)", play);
		Assert.Contains("playing=\"hover_left_right\"", play);
		Assert.Contains("questionMark_Minigame active True", play);
		Assert.Contains("TowerSelect enabled=False", play);
		Assert.Contains("TowerSelect enabled=True", play);
		Assert.Contains("b_ArrowLow active True", play);
		Assert.Single(Log(data).Split("ComparisonSelection").Skip(1));
	}

	[Fact]
	public void RemovingSideBlocksWinsAndTheTopFallingLoses()
	{
		string data = Play.Folder();
		// Clicks start the level, a side block is removed and the screen dumped, three more go,
		// and the centre click moves on to build_03, where dragging a block logs a collision.
		string won = Play.In(data, "--no-login", "frames 2", "load mini_01", "frames 5", "click 300 300", "click 435 653", "frames 2", "screen",
			"click 435 576", "click 589 576", "click 589 653", "frames 3", "show UFO_active", "click 512 384", "frames 10", "press 128 77", "move 666 600", "release 666 600", "frames 40");
		Assert.Contains("Label 68 51 68 68 Buttons/counter3", won);
		Assert.Contains("BlockRemoved\tbasicBlock basic (-1.00, -3.50, 0.00) 0.0\n", Log(data).Replace("\r", ""));
		Assert.Contains("BlocksRemaining\t6", Log(data));
		// Split minus one counts the occurrences: four removals.
		Assert.Equal(4, Log(data).Split("BlockRemoved").Length - 1);
		Assert.Contains("FinalState\tSuccess", Log(data));
		Assert.Contains("playing=\"take off\"", won);
		Assert.Contains("scene build_03", won);
		Assert.Contains("build_03\tObjectCollision\tBlock01", Log(data));
		// A click at 512,576 instead ends with the UFO down at y -0.5 and sparks at the same spot.
		string lost = Play.Run("--no-login", "frames 2", "load mini_01", "frames 5", "click 512 576", "frames 30", "show UFO_active", "show Sparks");
		Assert.Contains("UFO_active active True tag Untagged position (0.00, -0.50, 0.00)", lost);
		Assert.Contains("Sparks active True tag Untagged position (0.00, -0.50, 0.00) z 0.0 scale (1.00, 1.00, 1.00) children [SparkSecondary]\n  ParticleEmitter enabled=True", lost.Replace("\r", ""));
	}

	[Fact]
	public void TheEndOfATierUnlocksTheNextAndTheLastLevelLeadsToTheEnding()
	{
		string data = Play.Folder();
		// Removes the four side blocks and clicks on after the win.
		string[] win = { "frames 5", "click 435 653", "click 435 576", "click 589 576", "click 589 653", "frames 3", "click 512 384", "frames 2" };
		// Wins mini_01, which leads to build_03, then mini_03, which leads to the PC ending with
		// the music off.
		string play = Play.In(data, "--no-login", new[] { "frames 2", "load mini_01" }.Concat(win).Concat(new[] { "load mini_03" }).Concat(win).Concat(new[] { "show MusicManager" }).ToArray());
		Assert.Contains("scene build_03", play);
		Assert.Contains("scene Ending_PC", play);
		Assert.Contains("music=False", play);
		string saved = File.ReadAllText(Path.Combine(data, "StreamingAssets", "levelSequence.xml"));
		// The save unlocks Tier_3 and leaves Tier_4 locked.
		Assert.Contains("<Tier name=\"Tier_3\" order=\"3\" size=\"3\" unlock=\"1\"", saved);
		Assert.Contains("<Tier name=\"Tier_4\" order=\"4\" size=\"3\" unlock=\"0\"", saved);
	}
}
