/*
 * Drives the game through Play with scripts of input commands and checks what it prints and the
 * files it writes in its data folder. One test loses a quake level and wins a mini level, each of
 * which saves a 1024 by 768 PNG, then shows that a ScreenCapture made directly after Runtime.Reset
 * creates no Screenshots folder. The other presses a tower block loose and follows it until it is
 * let go.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CaptureAndMoveTests
{
	/// <summary>
	/// Loads quake_01, drags two blocks and the UFO into place, waits for the loss, dumps the
	/// screen and clicks the centre, where the first test expects the restart button.
	/// </summary>
	static readonly string[] lose = { "frames 2", "load quake_01", "frames 10", "press 128 77", "move 666 600", "release 666 600", "frames 40",
		"press 128 77", "move 358 600", "release 358 600", "frames 40", "press 90 668", "move 666 500", "release 666 500", "frames 60", "wait 8", "screen", "click 512 384", "frames 2" };

	/// <summary>
	/// Checks the first four bytes of the PNG signature, then reads width and height as big-endian
	/// 32-bit numbers from the IHDR chunk at offsets 16 and 20; for 1024 those bytes are 0, 0, 4,
	/// 0.
	/// </summary>
	static void AssertPng(string file, int width, int height)
	{
		byte[] png = File.ReadAllBytes(file);
		Assert.Equal(new byte[] { 137, 80, 78, 71 }, png[..4]);
		Assert.Equal(width, png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19]);
		Assert.Equal(height, png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23]);
	}

	[Fact]
	public void WinsAndLossesSaveTheGameAreaOnlyWhileScreenshotsAreOn()
	{
		string data = Play.Folder();
		string lost = Play.In(data, "--no-login", lose);
		Assert.Contains("Button 448 320 128 128 Buttons/restart", lost);
		// Splitting on the scene line gives 3 pieces when it is printed twice: at the load and
		// again after the restart click.
		Assert.Equal(3, lost.Split("scene quake_01").Length);
		AssertPng(Path.Combine(data, "Screenshots", "Lost.png"), 1024, 768);
		Play.In(data, "--no-login", "frames 2", "load mini_01", "frames 5", "click 512 576", "frames 30");
		AssertPng(Path.Combine(data, "Screenshots", "5.png"), 1024, 768);
		// Exactly the two images, Lost.png and 5.png, are in the folder.
		Assert.Equal(2, Directory.GetFiles(Path.Combine(data, "Screenshots")).Length);

		Runtime.Reset();
		Application.dataPath = Play.Folder();
		ScreenCapture off = new GameObject("EventCapture").AddComponent<ScreenCapture>();
		off.ScreenShotPNG("Win");
		Assert.False(Directory.Exists(Path.Combine(Application.dataPath, "Screenshots")));
	}

	[Fact]
	public void APressDetachesATowerBlockThatFollowsThePointerUntilLetGo()
	{
		string play = Play.Run("--no-login", "frames 2", "load ClickVanish", "frames 3", "click 100 100", "show TowerBlock02", "press 512 576", "move 300 200", "show TowerBlock02",
			"release 300 200", "move 500 500", "frames 2", "show TowerBlock02");
		Assert.Contains("TowerBlock02 active True tag Tower position (0.00, -2.50, 0.00)", play);
		// Cuts the output at the first dump of the block in its carried position, so the checks
		// below see only what follows the press.
		string detached = play.Substring(play.IndexOf("TowerBlock02 active True tag Blocks position (-2.76, 2.40, 0.00)"));
		Assert.Contains("BoxCollider size=(1.00, 1.00, 1.00) center=(0.00, 0.00, 0.00) enabled=False", detached);
		Assert.DoesNotContain("Rigidbody", detached);
		Assert.DoesNotContain("ClickVanish", detached);
		Assert.Contains("Move enabled=True", detached);
		Assert.EndsWith("Move enabled=False\nquit\n", detached.Replace("\r", ""));
		// No dump after the press may show the block at an x starting with -0.16.
		Assert.DoesNotContain("(-0.16", detached);
	}
}
