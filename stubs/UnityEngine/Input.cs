// Stands in for the Unity engine: Input, Screen, Time, Application and Debug, set by the host.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None, LeftArrow, RightArrow }
	public enum RuntimePlatform { WindowsPlayer, Android }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];
		static readonly HashSet<string> keys = new HashSet<string>(), keysBefore = new HashSet<string>();
		static readonly List<Touch> fingers = new List<Touch>();

		/// <summary>The pointer, origin bottom left.</summary>
		public static Vector3 mousePosition;
		/// <summary>What was typed in this frame.</summary>
		public static string inputString = string.Empty;
		public static Touch[] touches { get { return fingers.ToArray(); } }

		public static bool GetMouseButton(int button) { return buttons[button]; }
		public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
		public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(string name) { return keys.Contains(name) && !keysBefore.Contains(name); }
		public static bool GetKeyUp(string name) { return !keys.Contains(name) && keysBefore.Contains(name); }
		public static bool GetKey(KeyCode key) { return GetKey(Name(key)); }

		static string Name(KeyCode key) { return key == KeyCode.LeftArrow ? "left" : key == KeyCode.RightArrow ? "right" : ""; }

		public static float GetAxis(string axisName)
		{
			// The value jumps straight to -1, 0 or 1, without the smoothing Unity applies to its
			// keyboard axis; any other axis name gives 0.
			return axisName == "Horizontal" ? (GetKey("right") ? 1 : 0) - (GetKey("left") ? 1 : 0) : 0;
		}

		/// <summary>Host: holds or lets go of a mouse button for the coming frames.</summary>
		public static void SetButton(int button, bool down) { buttons[button] = down; }

		/// <summary>Host: holds or lets go of a key, named as GetKey names it.</summary>
		public static void SetKey(string name, bool down) { if (down) keys.Add(name); else keys.Remove(name); }

		/// <summary>Host: puts a finger down or moves it; a null position lifts it.</summary>
		public static void SetTouch(int fingerId, Vector2? position)
		{
			int i = fingers.FindIndex(t => t.fingerId == fingerId);
			if (i >= 0) fingers.RemoveAt(i);
			if (position.HasValue)
				fingers.Add(new Touch { fingerId = fingerId, position = position.Value });
		}

		internal static void EndFrame()
		{
			Array.Copy(buttons, buttonsBefore, buttons.Length);
			keysBefore.Clear();
			keysBefore.UnionWith(keys);
			inputString = string.Empty;
		}

		internal static void Clear()
		{
			Array.Clear(buttons, 0, 3);
			keys.Clear();
			fingers.Clear();
			EndFrame();
		}
	}

	public static class Screen
	{
		public static int width = 1024;
		public static int height = 768;
		public static bool showCursor = true;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application
	{
		public static string dataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static bool isLoadingLevel { get { return Runtime.pendingLevel >= 0; } }

		public static void LoadLevel(string name)
		{
			int index = Runtime.SceneIndex(name);
			if (index < 0) Debug.LogError("Level '" + name + "' is not in the list of scenes");
			else LoadLevel(index);
		}

		public static void LoadLevel(int index) { Runtime.pendingLevel = index; }

		public static void Quit()
		{
			Runtime.Quit();
			Runtime.QuitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Runtime.Output(message == null ? "Null" : message.ToString()); }
		public static void LogWarning(object message) { Log(message); }
		public static void LogError(object message) { Log(message); }
		/// <summary>
		/// Both draw nothing here, unlike Unity, which shows the lines in the editor's scene view.
		/// </summary>
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}
}
