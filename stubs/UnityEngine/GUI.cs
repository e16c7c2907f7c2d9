// Stands in for the Unity engine: the immediate-mode GUI. It draws nothing; each call records a
// line (kind, rect on the screen, texture path or text) and the first Button or TextField under a
// press in a frame takes it.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIStyleState
	{
		public Texture2D background;
		public Color textColor;
	}

	public class GUIStyle
	{
		public GUIStyleState normal = new GUIStyleState();
		public int fontSize;
	}

	public class GUISkin : Object
	{
		public GUIStyle[] customStyles = new GUIStyle[0];
	}

	public static class GUIUtility
	{
		/// <summary>
		/// Does nothing here, whereas Unity rotates the GUI matrix, so rects drawn after it are
		/// recorded unrotated.
		/// </summary>
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public static class GUI
	{
		public delegate void WindowFunction(int id);

		public static GUISkin skin;
		public static int depth;
		internal static int focus = -1;
		static int control;
		static bool used;
		static Vector2 offset;
		static readonly Stack<Vector2> groups = new Stack<Vector2>();

		internal static void BeginFrame()
		{
			Runtime.Drawn = new List<string>();
			control = 0;
			used = false;
			BeginCall();
		}

		// Each OnGUI starts outside any group, as a group left open by a failed call ends with it.
		internal static void BeginCall()
		{
			offset = Vector2.zero;
			groups.Clear();
		}

		static Rect Record(string kind, Rect r, object content)
		{
			Rect screen = new Rect(r.x + offset.x, r.y + offset.y, r.width, r.height);
			string what = content is Object ? ((Object)content).name : content as string;
			Runtime.Drawn.Add(kind + " " + screen + " " + (string.IsNullOrEmpty(what) ? "-" : what));
			return screen;
		}

		/// <summary>
		/// A control here fires on the frame the mouse button goes down, whereas Unity's GUI.Button
		/// returns true when the button is released over it.
		/// </summary>
		static bool Pressed(Rect screen)
		{
			Vector2 p = new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y);
			return !used && (used = Input.GetMouseButtonDown(0) && screen.Contains(p));
		}

		public static bool Button(Rect position, Texture image) { return Pressed(Record("Button", position, image)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Button(position, image); }
		public static void Label(Rect position, string text) { Record("Label", position, text); }
		public static void Label(Rect position, Texture image) { Record("Label", position, image); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text); }
		public static void Label(Rect position, Texture image, GUIStyle style) { Record("Label", position, image); }
		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text); }
		public static void Box(Rect position, Texture image, GUIStyle style) { Record("Box", position, image); }
		public static void DrawTexture(Rect position, Texture image) { Record("Texture", position, image); }

		public static string TextField(Rect position, string text) { return TextField(position, text, int.MaxValue); }

		public static string TextField(Rect position, string text, int maxLength)
		{
			int id = control++;
			if (Pressed(new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height))) focus = id;
			if (focus == id) text += Input.inputString;
			if (text.Length > maxLength) text = text.Substring(0, maxLength);
			Record("TextField", position, text);
			return text;
		}

		public static Rect Window(int id, Rect clientRect, WindowFunction func, Texture image) { return Window(id, clientRect, func, image, null); }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, (object)text, style); }

		static Rect Window(int id, Rect clientRect, WindowFunction func, object content, GUIStyle style)
		{
			Record("Window", clientRect, content);
			BeginGroup(clientRect);
			func(id);
			EndGroup();
			return clientRect;
		}

		public static void BringWindowToFront(int windowID) { }

		public static void BeginGroup(Rect position)
		{
			groups.Push(offset);
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
		}

		public static void EndGroup() { offset = groups.Pop(); }
	}
}
