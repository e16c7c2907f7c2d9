using System;
using System.IO;
using System.Text;

/// <summary>Runs the player in-process on a list of commands and returns all that it printed.</summary>
static class Play
{
	/// <summary>A new data folder for one run.</summary>
	public static string Folder() { return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()); }

	public static string Run(string args, params string[] commands)
	{
		return In(Folder(), args, commands);
	}

	public static string In(string data, string args, params string[] commands)
	{
		StringBuilder output = new StringBuilder();
		string[] options = (args + " --data " + data).Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Player.Run(options, new StringReader(string.Join("\n", commands)), line => output.AppendLine(line));
		return output.ToString();
	}
}
