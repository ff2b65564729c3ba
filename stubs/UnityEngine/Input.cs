// Stand-in for Unity's input, time, screen and immediate-mode GUI: the host hands in each frame's
// buttons, axes, touches and clicks, and reads back what the GUI drew. Leaves out keys, the mouse,
// the input manager's settings, GUI styles and skins, and drawing itself.
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		static HashSet<string> held = new HashSet<string>(), before = new HashSet<string>();
		static IDictionary<string, float> axes = new Dictionary<string, float>();
		static IList<Touch> touches = new Touch[0];
		internal static HashSet<string> clicks = new HashSet<string>();

		internal static void Take(IEnumerable<string> buttons, IDictionary<string, float> axisValues, IList<Touch> frameTouches, IEnumerable<string> clicked)
		{
			before = held;
			held = new HashSet<string>(buttons);
			axes = axisValues;
			touches = frameTouches;
			clicks = new HashSet<string>(clicked);
		}

		internal static void Clear()
		{
			Take(new string[0], new Dictionary<string, float>(), new Touch[0], new string[0]);
			before.Clear();
		}

		public static bool GetButton(string buttonName) { return held.Contains(buttonName); }
		public static bool GetButtonDown(string buttonName) { return held.Contains(buttonName) && !before.Contains(buttonName); }
		public static float GetAxis(string axisName) { float value; return axes.TryGetValue(axisName, out value) ? value : 0f; }
		public static int touchCount { get { return touches.Count; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; internal set; }
	}

	public static class Screen
	{
		public static int width { get { return 800; } }
		public static int height { get { return 600; } }
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }

		public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "[{0:F0}, {1:F0}, {2:F0}, {3:F0}]", x, y, width, height); }
	}

	public static class GUI
	{
		/// <summary>What the GUI drew this frame, for the host to print.</summary>
		public static readonly List<string> drawn = new List<string>();

		public static void Label(Rect position, string text) { drawn.Add("label " + position + " " + text); }
	}

	public static class GUILayout
	{
		public static void Label(string text) { GUI.drawn.Add("label " + text); }

		/// <summary>True in the frame in which the host clicked the button with this text.</summary>
		public static bool Button(string text)
		{
			GUI.drawn.Add("button " + text);
			return Input.clicks.Contains(text);
		}
	}
}
