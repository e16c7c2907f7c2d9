/*
 * Drives the runtime directly: Log resets it, points it at a fresh data folder, drops printed
 * output, registers seven scenes with empty builders, runs the action and returns the single
 * session log. The tests share this static state, and the assembly turns parallel test runs off.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoggingTests
{
	static string Log(Action play)
	{
		Runtime.Reset();
		Application.dataPath = Play.Folder();
		Runtime.Output = s => { };
		Runtime.RegisterScenes(new[] { "a", "b", "c", "d", "e", "f", "level1" }, name => { });
		play();
		return File.ReadAllText(Assert.Single(Directory.GetFiles(Path.Combine(Application.dataPath, "Logs"))));
	}

	[Fact]
	public void LevelStartReachesTheSessionLogOnlyWhileTheFlagIsOn()
	{
		// Index 6 is level1 and index 2 is c, so only the first load may log LevelStart.
		string on = Log(() => { LogData.flag = true; Assert.NotNull(LogData.Instance); Runtime.LoadNow(6); Runtime.LoadNow(2); });
		Assert.Contains("SessionStart", on);
		Assert.Contains("\tlevel1\tLevelStart\tlevel1", on);
		Assert.DoesNotContain("LevelStart\tc", on);
		string off = Log(() => { LogData.flag = false; Assert.NotNull(LogData.Instance); Runtime.LoadNow(6); });
		// Sets the static flag back before the tests that follow.
		LogData.flag = true;
		Assert.DoesNotContain("LevelStart", off);
	}

	[Fact]
	public void SuppressCollisionsHoldsCollisionsBack()
	{
		string log = Log(() =>
		{
			GameObject a = new GameObject("A"), b = new GameObject("B");
			Logger.Instance.SuppressCollisions = true;
			Logger.Instance.ObjectCollision(a, b);
			Logger.Instance.SuppressCollisions = false;
			Logger.Instance.ObjectCollision(b, a);
		});
		Assert.DoesNotContain("ObjectCollision\tA", log);
		Assert.Contains("ObjectCollision\tB Untagged", log);
	}
}
