// Does Unity's part for the game: registers the scenes, loads scene 0, runs the frames and turns
// typed commands into input; prints what the game prints and, on request, what the screen shows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		Run(args, Console.In, Console.WriteLine);
	}

	/// <summary>Plays the game on the commands that input holds, one a line.</summary>
	public static void Run(string[] args, TextReader input, Action<string> output)
	{
		List<string> options = new List<string>(args);
		// Options are matched as whole words; --data takes the word after it as the data folder,
		// and without it Data beside the executable is used.
		int data = options.IndexOf("--data");
		Runtime.Reset();
		Runtime.Output = output;
		Runtime.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Application.dataPath = data >= 0 ? Path.GetFullPath(options[data + 1]) : Path.Combine(AppContext.BaseDirectory, "Data");
		Scenes.tablet = options.Contains("--tablet");
		Scenes.login = !options.Contains("--no-login");
		Application.platform = Scenes.tablet ? RuntimePlatform.Android : RuntimePlatform.WindowsPlayer;
		// This must come after the ResourcesPath line, because Scenes.Names reads the level
		// sequence files from that folder.
		Runtime.RegisterScenes(Scenes.Names(), Scenes.Build);
		Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
		Runtime.LoadNow(0);
		Frames(1); // as in Unity, scene 0 runs its first frame, where the kept objects are kept, before any input
		string line;
		while (!Runtime.QuitRequested && (line = input.ReadLine()) != null)
		{
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			// Blank lines and lines whose first word starts with # are skipped, so command scripts
			// may hold comments.
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (w[0] == "quit") break;
			// A bad command, such as a missing or unparsable word, is printed as an error, and
			// play goes on with the next line.
			try { Command(w, line.Trim(), output); }
			catch (Exception e) { output("error: " + e.Message); }
		}
		// Quit is requested here only if the game has not already requested it; quit is printed
		// either way.
		if (!Runtime.QuitRequested) Application.Quit();
		output("quit");
	}

	static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Commands count y from the top of the screen, and Unity's mousePosition counts from the
	/// bottom: with a screen 600 high, y 100 becomes 500.
	/// </summary>
	static void Pointer(string[] w) { Input.mousePosition = new Vector3(F(w[1]), Screen.height - F(w[2]), 0); }

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Runtime.QuitRequested; i++) Runtime.Frame();
	}

	static void Command(string[] w, string line, Action<string> output)
	{
		int button = w.Length > 3 ? int.Parse(w[3]) : 0;
		switch (w[0])
		{
			// Seconds become frames at 0.02 s each: wait 1 runs 50 frames, and wait 0.5 runs 25.
			case "wait": Frames((int)Math.Round(F(w[1]) / 0.02f)); break;
			case "frames": Frames(int.Parse(w[1])); break;
			// Down and up fall in separate frames, so scripts see the press and then the release;
			// click always uses button 0.
			case "click": Pointer(w); Input.SetButton(0, true); Frames(1); Input.SetButton(0, false); Frames(1); break;
			// press, move and release leave the button as they set it, so a drag is a press, some
			// moves, then a release.
			case "press": Pointer(w); Input.SetButton(button, true); Frames(1); break;
			case "move": Pointer(w); Frames(1); break;
			case "release": Pointer(w); Input.SetButton(button, false); Frames(1); break;
			case "key": Input.SetKey(w[1], true); Frames(1); Input.SetKey(w[1], false); Frames(1); break;
			case "hold": Input.SetKey(w[1], true); Frames(1); break;
			case "up": Input.SetKey(w[1], false); Frames(1); break;
			case "type": Input.inputString = line.Substring(5); Frames(1); break;
			// The touch id comes first, then x and y, with y flipped as in Pointer; untouch lifts
			// that id by passing null.
			case "touch": Input.SetTouch(int.Parse(w[1]), new Vector2(F(w[2]), Screen.height - F(w[3]))); Frames(1); break;
			case "untouch": Input.SetTouch(int.Parse(w[1]), null); Frames(1); break;
			case "load":
				int index = Array.FindIndex(Scenes.Names(), s => s.Equals(w[1], StringComparison.OrdinalIgnoreCase));
				if (index < 0) output("no scene " + w[1]); else Runtime.LoadNow(index);
				break;
			// Prints the GUI lines of the last frame; GUI.BeginFrame starts a new list each frame.
			case "screen": Runtime.Drawn.ForEach(output); break;
			case "show": Show(line.Substring(5), output); break;
			default: output("unknown command: " + w[0]); break;
		}
	}

	/// <summary>
	/// Finds the part of name before the first slash anywhere, and the rest below it; then prints
	/// the object and one line for each component except its Transform.
	/// </summary>
	static void Show(string name, Action<string> output)
	{
		string[] path = name.Split(new[] { '/' }, 2);
		GameObject go = Runtime.FindAny(path[0]);
		if (go != null && path.Length > 1) go = go.transform.FindChild(path[1]) == null ? null : go.transform.FindChild(path[1]).gameObject;
		if (go == null) { output(name + ": none"); return; }
		List<string> children = new List<string>();
		foreach (Transform child in go.transform) children.Add(child.name);
		output(string.Format("{0} active {1} tag {2} position {3} z {4:0.0} scale {5} children [{6}]", go.name, go.active, go.tag,
			go.transform.position, go.transform.eulerAngles.z, go.transform.localScale, string.Join(", ", children)));
		foreach (Component c in Runtime.ComponentsOf(go))
		{
			if (c is Transform) continue;
			List<string> values = new List<string>();
			// Walks up from the component's type and stops at the first engine base class, so
			// script fields show with their inherited ones but engine base members do not.
			for (Type t = c.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					values.Add(f.Name + "=" + Text(f.GetValue(c)));
				foreach (PropertyInfo p in t.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
					if (p.GetIndexParameters().Length == 0) values.Add(p.Name + "=" + Text(p.GetValue(c)));
			}
			if (c is Behaviour) values.Insert(0, "enabled=" + ((Behaviour)c).enabled);
			output("  " + c.GetType().Name + " " + string.Join(" ", values));
		}
	}

	/// <summary>
	/// Materials show their texture, color and offset; engine objects show their name, or null when
	/// they test false; strings are quoted; collections are bracketed item by item.
	/// </summary>
	static string Text(object value)
	{
		if (value is Material)
		{
			Material m = (Material)value;
			return "{texture=" + Text(m.mainTexture) + " color=" + m.color + " offset=" + m.mainTextureOffset + "}";
		}
		if (value is UnityEngine.Object) return (UnityEngine.Object)value ? ((UnityEngine.Object)value).name : "null";
		// This must come before the IEnumerable case, or a string would print as a list of
		// characters.
		if (value is string || value == null) return value == null ? "null" : "\"" + value + "\"";
		if (value is IEnumerable)
		{
			List<string> items = new List<string>();
			foreach (object item in (IEnumerable)value) items.Add(Text(item));
			return "[" + string.Join(", ", items) + "]";
		}
		return value.ToString();
	}
}
